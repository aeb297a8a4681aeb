/*
 * Stores a hovercraft's homeworld and its six module slots, and turns them into a save string and
 * back. ToString writes the homeworld as an integer, a newline, then one entry per slot ending in
 * ';', with "empty" for a null slot; the string constructor reads that format back.
 */
using UnityEngine;

public class HovercraftConfiguration{
	public GameController.Worlds homeworld;
	public ModuleConfiguration[] modules = null;
	public HovercraftConfiguration(GameController.Worlds homeworld, ModuleConfiguration[] modules){
		// Passing exactly six slots is enforced here, while the parsing constructor always
		// allocates six.
		if(modules.Length != 6){
			throw new System.ArgumentException("there are 6 module slots");
		}
		this.homeworld = homeworld;
		this.modules = modules;
	}
	
	public HovercraftConfiguration(string saveString){
		modules = new ModuleConfiguration[6];
		string[] mainValues = saveString.Split('\n');
		if(mainValues.Length < 2){
			throw new System.ArgumentException("errors in save string");
		}
		homeworld = (GameController.Worlds)(int.Parse(mainValues[0]));
		string[] moduleValues = mainValues[1].Split(';');
		// Because ToString ends every entry with ';', six slots split into seven parts, the last
		// one empty; the length check skips it, and "empty" entries leave their slot null.
		for(int count=0;count<moduleValues.Length;count++){
			if(!moduleValues[count].Equals("empty") && moduleValues[count].Length>1){
				modules[count] = new ModuleConfiguration(moduleValues[count]);
			}
		}
	}
	
	public override string ToString ()
	{
		string saveString = string.Empty;
		saveString += (int)homeworld + "\n";
		foreach(ModuleConfiguration module in modules){
			if(module!=null){
				saveString += module.ToString() + ";";
			} else {
				saveString += "empty;";
			}
		}
		return saveString;
	}
}
