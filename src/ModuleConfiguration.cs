/*
 * Stores a module's world, type and level and converts them to and from a slash-separated string
 * of their integer values.
 */
using System;
using UnityEngine;



public class ModuleConfiguration {
    public GameController.Worlds homeworld;
    public ModuleManager.ModuleType type;
    public ModuleManager.Levels level;

    public ModuleConfiguration(GameController.Worlds homeworld, ModuleManager.ModuleType type, ModuleManager.Levels level) {
        this.homeworld = homeworld;
        this.type = type;
        this.level = level;
    }
    /// <summary>
    /// Example: "2/1/0" gives world 2, type 1 and level 0. Fewer than three parts or a non-numeric
    /// part throws, and extra parts are ignored.
    /// </summary>
    public ModuleConfiguration(string moduleString)
        : this((GameController.Worlds)(int.Parse(moduleString.Split('/')[0])), (ModuleManager.ModuleType)(int.Parse(moduleString.Split('/')[1])), (ModuleManager.Levels)(int.Parse(moduleString.Split('/')[2])))
    {
        
    }

    /// <summary>
    /// Writes the same format the string constructor reads, so the two round-trip.
    /// </summary>
    public override string ToString() {
        return (int)homeworld + "/" + (int)type + "/" + (int)level;
    }
}
