/*
 * Keeps the module and hovercraft prefabs per world and the unlock tables, and answers what can be
 * spawned, owned or bought. Instances are always created by Instantiate from the prefab arrays,
 * indexed by world, type and level cast to int. Status queries read the unlock tables and compare
 * prices from BalancingController with the selected save slot's Studs; purchases flip a flag,
 * deduct Studs and save the slot. The tables serialize to nested strings using '/', '-' and '|' as
 * separators, and StartMe snapshots them so Reset can restore them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ModulePrefabs{
	public Module[] shields;
	public Module[] wings;
	public Module[] boosters;
}

[System.Serializable]
public class ModuleTypeUnlockTable{
	/// <summary>
	/// One flag per level tier, written as three bool strings such as "True/False/False"; setValues
	/// needs all three parts.
	/// </summary>
	public bool[] levels = new bool[3];
	public override string ToString(){
		return levels[0].ToString() + "/" + levels[1].ToString() + "/" + levels[2].ToString();
	}
	public void setValues(string valueString){
		string[] values = valueString.Split('/');
		levels[0] = bool.Parse(values[0]);
		levels[1] = bool.Parse(values[1]);
		levels[2] = bool.Parse(values[2]);
	}
}

[System.Serializable]
public class ModuleUnlockTable{
	/// <summary>
	/// Indexed by ModuleType cast to int: Booster 0, Shield 1, Wing 2.
	/// </summary>
	public ModuleTypeUnlockTable[] types = new ModuleTypeUnlockTable[3];
	public override string ToString(){
		return types[0].ToString()+"-"+types[1].ToString()+"-"+types[2].ToString();
	}
	public void setValues(string valueString){
		string[] values = valueString.Split('-');
		types [0].setValues (values [0]);
		types [1].setValues (values [1]);
		types [2].setValues (values [2]);
	}
}

[System.Serializable]
public class HovercraftUnlockTable{
	/// <summary>
	/// One ownership flag per world, indexed by the world enum cast to int.
	/// </summary>
	public bool[] worlds = new bool[4];
	public override string ToString(){
		return worlds[0] + "-" + worlds[1] + "-" + worlds[2] + "-" + worlds[3];
	}
	public void setValues(string valueString){
		string[] values = valueString.Split('-');
		worlds [0] = bool.Parse (values [0]);
		worlds [1] = bool.Parse (values [1]);
		worlds [2] = bool.Parse (values [2]);
		worlds [3] = bool.Parse (values [3]);
	}
}

public class ModuleManager : Singleton<ModuleManager> {
	public enum Levels{
		LEVEL_1 = 0,
		LEVEL_2 = 1,
		LEVEL_3 = 2,
		ALL = 3
	}

	public enum ModuleType {
		 Booster = 0, Shield = 1, Wing = 2, ALL = 3
	}

	public enum ModuleStatus{
		BOUGHT = 0, TOO_EXPENSIVE = 1, NOT_AVAILABLE = 2, BUYABLE = 3
	}

	public enum HovercraftStatus{
		BOUGHT = 0, TOO_EXPENSIVE = 1, BUYABLE = 2
	}

	public ModulePrefabs[] allModulePrefabs;
	public HovercraftModel[] allHovercraftModelPrefabs;
	
	public Hovercraft hovercraftPrefab;
	
	/// <summary>
	/// Indexed by world; each entry holds the type and level flags for that world's modules.
	/// </summary>
	public ModuleUnlockTable[] allModuleStatus = new ModuleUnlockTable[4];
	public HovercraftUnlockTable allHovercraftStatus = new HovercraftUnlockTable();
	
	/// <summary>
	/// Filled in StartMe with the tables' state at that moment; Reset parses them back, so it
	/// depends on StartMe having run first.
	/// </summary>
	string resetModuleStatus=string.Empty, resetHovercraftStatus=string.Empty;
	
	public override void UpdateMe ()
	{
	}
	
	public override void StartMe ()
	{
		resetModuleStatus = getAllModulesStatus ();
		resetHovercraftStatus = getAllHovercraftsStatus ();
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
	
	/// <summary>
	/// A world is used when it equals nWorld or nWorld is All. For each world, either the single
	/// prefab at the level index or every prefab of the type is instantiated. For ModuleType.ALL
	/// the order is boosters, wings, shields. For example, Shield at LEVEL_2 for one world yields
	/// one new copy of shields[1].
	/// </summary>
	public Module[] GetModules(GameController.Worlds nWorld, ModuleType nModuleType, Levels nLevel){
		List<Module> modules = new List<Module>();
		foreach(int worldIndex in System.Enum.GetValues(typeof(GameController.Worlds))){
			if((nWorld == GameController.Worlds.All) || ((int)nWorld == worldIndex)){
				switch(nModuleType){
					case ModuleType.Booster:
						if(nLevel==Levels.ALL){
							foreach(Module mod in allModulePrefabs[worldIndex].boosters){
								modules.Add((Module)Instantiate(mod));
							}
						} else {
							modules.Add((Module)Instantiate(allModulePrefabs[worldIndex].boosters[(int)nLevel]));
						}
					break;
					
					case ModuleType.Shield:
						if(nLevel==Levels.ALL){
							foreach(Module mod in allModulePrefabs[worldIndex].shields){
								modules.Add((Module)Instantiate(mod));
							}
						} else {
							modules.Add((Module)Instantiate(allModulePrefabs[worldIndex].shields[(int)nLevel]));
						}
					break;
					
					case ModuleType.Wing:
						if(nLevel==Levels.ALL){
							foreach(Module mod in allModulePrefabs[worldIndex].wings){
								modules.Add((Module)Instantiate(mod));
							}
						} else {
							modules.Add((Module)Instantiate(allModulePrefabs[worldIndex].wings[(int)nLevel]));
						}
					break;
					
					case ModuleType.ALL:
						if(nLevel==Levels.ALL){
							foreach(Module mod in allModulePrefabs[worldIndex].boosters){
								modules.Add((Module)Instantiate(mod));
							}
							foreach(Module mod in allModulePrefabs[worldIndex].wings){
								modules.Add((Module)Instantiate(mod));
							}
							foreach(Module mod in allModulePrefabs[worldIndex].shields){
								modules.Add((Module)Instantiate(mod));
							}
						} else {
							modules.Add((Module)Instantiate(allModulePrefabs[worldIndex].boosters[(int)nLevel]));
							modules.Add((Module)Instantiate(allModulePrefabs[worldIndex].wings[(int)nLevel]));
							modules.Add((Module)Instantiate(allModulePrefabs[worldIndex].shields[(int)nLevel]));
						}
					break;
				}
			}
		}
		return modules.ToArray ();
	}
	/// <summary>
	/// ModuleType.ALL matches no case and returns null.
	/// </summary>
	public Module GetModule(ModuleConfiguration moduleConfig){
		switch(moduleConfig.type){
					case ModuleType.Booster:
						return (Module)Instantiate(allModulePrefabs[(int)moduleConfig.homeworld].boosters[(int)moduleConfig.level]);
					case ModuleType.Shield:
						return (Module)Instantiate(allModulePrefabs[(int)moduleConfig.homeworld].shields[(int)moduleConfig.level]);
					case ModuleType.Wing:
						return (Module)Instantiate(allModulePrefabs[(int)moduleConfig.homeworld].wings[(int)moduleConfig.level]);
		}
		return null;
	}
	
	public HovercraftModel GetHovercraftModel(GameController.Worlds nWorld){
		HovercraftModel inst = (HovercraftModel)Instantiate (allHovercraftModelPrefabs [(int)nWorld]);
		inst.StartMe ();
		return inst;
	}
	
	/// <summary>
	/// The slot index becomes the mount position, and count advances for null slots too, so
	/// modules[3] goes to position 3 even when modules[2] is empty. Each module gets StartMe before
	/// it is attached. A null config returns null.
	/// </summary>
	public HovercraftModel GetHovercraftModel(HovercraftConfiguration config){
		if(config != null){
			HovercraftModel model = (HovercraftModel)Instantiate(allHovercraftModelPrefabs [(int)config.homeworld]);
			model.StartMe ();
			int count = 0;
			foreach(ModuleConfiguration module in config.modules){
				if (module != null) {
					Module mod=GetModule (module);
					mod.StartMe ();
					model.AddModule ((Hovercraft.ModulePositions)count, mod);
				}
				count ++;
			}
			return model;
		}
		return null;
	}
	
	/// <summary>
	/// Reuses the existing Hovercraft singleton if there is one; otherwise it spawns the prefab.
	/// </summary>
	public Hovercraft GetHovercraftInstance(){
		if(Hovercraft.hasInstance){
			return Hovercraft.Instance;
		} else {
			return (Hovercraft)Instantiate(hovercraftPrefab);
		}
	}
	
	/// <summary>
	/// A flag that is already set means BOUGHT. LEVEL_1 is granted for free here. LEVEL_2 or
	/// LEVEL_3 becomes purchasable only when the tier below is set, then it is BUYABLE if the price
	/// is at most the Studs, otherwise TOO_EXPENSIVE. For example, a LEVEL_3 query with LEVEL_2
	/// unset returns NOT_AVAILABLE.
	/// </summary>
	public ModuleStatus GetModuleStatus(GameController.Worlds world, ModuleType type, Levels level){
		if (allModuleStatus [(int)world].types [(int)type].levels [(int)level]) {
			return ModuleStatus.BOUGHT;
		}else if(level==Levels.LEVEL_1){
			// Querying marks level one as owned in the table; nothing is saved at this point.
			allModuleStatus [(int)world].types [(int)type].levels [(int)level] = true;
			return ModuleStatus.BOUGHT;
		}else{
			bool preBought = false;
			if(level==Levels.LEVEL_2 && allModuleStatus [(int)world].types [(int)type].levels [(int)level-1]){
				preBought = true;
			} else if(level==Levels.LEVEL_3 && allModuleStatus [(int)world].types [(int)type].levels [(int)level-1]){
				preBought = true;
			}
			if(preBought){
				// An equal price counts as affordable.
				if(GetModulePrice(level)<=SaverLoader.Instance.SelectedSlot.Studs){
					return ModuleStatus.BUYABLE;
				} else {
					return ModuleStatus.TOO_EXPENSIVE;
				}
			}
		}
		return ModuleStatus.NOT_AVAILABLE;
	}
	public ModuleStatus GetModuleStatus(Module module){
		return GetModuleStatus (module.world, module.Type, module.level);
	}
	/// <summary>
	/// Hovercrafts have no NOT_AVAILABLE state, and every world shares one price.
	/// </summary>
	public HovercraftStatus GetHovercraftStatus(GameController.Worlds world){
		if (allHovercraftStatus.worlds [(int)world]) {
			return HovercraftStatus.BOUGHT;
		} else {
			if(GetHovercraftModelPrice()<=SaverLoader.Instance.SelectedSlot.Studs){
				return HovercraftStatus.BUYABLE;
			} else {
				return HovercraftStatus.TOO_EXPENSIVE;
			}
		}
	}
	
	public HovercraftStatus GetHovercraftStatus(HovercraftModel hovercraft){
		return GetHovercraftStatus (hovercraft.homeworld);
	}
	
	/// <summary>
	/// Changes state only when the module is BUYABLE. The returned status is queried again
	/// afterwards, so the caller sees BOUGHT on success or the unchanged reason otherwise.
	/// </summary>
	public ModuleStatus BuyModule(GameController.Worlds world, ModuleType type, Levels level){
		if(GetModuleStatus(world, type, level)==ModuleStatus.BUYABLE){
			allModuleStatus [(int)world].types [(int)type].levels [(int)level] = true;
			SaverLoader.Instance.SelectedSlot.Studs-=GetModulePrice(level);
			SaverLoader.Instance.SelectedSlot.Save();
		}
		return GetModuleStatus (world, type, level);
	}
	public ModuleStatus BuyModule(Module module){
		return BuyModule (module.world, module.Type, module.level);
	}
	
	public HovercraftStatus BuyHovercraftModel(HovercraftModel hovercraftModel){
		return BuyHovercraftModel (hovercraftModel.homeworld);
	}
	
	public HovercraftStatus BuyHovercraftModel(GameController.Worlds world){
		if(GetHovercraftStatus(world)==HovercraftStatus.BUYABLE){
			allHovercraftStatus.worlds[(int)world]=true;
			SaverLoader.Instance.SelectedSlot.Studs-=GetHovercraftModelPrice();
			SaverLoader.Instance.SelectedSlot.Save();
		}
		return GetHovercraftStatus (world);
	}
	
	/// <summary>
	/// LEVEL_1 and ALL cost 0.
	/// </summary>
	public int GetModulePrice(Levels level){
		switch(level){
			
		case Levels.LEVEL_2:
			return BalancingController.Instance.prices.moduleLevel2;
		case Levels.LEVEL_3:
			return BalancingController.Instance.prices.moduleLevel3;
		}
		return 0;
	}
	
	public int GetModulePrice(Module module){
		return GetModulePrice (module.level);
	}
	
	public int GetHovercraftModelPrice(){
		return BalancingController.Instance.prices.hovercraft;
	}
	
	/// <summary>
	/// The sizes are taken from the first entries, so every world and type is assumed the same
	/// size: 4 worlds × 3 types × 3 levels gives 36.
	/// </summary>
	public int GetTotalNumberOfModules(){
		return allModuleStatus.Length * allModuleStatus[0].types.Length * allModuleStatus [0].types [0].levels.Length;
	}
	
	public int GetNumberOfUnlockedModules(Levels moduleLevel){
		int count = 0, levelIndex=0;
		foreach(ModuleUnlockTable table in allModuleStatus){
			foreach(ModuleTypeUnlockTable type in table.types){
				levelIndex=0;
				foreach(bool level in type.levels){
					if(level){
						// levelIndex restarts for each type, so passing LEVEL_2 counts only
						// second-tier unlocks across all worlds and types.
						if(levelIndex==(int)moduleLevel || moduleLevel==Levels.ALL){
							count++;
						}
					}
					levelIndex++;
				}
			}
		}
		return count;
	}
	
	/// <summary>
	/// Hovercraft flags are restored first, then module flags, both from the StartMe snapshots.
	/// </summary>
	public void Reset(){
		setAllHovercraftsStatus(resetHovercraftStatus);
		setAllModulesStatus(resetModuleStatus);
	}
	
	/// <summary>
	/// Each world's part is three type blocks joined by '-', such as
	/// "True/False/False-True/False/False-True/False/False", and the four parts are joined by '|'.
	/// setAllModulesStatus reads exactly this layout.
	/// </summary>
	public string getAllModulesStatus(){
		return allModuleStatus[0].ToString() + "|" + allModuleStatus[1].ToString() + "|" + allModuleStatus[2].ToString() + "|" + allModuleStatus[3].ToString();
	}
	
	public void setAllModulesStatus(string valueString){
		string[] values = valueString.Split ('|');
		allModuleStatus [0].setValues (values [0]); 
		allModuleStatus [1].setValues (values [1]); 
		allModuleStatus [2].setValues (values [2]); 
		allModuleStatus [3].setValues (values [3]); 
	}
	
	public string getAllHovercraftsStatus(){
		return allHovercraftStatus.ToString();
	}
	
	public void setAllHovercraftsStatus(string valueString){
		allHovercraftStatus.setValues (valueString);
	}
}
