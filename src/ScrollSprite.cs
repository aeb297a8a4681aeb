/*
 * Builds one tile of a module scroll list, identified by world, type and level. getChildSprites
 * maps child objects named after the Sprites values. setChildSprites fills them in and reads the
 * module's status from ModuleManager. updateModuleStatus then sets dragging, the lock icon and the
 * tint. Selection is coordinated through static events that every enabled tile also listens to: a
 * click, a drag start, a purchase or a background click makes the other tiles deselect. Clicking a
 * tile that is not bought raises OnShowModuleInfo with a new Module built from the tile's fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollSprite : MyMonoBehaviour {

	public delegate void OnScrollSpriteClickDelegate (GameObject clickedScrollSprite);
	/// <summary>
	/// Raised by a tile when it is clicked, or when it has just been bought. Every enabled tile,
	/// including the sender, receives it, and only the others deselect.
	/// </summary>
	public static event OnScrollSpriteClickDelegate OnScrollSpriteClickEvent;

	/// <summary>
	/// Raised when this tile starts being dragged, so that the other tiles deselect.
	/// </summary>
	public static event OnScrollSpriteClickDelegate OnScrollSpriteDragDropEvent;

	public delegate void OnShowModuleInfoDelegate (Module module, ScrollSprite scrollSprite);
	public static event OnShowModuleInfoDelegate OnShowModuleInfo;

	public delegate void DeactivateModulePurchaseDelegate ();
	public static event DeactivateModulePurchaseDelegate DeactivateModulePurchase;

	public enum Sprites{
		Levels,
		Lock,
		Type,
		Module,
		FrameTop,
		FrameBottom
	};

	public ModuleManager.Levels moduleLevel;
	public ModuleManager.ModuleType moduleType;
	public GameController.Worlds moduleWorld;
	/// <summary>
	/// Keyed by Sprites value and filled only with the children found by name. The Dictionary
	/// indexer throws KeyNotFoundException for any value whose child is absent.
	/// </summary>
	public Dictionary<Sprites, GameObject> childSprites = new Dictionary<Sprites, GameObject>();

	/// <summary>
	/// Written by updateModuleStatus. deselectSprite reads it to decide whether to reapply
	/// colorTint.
	/// </summary>
	public ModuleManager.ModuleStatus moduleStatus;
	public bool isDragged = false;
	/// <summary>
	/// Only WAREHOUSE makes a bought tile clone itself when dragged.
	/// </summary>
	public GameController.States spriteType;

	public UIScrollView scrollView { get; private set;}

	private UIDragDropItem dragDropItem;

	public Color colorTint;

	/// <summary>
	/// While true, OnHover leaves the bottom frame alone so the selected frame is not replaced.
	/// </summary>
	bool isSelected = false;

	public override void StartMe(){

		dragDropItem = gameObject.GetComponent<UIDragDropItem>();
		scrollView = gameObject.GetComponent<UIDragScrollView>().scrollView;
		// The dictionary must be filled before setChildSprites indexes into it.
		getChildSprites();
		setChildSprites();
	}

	public override void UpdateMe(){}

	public override void RenderMe(float sizefactor){}

	void OnEnable(){

		WorldSwitchListener.worldSwitchOnClick += updateScrollSpriteWorld;
		OnScrollSpriteClickEvent += OnSpriteClick;
		OnScrollSpriteDragDropEvent += OnScrollDragDrop;
		StageBackground.OnBackgroundClickEvent += OnBackgroundClick;
		UIDragDropItem.OnDragDropStartEvent += OnDragDropStart;
		UIDragDropItem.OnDragDropEndEvent += OnDragDropEnd;
		UIDragDropItem.OnDragDropReleaseEvent += OnDragDropRelease;
		SpringPosition.onFinished += OnGridSpringPositionFinished;
		ModuleInformation.OnModuleBoughtEvent += OnModuleBought;
		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable(){

		WorldSwitchListener.worldSwitchOnClick -= updateScrollSpriteWorld;
		OnScrollSpriteClickEvent -= OnSpriteClick;
		OnScrollSpriteDragDropEvent -= OnScrollDragDrop;
		StageBackground.OnBackgroundClickEvent -= OnBackgroundClick;
		UIDragDropItem.OnDragDropStartEvent -= OnDragDropStart;
		UIDragDropItem.OnDragDropEndEvent -= OnDragDropEnd;
		UIDragDropItem.OnDragDropReleaseEvent -= OnDragDropRelease;
		SpringPosition.onFinished -= OnGridSpringPositionFinished;
		ModuleInformation.OnModuleBoughtEvent -= OnModuleBought;
		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}

	public void OnClick(){

		// Any selected position other than -1 plays the attach sound. A value of -1 plays the
		// neutral sound.
		if (WarehouseHovercraft.currentSelectedPosition != (Hovercraft.ModulePositions)(-1)) {
			Singleton<SoundManager>.Instance.PlayStandardAudio (SoundManager.StandardSounds.ATTACH_SUCCESS);
		}
		else {
			Singleton<SoundManager>.Instance.PlayStandardAudio (SoundManager.StandardSounds.NEUTRAL);
		}

		// The tile selects itself before broadcasting. Its own OnSpriteClick then sees its own
		// game object and skips deselecting.
		selectSprite();

		OnScrollSpriteClickEvent(gameObject);

		// Only modules that are not bought open the info panel. Bought tiles just select.
		if(moduleStatus != ModuleManager.ModuleStatus.BOUGHT){

			if(scrollView == null){
				scrollView = gameObject.GetComponent<UIDragScrollView>().scrollView;
			}

			#region problem solving
			Module module = new Module();
			module.Type = moduleType;
			module.level = moduleLevel;
			module.world = moduleWorld;

			OnShowModuleInfo(module, this);
			#endregion
		}
	}

	public void OnSpriteClick(GameObject clickedScrollSprite){

		if(clickedScrollSprite != gameObject){
			
			deselectSprite();
		}
	}

	public void OnDragDropStart(GameObject item){

		if(item == gameObject){

			isDragged = true;

			// A drag can begin before StartMe has filled the dictionary, so StartMe is run here
			// first.
			if(childSprites.Count == 0){

				StartMe();
			}

			// All children except Module are hidden while dragging. OnDragDropRelease restores
			// them.
			disableChildSprites ();

			OnScrollSpriteDragDropEvent(gameObject);
		}
	}

	public void OnDragDropEnd(GameObject item){

		if(item == gameObject){

			deselectSprite();
			isDragged = false;
		}
	}

	public void OnDragDropRelease(GameObject item){

		if(item == gameObject){

			// Re-applies every child sprite and re-reads the status after the drop.
			setChildSprites ();
		}
	}

	void OnScrollDragDrop(GameObject draggedObject){

		if(draggedObject != gameObject){
			
			deselectSprite();
		}
	}

	public void OnBackgroundClick(){

		deselectSprite ();
	}

	void OnHover(bool isOver){

		// Hover only swaps the bottom frame, and only on unselected tiles.
		if(!isSelected){

			if(isOver){
				
				childSprites[Sprites.FrameBottom].GetComponent<UISprite>().spriteName = "Frame Bottom Hover";
				
			}
			else{
				
				childSprites[Sprites.FrameBottom].GetComponent<UISprite>().spriteName = "Frame Bottom";
			}
		}
	}

	void OnDragStart(){
	}

	void OnGridSpringPositionFinished(GameObject currGameobject){

		// Springs of other tiles are ignored. Once this tile's grid spring settles, its collider
		// is turned back on.
		if(currGameobject == gameObject){

			BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();

			if(boxCollider != null){

				boxCollider.enabled = true;
			}
		}
	}

	void OnModuleBought(ScrollSprite scrollSpriteBought){

		// After any purchase, the other tiles re-query their status from ModuleManager. The bought
		// tile instead rebroadcasts a click so the others deselect.
		if(scrollSpriteBought.gameObject != gameObject){

			ModuleManager.ModuleStatus moduleStatus = Singleton<ModuleManager>.Instance.GetModuleStatus(moduleWorld, moduleType, moduleLevel);
			updateModuleStatus(moduleStatus);
		}
		else{

			OnScrollSpriteClickEvent(scrollSpriteBought.gameObject);
		}
	}

	void FadeAlpha(float fadeDuration){

		TweenAlpha.Begin(gameObject, fadeDuration, 0);
	}

	public void updateScrollSprite(ModuleManager.ModuleType moduleType, ModuleManager.Levels moduleLevel, GameController.Worlds moduleWorld){

		this.moduleType = moduleType;
		this.moduleLevel = moduleLevel;
		this.moduleWorld = moduleWorld;

		// Levels are shown 1-based. For example, world W, type T and level index 0 give the sprite
		// name "W T 1".
		string moduleSprite = moduleWorld + " " + moduleType + " " + ((int) moduleLevel + 1);

		childSprites[Sprites.Module].GetComponent<UISprite>().spriteName = moduleSprite;

		setChildSprites();
	}

	void updateScrollSpriteWorld(GameController.Worlds moduleWorldToUpdate){

		// A world switch keeps this tile's type and level and changes only the world, then
		// refreshes every child.
		updateScrollSprite(moduleType, moduleLevel, moduleWorldToUpdate);
	}

	public void selectSprite(){

		childSprites[Sprites.FrameBottom].GetComponent<UISprite>().spriteName = "Frame Bottom Selected";
		childSprites[Sprites.FrameTop].GetComponent<UISprite>().spriteName = "Frame Top Selected";
		
		isSelected = true;

		// A selected tile is shown untinted, even when it is locked.
		setChildSpriteColorTint(Color.white);
	}
	
	public void deselectSprite(){
		
		childSprites[Sprites.FrameBottom].GetComponent<UISprite>().spriteName = "Frame Bottom";
		childSprites[Sprites.FrameTop].GetComponent<UISprite>().spriteName = "Frame Top";
		isSelected = false;
		
		// Bought tiles stay white after deselection. Every other status returns to colorTint.
		if(moduleStatus != ModuleManager.ModuleStatus.BOUGHT){
			
			setChildSpriteColorTint(colorTint);
		}
	}

	public void updateModuleStatus(ModuleManager.ModuleStatus newModuleStatus){

		moduleStatus = newModuleStatus;

		// BUYABLE and TOO_EXPENSIVE both show "Lock Icon Stud", and NOT_AVAILABLE shows "Lock
		// Icon". Only BOUGHT enables dragging and hides the lock. Any other status leaves the tile
		// unchanged.
		switch (moduleStatus) {

			case ModuleManager.ModuleStatus.BOUGHT:

				dragDropItem.enabled = true;

				if(spriteType == GameController.States.WAREHOUSE){

					// cloneOnDrag is only ever set to true here and is not cleared in this class.
					dragDropItem.cloneOnDrag = true;
				}

				childSprites[Sprites.Lock].SetActive(false);

				setChildSpriteColorTint(Color.white);

				break;

			case ModuleManager.ModuleStatus.BUYABLE:

				dragDropItem.enabled = false;

				childSprites[Sprites.Lock].GetComponent<UISprite>().spriteName = "Lock Icon Stud";
				childSprites[Sprites.Lock].SetActive(true);

				setChildSpriteColorTint(colorTint);
				
				break;

			case ModuleManager.ModuleStatus.NOT_AVAILABLE:

				dragDropItem.enabled = false;

				childSprites[Sprites.Lock].GetComponent<UISprite>().spriteName = "Lock Icon";
				childSprites[Sprites.Lock].SetActive(true);

				setChildSpriteColorTint(colorTint);

				break;

			case ModuleManager.ModuleStatus.TOO_EXPENSIVE:

				dragDropItem.enabled = false;

				childSprites[Sprites.Lock].GetComponent<UISprite>().spriteName = "Lock Icon Stud";
				childSprites[Sprites.Lock].SetActive(true);

				setChildSpriteColorTint(colorTint);

				break;
		}
	}

	public void disableChildSprites(){

		if(childSprites.Count == 0){

			getChildSprites ();
		}

		foreach(GameObject go in childSprites.Values){

			// Children are found by their Sprites names, so "Module" is the Sprites.Module child,
			// the only one kept visible.
			if(go.name != "Module"){

				go.SetActive(false);
			}
		}
	}

	public void getChildSprites(){

		// Dictionary.Add throws on an existing key, so this must only run on an empty dictionary,
		// as disableChildSprites checks.
		foreach ( Sprites spriteEnum in System.Enum.GetValues(typeof(Sprites))) { 

			// Looks up a child whose name equals the enum value's name. Values with no such child
			// are skipped.
			Transform childSprite = transform.FindChild(spriteEnum.ToString());

			if(childSprite != null){
				
				childSprites.Add(spriteEnum, childSprite.gameObject);
			}
		}
	}

	public void setChildSprites(){

		childSprites[Sprites.Type].GetComponent<UISprite>().spriteName = moduleType + " Icon";
		childSprites[Sprites.Type].SetActive(true);

		childSprites[Sprites.Levels].GetComponent<SetModuleLevels>().setLevels(moduleLevel);
		childSprites[Sprites.Levels].SetActive(true);

		childSprites[Sprites.FrameBottom].GetComponent<UISprite>().spriteName = "Frame Bottom";
		childSprites[Sprites.FrameBottom].SetActive(true);

		childSprites[Sprites.FrameTop].GetComponent<UISprite>().spriteName = "Frame Top";
		childSprites[Sprites.FrameTop].SetActive(true);

		// The status is read fresh from ModuleManager on every refresh, not taken from the stored
		// field.
		ModuleManager.ModuleStatus moduleStatus = Singleton<ModuleManager>.Instance.GetModuleStatus(moduleWorld, moduleType, moduleLevel);
		updateModuleStatus(moduleStatus);
	}

	void setChildSpriteColorTint(Color color){

		UISprite uiSprite;

		foreach(GameObject go in childSprites.Values){

			uiSprite = go.GetComponent<UISprite>();

			// Lock and Type icons keep their own colours. Children without a UISprite are skipped.
			if(uiSprite != null && go.name != Sprites.Lock.ToString() && go.name != Sprites.Type.ToString()){
				
				uiSprite.color = color;
			}
		}
	}
}
