/*
 * Shows one indicator icon per hovercraft module position. At start it mirrors the model's modules
 * array, showing an icon named after each module's type or hiding the slot when it is empty.
 * Afterwards it updates a slot whenever the warehouse reports an added module, and fades the whole
 * group out on request.
 */
using UnityEngine;
using I2.Loc;

#region Module Indicator

public class ModuleIndicator : MyMonoBehaviour {

    public GameObject[] moduleIndicators;

    public override void StartMe()
    {
        activateAllModules();
    }

    public override void UpdateMe()
    {

    }

    public override void RenderMe(float sizefactor)
    {

    }

    public void activateModule(Hovercraft.ModulePositions modulePosition, ModuleManager.ModuleType moduleType)
    {
        string iconName = moduleType.ToString() + " Icon";
        // The sprite name is the type's enum name followed by " Icon", so each module type needs
        // an atlas sprite with that name.
        moduleIndicators[(int)modulePosition].GetComponent<UISprite>().spriteName = iconName;  
        moduleIndicators[(int)modulePosition].SetActive(true);
    }

    public void activateAllModules()
    {
        HovercraftModel model = Hovercraft.Instance.HoverCraftModelObj;
        // The counter turns each array index back into a module position, so moduleIndicators must
        // follow the order of model.modules and be at least as long.
        int counter = 0;
        foreach (Module module in model.modules)
        {
            if (module != null)
                activateModule((Hovercraft.ModulePositions)counter, module.Type);
            else
                moduleIndicators[counter].SetActive(false);
            counter++;
        }
    }

    private void OnEnable()
    {
        WarehouseHovercraft.OnModuleAddedEvent += OnModuleAdded;
        WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
    }

    private void OnDisable()
    {
        WarehouseHovercraft.OnModuleAddedEvent -= OnModuleAdded;
        WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
    }

    private void OnModuleAdded(Module module, Hovercraft.ModulePositions position)
    {
        activateModule(position, module.Type);
    }

    private void FadeAlpha(float fadeDuration)    
    {
        TweenAlpha.Begin(this.gameObject, fadeDuration, 0.0f);
    }
}

#endregion Module Indicator
