/*
 * Runs the hovercraft in the warehouse and pit stop: the player turns it by dragging, attaches
 * modules picked from scroll sprites to module positions, and flies it to an exit, after which the
 * game state changes. Click and drop handlers subscribed in OnEnable fill the static selection
 * pair (currentSelectedPosition, currentSelectedScrollSprite). AddModule consumes both values and
 * resets them. Every UpdateMe pushes this transform to the Hovercraft singleton, so the model
 * follows this object. MoveToExit starts an iTween move whose completion callback,
 * OnHovercraftReachedExit, picks the next state. Static events tell other components about module
 * changes, outline blinking and exit progress.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using HighlightingSystem;

public class WarehouseHovercraft : MyMonoBehaviour {
	
	/// <summary>
	/// These events are static and shared by every instance, so subscribers stay attached until
	/// they remove themselves.
	/// </summary>
	public static event OnModuleUpdateDelegate OnModuleAddedEvent;
	public static event OnModuleUpdateDelegate OnModuleRemovedEvent;
	public static event OnScrollSpriteDestroyedDelegate OnScrollSpriteDestroyed;
	public static event OnMovingToExitDelegate OnMovingToExit; 
	public static event OnMovingToExitDelegate OnReachedExit;
	public static event ActivateOutlineDelegate ActivateOutline;
	public static event ActivateBlinkingDelegate ActivateBlinking;
	public static event DeactivateBlinkingDelegate DeactivateBlinking;
	public static event DeactivateBlinkingDelegate SeeThroughSwitch;
	
	//events
	public delegate void OnModuleUpdateDelegate(Module Module, Hovercraft.ModulePositions position);
	public delegate void FadeAlphaDelegate(float fadeDuration);
	public delegate void OnMovingToExitDelegate();
	public delegate void ActivateOutlineDelegate(float outlineThickness, Color outlineColor);
	public delegate void ActivateBlinkingDelegate(float outlineThickness, Color outlineColor, float blinkCycleDuration, float startingThickness);
	public delegate void DeactivateBlinkingDelegate();
	public delegate void OnScrollSpriteDestroyedDelegate();

	public bool reachedExit;
	public GameObject hovercraftExit;
	public UICamera[] uiCameras;
	
	public GameObject portal;
    /// <summary>
    /// OnFadeAlpha is a plain static delegate field rather than an event, so assigning it with =
    /// replaces any earlier subscribers.
    /// </summary>
    public static FadeAlphaDelegate OnFadeAlpha;
    public UISprite blackOverlay;
	public Color outlineColor;


    //hovercraft transforms
    public GameObject[] hovercraftOrientations;
	
	//config movement and rotation variables
	public float dragSpeed = 1f;
	/// <summary>
	/// The smallest |delta.x| a drag must report before OnDrag starts a rotation.
	/// </summary>
	public float deltaThreshold = 5f;
   
	private float currDeltaX;
	private float toDeltaX;
	private float smoothVelocity;
	private float smoothTime = 0.5f;
	private float rotationFactor = 0.3f;
	private float verticalOffset = 0.5f;
	/// <summary>
	/// Multiplier in ApplyDelta, replaced through updateFromValue.
	/// </summary>
	private float rotationHoverFactor = 1f;
	private float rotationsPerSecond = 0.1f;
	private float xVelocitySmooth;
    private float deltaX; 

    private HovercraftModel hovercraftModel;
	private bool isDragging;
    public bool movingToExit;
	/// <summary>
	/// -1 is the "no position selected" sentinel. OnScrollSpriteClick compares against it, and
	/// AddModule, MoveToExit, OnBackgroundClick and StartMe reset to it.
	/// </summary>
	public static Hovercraft.ModulePositions currentSelectedPosition = (Hovercraft.ModulePositions)(-1);
    public static ScrollSprite currentSelectedScrollSprite;


    private Vector3 initialPosition;
    private int numOfModules;
    private int currOrientationIndex;
	
	/// <summary>
	/// The shadow plane and collider are turned off while this screen is active. MoveToExit turns
	/// the collider back on. A HighlighterOccluder is added to the model if it has none. The
	/// selection is reset because the static fields keep their values from earlier screens.
	/// </summary>
	override public void StartMe () {

		initialPosition = transform.position;
		Singleton<GameCamera>.Instance.LookAtPosition = Vector3.zero;
		hovercraftModel = Singleton<Hovercraft>.Instance.HoverCraftModelObj;
		Singleton<Hovercraft>.Instance.shadowPrefab.GetComponent<HovercraftShadow> ().shadowPlane.SetActive(false);
		Singleton<Hovercraft>.Instance.hovercraftCollider.enabled = false;
		numOfModules = Singleton<Hovercraft>.Instance.getModulesLeft ();
        HighlighterOccluder highlightOccluder=Singleton<Hovercraft>.Instance.hoverCraftModel.GetComponent<HighlighterOccluder>();
       
		
		if(highlightOccluder == null){
			Singleton<Hovercraft>.Instance.hoverCraftModel.gameObject.AddComponent<HighlighterOccluder>();
		}
        currentSelectedPosition = (Hovercraft.ModulePositions)(-1);
        currentSelectedScrollSprite = null;
	}

	override public void UpdateMe () {
	
		// Runs first every frame, so the hovercraft model always follows this transform, including
		// during iTween moves and rotations.
		Singleton<Hovercraft>.Instance.GoToPosition (transform.position, transform.rotation);

        if (!movingToExit)
        {
			// SmoothDamp moves currDeltaX toward toDeltaX over about smoothTime (0.5 s), so the
			// gap, and the yaw added each frame, shrinks to zero. Example: after OnDrag sets 0 and
			// 20, the gap starts near -20, giving about -6 degrees per frame (×0.3) and tapering
			// off. The yaw therefore has the opposite sign to delta.x.
			currDeltaX = Mathf.SmoothDamp (currDeltaX, toDeltaX, ref smoothVelocity, smoothTime);
            float deltaX = currDeltaX - toDeltaX; 
    		if(Mathf.Abs(deltaX) > 0)
    		{
    			Vector3 newAngles = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + (deltaX * rotationFactor), transform.rotation.eulerAngles.z);
    			transform.rotation = Quaternion.Euler(newAngles);
        	}
        }

        // The H key raises SeeThroughSwitch, but only in Test release mode.
        if (Input.GetKeyDown(KeyCode.H) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
			if(SeeThroughSwitch != null)
            	SeeThroughSwitch();
        }
	}


    override public void RenderMe(float sizefactor)
	{
		
	}

    public void updateFromValue(float newValue)
    {
        rotationHoverFactor = newValue;
    }
	
	/// <summary>
	/// delta is treated as a fraction of a turn. Example: 0.5 → 180 → 0.1 × 1 × 180 = 18 degrees
	/// around world up through the hovercraft's own position.
	/// </summary>
	public void ApplyDelta(float delta){
	
		delta = delta * 360;
		transform.RotateAround(transform.position, Vector3.up, rotationsPerSecond * rotationHoverFactor * delta);
	}

    public void MoveToExit()
    {
     
        // Guards against a second call while the exit flight is running. The timer, GoToRace, and
        // the pit-stop auto-exit in AddModule can each call this method.
        if (movingToExit)
        {
            Debug.Log("Returning as Hovercraft is already moving to exit");
            return;
        }
        Debug.Log("Moving to exit");
        movingToExit = true;
        currentSelectedPosition = (Hovercraft.ModulePositions)(-1);
        currentSelectedScrollSprite = null;
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.TAKEOFF);
        if(portal != null)
            portal.SetActive(true);
       
        if (OnMovingToExit != null) OnMovingToExit();
        if (OnFadeAlpha != null) OnFadeAlpha(2f);
		// The UI is left enabled for first-time players. Other players lose UI input at takeoff.
		if (!LoadingState.FirstTimePlayer) {
			DisableUI ();
		}
        // Stopping first cancels any orientation tween still running, so it cannot fight the exit
        // move.
        iTween.Stop(gameObject);
		// "onComplete" calls OnHovercraftReachedExit by name after 3 s, so that method must keep
		// this exact name.
		iTween.MoveTo(gameObject, iTween.Hash("position", hovercraftExit.transform.position, 
															"time", 3.0f,
															"easetype", iTween.EaseType.easeInExpo,
		                                              "onComplete", "OnHovercraftReachedExit"));
		iTween.RotateTo(gameObject, hovercraftExit.transform.rotation.eulerAngles, 0.5f);

		// Only the warehouse saves. The configuration is stored both as the current hovercraft and
		// under the homeworld's index.
		if(Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft = Singleton<Hovercraft>.Instance.Configuration;
			Singleton<SaverLoader>.Instance.SelectedSlot.HovercraftConfigurations[(int)Singleton<Hovercraft>.Instance.Homeworld] = Singleton<Hovercraft>.Instance.Configuration;
			Singleton<SaverLoader>.Instance.SelectedSlot.Save();
		}
	   
		Singleton<Hovercraft>.Instance.hovercraftCollider.enabled = true;
    }

	/// <summary>
	/// Saves the same way as MoveToExit, without the flight, then goes straight to GAMEOVER.
	/// </summary>
	public void SaveAndExit()
	{
		if(Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft = Singleton<Hovercraft>.Instance.Configuration;
			Singleton<SaverLoader>.Instance.SelectedSlot.HovercraftConfigurations[(int)Singleton<Hovercraft>.Instance.Homeworld] = Singleton<Hovercraft>.Instance.Configuration;
			Singleton<SaverLoader>.Instance.SelectedSlot.Save();
		}

		reachedExit = true;
		Singleton<GameController>.Instance.GoToState(GameController.States.GAMEOVER, true);
	}

	/// <summary>
	/// Leaves without saving. First-time players return to SHOWROOM, everyone else to GAMEOVER.
	/// </summary>
	public void CancelAndExit()
	{
		//back button sound
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
		DisableUI();
		reachedExit = true;
		if (LoadingState.FirstTimePlayer) {
			Singleton<GameController>.Instance.GoToState (GameController.States.SHOWROOM, true);
		} else {
			Singleton<GameController>.Instance.GoToState (GameController.States.GAMEOVER, true);
		}

	}

	public void GoToMainMenu()
	{
		DisableUI();
		reachedExit = true;
		// For first-time players, the Character and Hovercraft singleton objects are destroyed
		// before MAINMENU.
		if (LoadingState.FirstTimePlayer) {
			Destroy(Singleton<Character>.Instance.gameObject);
			Destroy(Singleton<Hovercraft>.Instance.gameObject);
		}
		Singleton<GameController>.Instance.GoToState (GameController.States.MAINMENU, true);
	}

	 /// <summary>
	 /// Raises OnReachedExit first. From PITSTOP it then routes through WORMHOLE toward RACE. In
	 /// any other state it only switches input tracking to blop and head, with mimics off.
	 /// </summary>
	 void OnHovercraftReachedExit()
    {
		if (OnReachedExit != null) 
        {
			OnReachedExit();
        }

		if(Singleton<GameController>.Instance.CurrentState == GameController.States.PITSTOP)
        {
            DisableUI();
            reachedExit = true;
            Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
            WormholeState.stateToGoTo = GameController.States.RACE;
        }
        else
        {
            TrackingSettings settings = new TrackingSettings();
            settings.Blop = true;
            settings.Head = true;
            settings.Mimics = false;
            Singleton<InputController>.Instance.TrackingSettings = settings;
        }
    }
	
    /// <summary>
    /// Turns off UI cameras so NGUI input stops. EnableUI is the reverse.
    /// </summary>
    public void DisableUI()
    {
        foreach (var item in uiCameras)
        {
            item.enabled = false;
        }
    }

    public void EnableUI()
    {
        foreach (var item in uiCameras)
        {
            item.enabled = true;
        }
    }

    /// <summary>
    /// Turns sparks on at one module position for duration seconds, then off. It must be started as
    /// a coroutine.
    /// </summary>
    IEnumerator ModuleSpark(float duration, Hovercraft.ModulePositions modulePosition)
    {
        hovercraftModel.ActivateModuleLostFX((int)modulePosition, FireSparkSmokeController.FxSystem.Sparks, true, false);
        yield return new WaitForSeconds(duration);
        hovercraftModel.ActivateModuleLostFX((int)modulePosition, FireSparkSmokeController.FxSystem.Sparks, false, false);
    }

	#region WarehouseTutorial stuff
	

	/// <summary>
	/// Every subscription here is removed in OnDisable, so static events never reach a disabled
	/// instance. Drags on modules, background and connectors all share OnDrag and OnDragEnd.
	/// </summary>
	void OnEnable()
	{
		Module.OnModuleDragEvent += OnDrag;
		Module.OnModuleDragEndEvent += OnDragEnd;
		Module.OnModuleDropEvent += OnModuleDrop;

        Module.OnModuleClickEvent += OnModuleClick;
        ScrollSprite.OnScrollSpriteClickEvent += OnScrollSpriteClick;
		ScrollSprite.OnScrollSpriteDragDropEvent += OnScrollDragDrop;
        ScrollSpriteManager.GoToRace += MoveToExit;
		StageBackground.OnBackgroundClickEvent += OnBackgroundClick;
		StageBackground.OnBackgroundDragEvent += OnDrag;
		StageBackground.OnBackgroundDragEndEvent += OnDragEnd;


		
		Connector.OnConnectorClickEvent += OnConnectorClick;
		Connector.OnConnectorDropEvent += OnConnectorDrop;
		Connector.OnConnectorDragEvent += OnDrag;
		Connector.OnConnectorDragEndEvent += OnDragEnd;
		
		WorldSwitchListener.worldSwitchOnClick += OnWorldChange;
		RotateArrow.OnRotate += OnRotate;
		CountdownTimer.TimerEnds += OnTimerEnd;
		HovercraftStatModule.OnStatModuleClickedEvent += OnStatModuleClicked;
		PitstopPause.PitStopPause +=OnPitStopPause;
		CameraHelpOperator.CameraAlignmentDone += CameraAlignmentDone;
	}
	
	void OnDisable()
	{
		Module.OnModuleDragEvent -= OnDrag;
		Module.OnModuleDragEndEvent -= OnDragEnd;
		Module.OnModuleDropEvent -= OnModuleDrop;
		
		Module.OnModuleClickEvent -= OnModuleClick;
		ScrollSprite.OnScrollSpriteClickEvent -= OnScrollSpriteClick;
		ScrollSprite.OnScrollSpriteDragDropEvent -= OnScrollDragDrop;
        ScrollSpriteManager.GoToRace -= MoveToExit;
		StageBackground.OnBackgroundClickEvent -= OnBackgroundClick;
		StageBackground.OnBackgroundDragEvent -= OnDrag;
		StageBackground.OnBackgroundDragEndEvent -= OnDragEnd;
		
		Connector.OnConnectorClickEvent -= OnConnectorClick;
		Connector.OnConnectorDropEvent -= OnConnectorDrop;
		Connector.OnConnectorDragEvent -= OnDrag;
		Connector.OnConnectorDragEndEvent -= OnDragEnd;
		
		WorldSwitchListener.worldSwitchOnClick -= OnWorldChange;
		RotateArrow.OnRotate -= OnRotate;
		CountdownTimer.TimerEnds -= OnTimerEnd;
		HovercraftStatModule.OnStatModuleClickedEvent -= OnStatModuleClicked;
		PitstopPause.PitStopPause -=OnPitStopPause;
		CameraHelpOperator.CameraAlignmentDone -= CameraAlignmentDone;
	}
	
	/// <summary>
	/// Drags at or below the threshold are ignored. Example: delta.x 3 does nothing, while 20
	/// restarts the smoothing from 0 toward 20.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if(Mathf.Abs(delta.x) > deltaThreshold)
		{
			currDeltaX = 0;
			toDeltaX = delta.x;
		}
    }
    
    
    void OnDragStart()
    {
    }

	void OnDragEnd()
	{

	    // In tutorial mode in the warehouse, ending a drag swings the hovercraft back to
	    // orientation 0.
	    if(WarehouseTutorial.isTutorialMode && Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
		
			RotateToMissingModuleOrientation();

		}
	}
    
	
	/// <summary>
	/// Selection works in either order. A position click attaches at once if a sprite is already
	/// chosen. Otherwise it waits for OnScrollSpriteClick.
	/// </summary>
	void OnModuleClick(Module clickedModule)
	{
		currentSelectedPosition = clickedModule.position;
       if (currentSelectedScrollSprite != null)
       {
            AddModule();
      }
      
    }
	
	void OnConnectorClick(Connector clickConnector)
	{
		currentSelectedPosition = clickConnector.modulePosition;
        if (currentSelectedScrollSprite != null)
        {
            AddModule();
        }
	}
    
    void OnScrollSpriteClick(GameObject clickedScrollSprite)
    {
        ScrollSprite tempClickedSprite = clickedScrollSprite.GetComponent<ScrollSprite>(); 
	  
        // Only BOUGHT sprites can be selected. Clicking any other sprite clears the sprite
        // selection and stops blinking.
        if (tempClickedSprite.moduleStatus == ModuleManager.ModuleStatus.BOUGHT)
        {
            currentSelectedScrollSprite = tempClickedSprite;

            if(currentSelectedPosition != (Hovercraft.ModulePositions)(-1))
            {
                    AddModule();
            }
			else
			{
				// With no position chosen yet, the warehouse starts blinking outlines (thickness
				// 0.05, 1 s cycle, start 0) to prompt a position.
				if(Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
					if (ActivateBlinking !=null) ActivateBlinking(0.05f, outlineColor, 1, 0);
			}
        }
        else
        {
            if(DeactivateBlinking !=null) DeactivateBlinking();
            currentSelectedScrollSprite = null;
        }
        
    }

    /// <summary>
    /// Requires both a selected scroll sprite and a selected position. Its callers only run it
    /// after setting the position, and the click paths also check the sprite first.
    /// </summary>
    void AddModule()
    {
        
        //play success
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.ATTACH_SUCCESS);
        
        // Takes the first module that matches the sprite's world, type and level.
        Module module = Singleton<ModuleManager>.Instance.GetModules(currentSelectedScrollSprite.moduleWorld, currentSelectedScrollSprite.moduleType, currentSelectedScrollSprite.moduleLevel) [0];
        module.StartMe();
		
        //place the module at the corresponding position in hovercraft
        Hovercraft.ModulePositions position = currentSelectedPosition;
        
        //disable spark
        Singleton<Hovercraft> .Instance.HoverCraftModelObj.ActivateModuleLostFX((int)position, FireSparkSmokeController.FxSystem.All, false, false);

        // Any module already in the slot is reported as removed before the new one is reported as
        // added.
        Module currModule = hovercraftModel.modules[(int)currentSelectedPosition];
        if(currModule!=null)
            OnModuleRemovedEvent(currModule,position);
        hovercraftModel.AddModule(position, module);
        OnModuleAddedEvent(module, position);
      


        //destory the scroll sprite
        if (currentSelectedScrollSprite != null)
        {
            currentSelectedScrollSprite.deselectSprite();
            UIDragDropItem dragdropItem = currentSelectedScrollSprite.GetComponent<UIDragDropItem>();
            // The sprite is destroyed only when its drag item is not cloneOnDrag.
            if (!dragdropItem.cloneOnDrag)
            {
                Destroy(currentSelectedScrollSprite.gameObject);
                OnScrollSpriteDestroyed();
            }
        }
		
        //disable blinking
        if(DeactivateBlinking !=null) DeactivateBlinking();
        currentSelectedScrollSprite = null;
        
        //deactivate the outline
		if((int)currentSelectedPosition >= 0)
		{
			GameObject connector = Singleton<Hovercraft>.Instance.HoverCraftModelObj.connectors[(int)currentSelectedPosition];
			connector.GetComponentInParent<Connector>().DeActivateOutline();
		}
        
		currentSelectedPosition = (Hovercraft.ModulePositions)(-1);

		// In the pit stop, the hovercraft leaves on its own once hovercraftModel.getModulesLeft()
		// returns 6.
		if(Singleton<GameController>.Instance.CurrentState == GameController.States.PITSTOP && hovercraftModel.getModulesLeft()==6)
        {
            MoveToExit();
        }
        
    }
    
    void OnBackgroundClick()
    {
        
        if(DeactivateBlinking !=null) DeactivateBlinking();
        currentSelectedScrollSprite = null;
        currentSelectedPosition = (Hovercraft.ModulePositions)(-1);
        
    }
    
    
    /// <summary>
    /// The scrollSprite argument is not read. AddModule uses currentSelectedScrollSprite, which
    /// OnScrollDragDrop sets.
    /// </summary>
    void OnModuleDrop(Module module, ScrollSprite scrollSprite)
    {
        currentSelectedPosition = module.position;
        
        AddModule();
        
    }
    
    void OnConnectorDrop(Connector connector, ScrollSprite scrollSprite)
    {
        
        currentSelectedPosition = connector.modulePosition;
        
        AddModule();
        
    }
    
    void OnScrollDragDrop(GameObject draggedObject)
    {
        currentSelectedScrollSprite = draggedObject.GetComponent<ScrollSprite>();
    }
	
	
	/// <summary>
	/// Changing world clears only the sprite, because it belongs to the old world. The chosen
	/// position is kept.
	/// </summary>
	void OnWorldChange(GameController.Worlds world)
	{
		if(DeactivateBlinking !=null) DeactivateBlinking();
		currentSelectedScrollSprite = null;
	}
	
	//when left or right rotate arrows are pressed.
	void OnRotate(RotateArrow.ArrowType arrowType)
	{

		if(arrowType == RotateArrow.ArrowType.Right){
			currOrientationIndex += 1;
		}
		else{
			currOrientationIndex -= 1;
		}
		// Mathf.Repeat wraps the index. Example: with 4 orientations, pressing left at 0 gives -1
		// → 3. RotateToOrientation then stores the wrapped value, so the index stays in range.
		int repeatIndex = (int)Mathf.Repeat(currOrientationIndex, hovercraftOrientations.Length);
		RotateToOrientation(repeatIndex);
	}
	
	void RotateToOrientation(int orientationIndexToGo){
		currOrientationIndex = orientationIndexToGo;
		
		Hashtable options = new Hashtable();
		options.Add("rotation", hovercraftOrientations[currOrientationIndex].transform.eulerAngles);
		options.Add("time", 2f);
		options.Add("oncomplete", "OnRotateTweenComplete");
		
		
		// Both calls tween to the same rotation over 2 s. Only the hashtable version fires
		// OnRotateTweenComplete.
		iTween.RotateTo(gameObject, hovercraftOrientations[currOrientationIndex].transform.eulerAngles, 2f);
		iTween.RotateTo (gameObject, options);
	}
	void OnRotateTweenComplete(){
	
	 // In tutorial mode, every finished arrow rotation returns the hovercraft to orientation 0.
	 if(WarehouseTutorial.isTutorialMode)
		{
     		RotateToMissingModuleOrientation();

  		}
     
	}
	
	void RotateToMissingModuleOrientation(){
	    // currOrientationIndex is not changed here, so the next arrow press steps from the last
	    // arrow-selected index.
	    iTween.RotateTo(gameObject, hovercraftOrientations[0].transform.eulerAngles, 2f);
	}

    void OnTimerEnd()
    {
            MoveToExit();
    }
    
	void OnStatModuleClicked(Hovercraft.ModulePositions modulePosition,ModuleManager.ModuleType moduleType)
	{
		// Ignored once the exit flight has begun. Each mapped position turns the craft to face
		// that module. Both back-right slots share orientation 2 and both back-left slots share 3,
		// and any other position does not rotate. At least four orientations are needed.
		if(movingToExit) return;
		switch(modulePosition)
		{
		
		case Hovercraft.ModulePositions.FRONT_LEFT: RotateToOrientation (0);
			break;
		case Hovercraft.ModulePositions.FRONT_RIGHT: RotateToOrientation (1);
			break;
			//BackRight
		case Hovercraft.ModulePositions.BACK_BOTTOM_RIGHT: RotateToOrientation (2);
			break;
		case Hovercraft.ModulePositions.BACK_TOP_RIGHT: RotateToOrientation (2);
			break;
			//BackLeft
		case Hovercraft.ModulePositions.BACK_BOTTOM_LEFT: RotateToOrientation (3);
			break;
		case Hovercraft.ModulePositions.BACK_TOP_LEFT: RotateToOrientation (3);
			break;
		}
	}



	/// <summary>
	/// Same exit as a pit stop reaching the exit: wormhole, then race. Raised by the camera help when
	/// the player is in place, or by the Go button.
	/// </summary>
	public void CameraAlignmentDone()
	{
        DisableUI();
        reachedExit = true;
        Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
        WormholeState.stateToGoTo = GameController.States.RACE;
	}
 
	#endregion
    
    public void OnPitStopPause(bool isPaused)
    {
        // Pauses or resumes every iTween on this object, including the exit move, so
        // OnHovercraftReachedExit waits until the pause ends.
        if (isPaused)
            iTween.Pause(gameObject);
        else
            iTween.Resume(gameObject);
    }



}

public class WarehouseInstantiationExample : MonoBehaviour {
	
	
	
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

}
