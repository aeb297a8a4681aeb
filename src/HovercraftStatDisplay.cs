/*
 * Shows the hovercraft's shield, booster and wing strength as three progress bars, each filled to
 * the ratio of its current value to the maximum that HovercraftStats reports. StartMe reads the
 * singleton hovercraft's base stats, adds the values of its fitted modules and fills the bars.
 * After that, module add and remove events from WarehouseHovercraft adjust the running totals.
 * StartMe assigns those totals outright, so any change handled before it runs is overwritten. The
 * fade event from the same source fades all three bar foregrounds to transparent.
 */
using UnityEngine;

public class HoverCraftStatDisplay : MyMonoBehaviour {
	
	public UIProgressBar shieldProgressBar;
	public UIProgressBar boosterProgressBar;
	public UIProgressBar wingProgressBar;
	
	private Hovercraft hovercraft;
	private HovercraftModel hovercraftModel;
	
	/// <summary>
	/// Running totals per stat: the hovercraft's base value plus the values of the modules fitted
	/// to it.
	/// </summary>
	private float currShieldValue;
	private float currBoosterValue;
	private float currWingValue;

	/// <summary>
	/// Denominators for the bars, read once in StartMe from HovercraftStats.
	/// </summary>
	private float maxShieldValue;
	private float maxBoosterValue;
	private float maxWingValue;
	
	private float baseShieldValue;
	private float baseBoosterValue;
	private float baseWingValue;
	
	public override void StartMe ()
	{
		hovercraft = Hovercraft.Instance;
		baseShieldValue = getHovercraftBaseModuleValue(ModuleManager.ModuleType.Shield);
		baseBoosterValue = getHovercraftBaseModuleValue(ModuleManager.ModuleType.Booster);
		baseWingValue = getHovercraftBaseModuleValue(ModuleManager.ModuleType.Wing);
		
		HovercraftStats hovercraftStats = hovercraft.GetComponent<HovercraftStats>();
		maxShieldValue = hovercraftStats.MaxPossibleShieldValue();
		maxBoosterValue = hovercraftStats.MaxPossibleBoosterValue();
		maxWingValue = hovercraftStats.MaxPossibleWingValue();
		
		// For example, a base shield of 10 with two shield modules of 5 each gives 20; against a
		// maximum of 40 the shield bar shows 0.5.
		currShieldValue = baseShieldValue + getCurrentHovercraftModuleValue(ModuleManager.ModuleType.Shield);
		currBoosterValue = baseBoosterValue + getCurrentHovercraftModuleValue(ModuleManager.ModuleType.Booster);
		currWingValue = baseWingValue + getCurrentHovercraftModuleValue(ModuleManager.ModuleType.Wing);
		
		updateProgressBars();
	}

	public override void UpdateMe ()
	{
		
	}
	
	// Render
	public override void RenderMe (float sizefactor)
	{
		
	}
	
	
	public float getHovercraftBaseModuleValue(ModuleManager.ModuleType moduleType) {
		switch(moduleType) {
			case ModuleManager.ModuleType.Shield:
				return hovercraft.Shield;
			case ModuleManager.ModuleType.Booster:
				return hovercraft.Booster;
			case ModuleManager.ModuleType.Wing:
				return hovercraft.Wing;
		}
		
		// Any module type other than the three stats falls through to -1.
		return -1.0f;
	}
	
	public float getMaxModuleValue(ModuleManager.ModuleType moduleType) {
		// Takes the first level-3 module of this type for the hovercraft's homeworld as a
		// template. The maximum is its value times the number of module slots, e.g. 8 × 4 slots =
		// 32. The template's GameObject is destroyed once its value has been read.
		Module templateModule = ModuleManager.Instance.GetModules(hovercraft.Homeworld, moduleType, ModuleManager.Levels.LEVEL_3)[0];
		float modValue = 0.0f;
		switch(templateModule.Type) {
			case ModuleManager.ModuleType.Shield:				
				modValue = templateModule.Value;
				break;
			case ModuleManager.ModuleType.Booster:
				modValue = templateModule.Value;
				break;
			case ModuleManager.ModuleType.Wing:
				modValue = templateModule.Value;
				break;
		}
		modValue = modValue * hovercraft.Modules.Length;
		Destroy(templateModule.gameObject);
		return modValue;
	}
	
	public float getCurrentHovercraftModuleValue(ModuleManager.ModuleType moduleType) {
		Module[] modules = hovercraft.Modules;
		float returnValue=0.0f;
		
		// Null entries are skipped. Only modules whose type name matches the requested type add
		// their Value, and types outside the three cases add nothing.
		foreach(Module module in modules) {
			if(module != null) {
				if(module.Type.ToString() == moduleType.ToString()) {	
					switch(module.Type) {
						case ModuleManager.ModuleType.Shield:				
							returnValue += module.Value;
							break;
						case ModuleManager.ModuleType.Booster:
							returnValue += module.Value;
							break;
						case ModuleManager.ModuleType.Wing:
							returnValue += module.Value;
							break;
					}
				}
			}
		}
		
		return returnValue;
	}
	
	public void addHoverCraftModuleValue(Module module) {
		// Adds the module's value to the matching total and redraws the bars; other types change
		// no total.
		switch(module.Type) {
			case ModuleManager.ModuleType.Shield:
				currShieldValue += module.Value;
				break;
			case ModuleManager.ModuleType.Booster:
				currBoosterValue += module.Value;
				break;
			case ModuleManager.ModuleType.Wing:
				currWingValue += module.Value;
				break;
		}
		
		updateProgressBars();
	}
	
	public void removeHoverCraftModuleValue(Module module) {
		// Subtracts the module's value from the matching total without redrawing, so the bars show
		// the change on the next updateProgressBars call.
		switch(module.Type) {
			case ModuleManager.ModuleType.Shield:
				currShieldValue -= module.Value;
				break;
			case ModuleManager.ModuleType.Booster:
				currBoosterValue -= module.Value;
				break;
			case ModuleManager.ModuleType.Wing:
				currWingValue -= module.Value;
				break;
		}
	}


	public void updateProgressBars() {
		// Each bar gets current divided by max, e.g. 15 / 60 = 0.25.
		shieldProgressBar.value = currShieldValue / maxShieldValue;
		boosterProgressBar.value = currBoosterValue / maxBoosterValue;
		wingProgressBar.value = currWingValue / maxWingValue;
	}

	/// <summary>
	/// OnDisable removes the same three handlers, so a disabled display holds no subscriptions.
	/// </summary>
	void OnEnable() {
		WarehouseHovercraft.OnModuleRemovedEvent += OnModuleRemoved;
		WarehouseHovercraft.OnModuleAddedEvent += OnModuleAdded;
		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable() {
		WarehouseHovercraft.OnModuleRemovedEvent -= OnModuleRemoved;
		WarehouseHovercraft.OnModuleAddedEvent -= OnModuleAdded;
		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}
	
	/// <summary>
	/// The slot position is ignored; only the module's type and value matter.
	/// </summary>
	public void OnModuleRemoved(Module module, Hovercraft.ModulePositions position) {
		removeHoverCraftModuleValue(module);
	}

	public void OnModuleAdded(Module module, Hovercraft.ModulePositions position) {
		addHoverCraftModuleValue(module);
	}
	
	private void FadeAlpha(float fadeDuration) {
		// Only each bar's foreground widget fades to alpha 0, over fadeDuration seconds.
		TweenAlpha.Begin(shieldProgressBar.foregroundWidget.gameObject, fadeDuration, 0.0f);
		TweenAlpha.Begin(boosterProgressBar.foregroundWidget.gameObject, fadeDuration, 0.0f);
		TweenAlpha.Begin(wingProgressBar.foregroundWidget.gameObject, fadeDuration, 0.0f);
	}

}
