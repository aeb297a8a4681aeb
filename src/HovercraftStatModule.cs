/*
 * Drives one module slot icon on the stats display, choosing its sprite from the module type held
 * at its modulePosition and from its present, selected or hover state. StartMe reads the
 * hovercraft model once, and events then keep the icon current: modules being added, fading, and
 * clicks on stat icons, modules, connectors or the background. Clicking any icon raises a static
 * event that every enabled instance receives, so exactly the matching icon turns selected and the
 * others revert.
 */
using UnityEngine;
using ArabicSupport;

public class HovercraftStatModule : MyMonoBehaviour {

    /// <summary>
    /// Static, so one click reaches every enabled instance through OnStatModuleClicked.
    /// </summary>
    public delegate void OnStatModuleClickedDelegate(Hovercraft.ModulePositions modulePosition, ModuleManager.ModuleType moduleType);
    public static event OnStatModuleClickedDelegate OnStatModuleClickedEvent;

    /// <summary>
    /// Defaults to WAREHOUSE; in PITSTOP a filled slot has its BoxCollider disabled.
    /// </summary>
    public GameController.States currState = GameController.States.WAREHOUSE;

    public Hovercraft.ModulePositions modulePosition;

    /// <summary>
    /// For an empty slot this keeps the enum's default value, and OnClick still sends it as the
    /// slot's type.
    /// </summary>
    ModuleManager.ModuleType moduleType;

    UISprite uiSprite;

    /// <summary>
    /// The last non-hover sprite, which OnHover restores when the cursor leaves a filled slot.
    /// </summary>
    string currSpriteName;

    HovercraftModel hovercraftModel;

    bool isModulePresent = false;
    /// <summary>
    /// While true, hovering does not change the sprite.
    /// </summary>
    bool isSelected = false;

    SetModuleLevels moduleLevels;

    public override void StartMe () {

        uiSprite = base.gameObject.GetComponent<UISprite>();

        if (uiSprite != null)
        {
            hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;
            if (hovercraftModel != null)
            {
                Module module = hovercraftModel.modules[(int)modulePosition];
              
                if (module != null)
                {
                    isModulePresent = true;
                    activateModule(module.Type);
                    SetLevels(module.level);
                    if (currState == GameController.States.PITSTOP)
                    {
                        uiSprite.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                else 
                {
                    SetEmptyNormalSprite();
                    isModulePresent = false;
                    // An empty slot passes -1 cast to Levels to the level display.
                    SetLevels((ModuleManager.Levels)(-1));
                }
            }
        }
	
	}

    public override void UpdateMe () {
	
	}

	public override void RenderMe (float sizefactor){ }

    /// <summary>
    /// The sprite name is the type plus " Normal"; it also marks the slot as filled, and does
    /// nothing before StartMe has found a UISprite.
    /// </summary>
    public void activateModule(ModuleManager.ModuleType setModuleType) {

        if (uiSprite != null)
        {
            moduleType = setModuleType;
            string name = moduleType.ToString() + " Normal";
            base.gameObject.GetComponent<UISprite>().spriteName = name;

            currSpriteName = name;
            isModulePresent = true;
        }

    }

    void SetSelectedSprite(){

        if (uiSprite != null)
        {
            currSpriteName = moduleType.ToString() + " Selected";
            uiSprite.spriteName = currSpriteName;
            isSelected = true;
        }
    }

    void SetEmptyNormalSprite()
    {
        if (uiSprite != null)
        {
            currSpriteName = "Empty Connector";
            uiSprite.spriteName = currSpriteName;

            isSelected = false;
        }
    }

    void SetEmptySelectedSprite() {

        if (uiSprite != null)
        {
            currSpriteName = "Empty Connector Selected";
            uiSprite.spriteName = currSpriteName;

            isSelected = true;
        }
    }

    void SetEmptyHoverSprite()
    {
        if (uiSprite != null)
        {
            currSpriteName = "Empty Connector Hover";
            uiSprite.spriteName = currSpriteName;
        }
    }

    void SetNormalSprite()
    {

        activateModule(moduleType);
        isSelected = false;

    }

    /// <summary>
    /// The SetModuleLevels child is looked up once and cached; when none exists the call returns
    /// silently and the lookup is tried again on the next call.
    /// </summary>
    void SetLevels(ModuleManager.Levels moduleLevel) 
    {
        if (moduleLevels == null)
        {
            moduleLevels = gameObject.GetComponentInChildren<SetModuleLevels>();
            if (moduleLevels == null) 
            {
                return;
            }
        }

        moduleLevels.setLevels(moduleLevel);
    
    }


    void OnEnable()
    {
        WarehouseHovercraft.OnModuleAddedEvent += OnModuleAdded;
        WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
        OnStatModuleClickedEvent += OnStatModuleClicked;
        Module.OnModuleClickEvent += OnModuleClick;
        Connector.OnConnectorClickEvent += OnConnectorClick;
        StageBackground.OnBackgroundClickEvent += OnBackgroundClick;

    }

    void OnDisable()
    {
        WarehouseHovercraft.OnModuleAddedEvent -= OnModuleAdded;
        WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
        OnStatModuleClickedEvent -= OnStatModuleClicked;
        Module.OnModuleClickEvent -= OnModuleClick;
        Connector.OnConnectorClickEvent -= OnConnectorClick;
        StageBackground.OnBackgroundClickEvent -= OnBackgroundClick;
         
    }

    /// <summary>
    /// The slot at the added position takes the new type and level; every other slot drops any
    /// selection back to its normal or empty sprite.
    /// </summary>
    void OnModuleAdded(Module module, Hovercraft.ModulePositions position) 
    {

        if (position == modulePosition)
        {
            
            activateModule(module.Type);
            SetLevels(module.level);
            if (currState == GameController.States.PITSTOP)
            {
                uiSprite.GetComponent<BoxCollider>().enabled = false;
            }
        }
        else if(isModulePresent)
        {
            SetNormalSprite();
        }
        else
        {
            SetEmptyNormalSprite();
        }
        

    }

    void FadeAlpha(float fadeDuration) {
        TweenAlpha.Begin(base.gameObject, fadeDuration, 0f);
    }

    /// <summary>
    /// Broadcasts this slot's position and type; this instance hears its own broadcast as well.
    /// </summary>
    void OnClick()
    {
        OnStatModuleClickedEvent(this.modulePosition, this.moduleType);
    }

    /// <summary>
    /// Filled slots show the type plus " Hover" and restore currSpriteName on leave; empty slots
    /// switch between the empty hover and normal sprites.
    /// </summary>
    void OnHover(bool isOver)
    {
        if (uiSprite != null && !isSelected)
        {

            if (isModulePresent)
            {

                if (isOver)
                {
                    uiSprite.spriteName = moduleType + " Hover";
                }
                else
                {
                    uiSprite.spriteName = currSpriteName;
                }
            }
            else 
            {
                if (isOver)
                {
                    SetEmptyHoverSprite();
                }
                else 
                {
                    SetEmptyNormalSprite();
                }
            }

        }
    }

    /// <summary>
    /// A slot is selected only when both position and type match, otherwise it reverts to its
    /// unselected sprite.
    /// </summary>
    void OnStatModuleClicked(Hovercraft.ModulePositions position, ModuleManager.ModuleType type)
    {
        if (isModulePresent)
        {
            if (modulePosition == position && moduleType == type)
            {
                SetSelectedSprite();
            }
            else
            {
                SetNormalSprite();
            }
        }
        else 
        {
            if (modulePosition == position && moduleType == type)
            {
                SetEmptySelectedSprite();
            }
            else
            {
                SetEmptyNormalSprite();
            }
        }

    }

    void OnModuleClick(Module clickedModule)
    {
        OnStatModuleClicked(clickedModule.position, clickedModule.Type);
    }

    /// <summary>
    /// Only empty slots react, since connector clicks select empty positions.
    /// </summary>
    void OnConnectorClick(Connector clickedConnector)
    {
        if (!isModulePresent)
        {
            if (clickedConnector.modulePosition == modulePosition)
            {
                SetEmptySelectedSprite();
            }
            else
            {
                SetEmptyNormalSprite();
            }

        }
    }

    /// <summary>
    /// A background click clears the selection on every slot.
    /// </summary>
    void OnBackgroundClick()
    {
        if (isModulePresent) 
        {
            SetNormalSprite();
        }
        else
        {
            SetEmptyNormalSprite();
        }
    }
}
