/*
 * Groups the game's tuning numbers into serializable classes so they appear as nested sections in
 * the Unity Inspector, with one instance of each exposed through the BalancingController
 * singleton. The controller's lifecycle methods are empty, so it acts only as a holder that other
 * code reads through Singleton<BalancingController>.Instance. SpawnlogicStd both reads and changes
 * spawningValues, lowering obstacle spacing as difficulty rises, so those values move away from
 * their configured ones during play.
 */
using System;
using UnityEngine;

/// <summary>
/// Three upgrade levels for each of the shield, booster and wing modules.
/// </summary>
[Serializable]
public class ModuleValues
{ 
    public float level1ShieldValue; 
    public float level2ShieldValue;
    public float level3ShieldValue;
	
    public float level1BoosterValue; 
    public float level2BoosterValue;
    public float level3BoosterValue;	
	
    public float level1WingValue;
    public float level2WingValue; 
    public float level3WingValue;
}

/// <summary>
/// One shield, booster and wing value for each hovercraft kind.
/// </summary>
[Serializable]
public class HovercraftValues
{
    public float earthHovercraftShieldValue;
    public float earthHovercraftBoosterValue;
    public float earthHovercraftWingValue;

    public float alienHovercraftShieldValue;
    public float alienHovercraftBoosterValue;
    public float alienHovercraftWingValue;

    public float robotHovercraftShieldValue;
    public float robotHovercraftBoosterValue;
    public float robotHovercraftWingValue;

    public float pirateHovercraftShieldValue;
    public float pirateHovercraftBoosterValue;
    public float pirateHovercraftWingValue;
}

[Serializable]
public class GamePlayValues
{
    public float speedFactor;
    public float powerUpEffectTime;

    public float minShieldTime;
    public float maxShieldTime;
    public float minWingTime;
    public float maxWingTime;
    public float minBoosterTime;
    public float maxBoosterTime;

    public float obstacleMoveSpeedIncreasePerDifficulty;
    /// <summary>
    /// Difficulty rises each time the traveled node count passes this value times the next
    /// difficulty level; with 50 that happens after nodes 50, 100, 150 and so on.
    /// </summary>
    public int nodesForDifficultyIncrease;
   
    public int headMovementSensitivity;
    /// <summary>
    /// Range only limits the Inspector slider; code can still assign values outside it.
    /// </summary>
    [Range(0f, 0.5f)]
    public float rumbleStripsWidth = 0.2f;
    [Range(0f, 0.5f)]
    public float rumbleStripsSideFxStartDelay = 0.25f;
    [Range(0f, 3f)]
    public float rumbleStripsBrakeDownStartDelay = 1.5f;
    [Range(0f, 3f)]
    public float rumbleStripsChangeColorDelay = 0.5f;
    [Range(0f, 3f)]
    public float rumbleStripsChangeColorDuration = 0.6f;
}

/// <summary>
/// Distances counted in track nodes; SpawnlogicStd forces an item once its counter passes the max
/// and rolls a chance once it passes the min.
/// </summary>
[Serializable]
public class SpawningValues
{
    public int mindistanceObsStartGame;
    public int maxdistanceObsStartGame;

    public int mindistanceObs; 
    public int maxdistanceObs;
    public int mindistanceObsEndGame; 

    public int mindistanceLaneChange;
    public int maxdistanceLaneChange;

    public int mindistancePortal;
    public int maxdistancePortal;

    public int mindistanceRamp;
    public int maxdistanceRamp;

    public int mindistancePowerUp;
    public int maxdistancePowerUp;

    public int mindistanceDebuff;
    public int maxdistanceDebuff;

    public int mindistanceEnergyPack;
    public int maxdistanceEnergyPack;
}

[Serializable]
public class Prices
{
    public int moduleLevel2;
    public int moduleLevel3;
    public int hovercraft;
}

[Serializable]
public class UnlockTeamPortals
{
    /// <summary>
    /// Starts with four entries, though the Inspector can resize a serialized array.
    /// </summary>
    public int[] UnlockTeamPortalsCount = new int[4];
}

/// <summary>
/// Each group is created inline, so none is null before serialized data or code assigns it.
/// </summary>
public class BalancingController : Singleton<BalancingController>
{
    public ModuleValues moduleValues = new ModuleValues();
    public HovercraftValues hovercraftValues = new HovercraftValues();
    public GamePlayValues gamePlayValues = new GamePlayValues();
    public SpawningValues spawningValues = new SpawningValues();
    public Prices prices = new Prices();
    public UnlockTeamPortals UnlockTeam = new UnlockTeamPortals();

    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }
}
