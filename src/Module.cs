/*
 * A hovercraft part that takes its value from the balancing table by level and type, can be
 * knocked off during a race, and in the warehouse responds to clicks and drags with highlighting.
 * Highlighter components are created on demand by SetHighlighter before any highlight call.
 * OnEnable subscribes to the module's own static click and drag-over events plus background,
 * connector and warehouse events, and OnDisable removes the same handlers. Every enabled module
 * therefore hears every click and turns its outline off unless it is the one chosen. Losing a
 * module hides its renderers, plays an explosion on the hovercraft model and destroys the object
 * half a second later.
 */
using UnityEngine;
using System.Collections;
using DragMonoBehaviour;
using HighlightingSystem;

public class Module : MyMonoBehaviour, ICurveAdaptable
{
	private const float defaultOutlineThickness = 0.05f;
	private Material[] outlineShaderMaterials;
	private Color originalOutlineColor;
	private bool isBlinking = false;

	public ModuleManager.Levels level;
	public ModuleManager.ModuleType Type;
	public GameController.Worlds world;
	public TrailRenderer trail;
	public GameObject jetBeam;
	public GameObject[] particles;
	public GameObject[] models;
	public Hovercraft.ModulePositions position;
	public Vector3 carouselCratePos = new Vector3(0,0,0);
	public Vector3 carouselCrateRot = new Vector3(0,0,0);
	public Vector3 carouselCrateScale = new Vector3(1,1,1);

	/// <summary>
	/// Setting a position switches every assigned particle object back on, undoing
	/// deactivateParticles.
	/// </summary>
	public Hovercraft.ModulePositions Position {
		get{ return position; }
		set{
			foreach (GameObject particle in particles)
											if(particle!=null)
													particle.SetActive(true);
						
				position = value; }
		}

	public bool ActivateJetBeam
	{
		// With no jet beam assigned, the getter reports false and the setter does nothing.
		get { return jetBeam != null ? jetBeam.activeSelf : false ; }
		set
		{ if (jetBeam!=null)
				jetBeam.SetActive(value); }
	}

	private HighlightingSystem.Highlighter highlighter;
	private HighlightingSystem.HighlighterOccluder highlighterOccluder;
	/// <summary>
	/// Green used for the constant outline shown by ActivateOutline.
	/// </summary>
	private Color highlighterColor = new Color(0f, 1f, 0.13f);


	public void deactivateParticles()
	{
		foreach (GameObject particle in particles)
		{
			if(particle!=null)
				particle.SetActive(false);
		}

	}

	/// <summary>
	/// These events are static, so their subscribers receive clicks and drags from every module
	/// instance.
	/// </summary>
	public static event OnModuleClickDelegate OnModuleClickEvent;
	public delegate void OnModuleClickDelegate(Module clickedModule);

	public static event OnModuleDragDelegate OnModuleDragEvent;
	public delegate void OnModuleDragDelegate(Vector2 delta);

	public static event OnModuleDragEndDelegate OnModuleDragEndEvent;
	public delegate void OnModuleDragEndDelegate();

	public static event OnModuleDragOverDelegate OnModuleDragOverEvent;
	public delegate void OnModuleDragOverDelegate(Module draggedModule);

	public static event OnModuleDropDelegate OnModuleDropEvent;
	public delegate void OnModuleDropDelegate(Module module, ScrollSprite scrollSprite);

	public float Value {
		get{
			return GetMyValue();
		}
	}

	/// <summary>
	/// Looks up the level and then the type in moduleValues; for example, LEVEL_2 with Wing returns
	/// level2WingValue. An unmatched level or type falls through to 0.
	/// </summary>
	float GetMyValue()
	{
		switch(level)
		{
			case ModuleManager.Levels.LEVEL_1:
				switch(Type)
				{
					case ModuleManager.ModuleType.Booster:
						return Singleton<BalancingController>.Instance.moduleValues.level1BoosterValue;
					
					case ModuleManager.ModuleType.Wing:
						return Singleton<BalancingController>.Instance.moduleValues.level1WingValue;
					
					case ModuleManager.ModuleType.Shield:
						return Singleton<BalancingController>.Instance.moduleValues.level1ShieldValue;
				}
				break;
			
			case ModuleManager.Levels.LEVEL_2:
				switch(Type)
				{
					case ModuleManager.ModuleType.Booster:
						return Singleton<BalancingController>.Instance.moduleValues.level2BoosterValue;
					
					case ModuleManager.ModuleType.Wing:
						return Singleton<BalancingController>.Instance.moduleValues.level2WingValue;
					
					case ModuleManager.ModuleType.Shield:
						return Singleton<BalancingController>.Instance.moduleValues.level2ShieldValue;
				}
				break;
			
			case ModuleManager.Levels.LEVEL_3:
				switch(Type)
				{
					case ModuleManager.ModuleType.Booster:
						return Singleton<BalancingController>.Instance.moduleValues.level3BoosterValue;
					
					case ModuleManager.ModuleType.Wing:
						return Singleton<BalancingController>.Instance.moduleValues.level3WingValue;
					
					case ModuleManager.ModuleType.Shield:
						return Singleton<BalancingController>.Instance.moduleValues.level3ShieldValue;
				}
				break;

			default:
				return 0;
		}
		return 0;
	}

	override public void StartMe()
	{
		DeActivateOutline();
		// Defaults that hold until LooseModule overwrites them for the fall-off coroutine.
		moduleIndex = -1;
		activateFxOnFallOff = true;
	}

	override public void UpdateMe()
	{
				// The trail width follows the race speed each frame.
				if(trail!=null)
					trail.startWidth = RaceState.Speed;
	}

	override public void RenderMe(float sizefactor)
	{
	}
	
	private bool activateFxOnFallOff;
	private int moduleIndex;

	/// <summary>
	/// Stores the slot index and the effects flag before starting Impulse, which reads both fields.
	/// </summary>
	public void LooseModule(int i=0, bool fxOnFallOff = false)
	{
		Vector3 direction = Singleton<Hovercraft>.Instance.gameObject.transform.right;
		moduleIndex = i;
		activateFxOnFallOff = fxOnFallOff;
		StartCoroutine(Impulse(direction * 3));
	}

	/// <summary>
	/// Shakes the rotation for 1.5 s of unpaused game time, pausing and resuming the tween whenever
	/// GameTime's pause state changes. Afterwards a Rigidbody is added and the module is detached
	/// so physics takes over.
	/// </summary>
	IEnumerator Fluttering()
	{
		float flutterIntensity = 20f;
		float flutterDuration = 1.5f;
		bool lastPauseState = GameTime.Paused;

		bool run = true;
		iTween.ShakeRotation(gameObject, new Vector3(1f, 0f, 1f) * flutterIntensity, flutterDuration);
		

		while (run) {
			if (!GameTime.Paused) {
				flutterDuration -= GameTime.DeltaTime;
				if (flutterDuration <= 0) {
					run = false;
				}
			}

			if (lastPauseState != GameTime.Paused) {
				lastPauseState = GameTime.Paused;
				if (GameTime.Paused) {
					iTween.Pause (gameObject);
				} else {
					iTween.Resume (gameObject);
				}
			}
	
			yield return null;
		}
		gameObject.AddComponent<Rigidbody>();
		this.gameObject.transform.parent = null;
	}

	/// <summary>
	/// Optionally shows the lost-module effects at moduleIndex, hides all child renderers at once,
	/// plays the explosion and destroys the object after 0.5 s.
	/// </summary>
	IEnumerator Impulse(Vector3 direction)
	{
		if (activateFxOnFallOff) {
			
			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(moduleIndex, FireSparkSmokeController.FxSystem.All, true, false);
		}

		foreach (Renderer rend in transform.GetComponentsInChildren(typeof(Renderer))) {
			rend.enabled = false;
		}

		Singleton<Hovercraft>.Instance.HoverCraftModelObj.PlayModuleExplosion(moduleIndex);

		yield return new WaitForSeconds(0.5f);
			StopAllCoroutines();
			Destroy(gameObject);
	}

	/// <summary>
	/// Explodes, waits 0.25 s, then moves the module to 15 units above the camera over 2 s. After
	/// 2.1 s it stops the tween, waits 2 s more and destroys itself.
	/// </summary>
	IEnumerator DestroyModule()
	{
		Singleton<Hovercraft>.Instance.HoverCraftModelObj.PlayModuleExplosion(moduleIndex);
		yield return new WaitForSeconds(0.25f);

		Vector3 targetPosition = Singleton<GameCamera>.Instance.MyCamera.transform.position;
		targetPosition.y += 15f;
		iTween.MoveTo(gameObject, targetPosition, 2f);
		yield return new WaitForSeconds(2.1f);

		iTween.Stop(gameObject);

		yield return new WaitForSeconds(2.0f);

		StopAllCoroutines();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Turns on a constant green highlight with the occluder on and see-through off.
	/// </summary>
	public void ActivateOutline(float outlineThickness = defaultOutlineThickness, Color outlineColor = default(Color))
	{
		SetHighlighter();
		highlighter.OccluderOn();
		highlighter.SeeThroughOff();
		highlighter.ConstantOn(highlighterColor);
	}

	public void DeActivateOutline()
	{
		SetHighlighter();
		highlighter.ConstantOff();
	}



	/// <summary>
	/// Starts a flashing highlight with the same occluder and see-through settings as the constant
	/// outline.
	/// </summary>
	public void ActivateBlinkingFunction(float outlineThickness = defaultOutlineThickness, Color outlineColor = default(Color), float blinkCycleDuration = 2f, float startingThickness = 0f)
	{
		SetHighlighter();

		highlighter.OccluderOn();
		highlighter.SeeThroughOff();
		highlighter.FlashingOn(0.5f);
	}
	
	/// <summary>
	/// Lerps from startingThickness to outlineThickness over blinkCycleDuration, then swaps the two
	/// ends and starts a fresh copy, so it ping-pongs until stopped. The extra 2 s wait happens
	/// only after a shrinking leg. For example, with the defaults it grows from 0 to 0.05 over 2 s,
	/// shrinks back over 2 s and then holds for 2 s.
	/// </summary>
	public IEnumerator ActivateCoroutine(float outlineThickness = defaultOutlineThickness, Color outlineColor = default(Color), float blinkCycleDuration = 2f, float startingThickness = 0f)
	{
		float currTime = 0f;
		while (currTime < blinkCycleDuration )
			{			
				float newOutlineThickness = Mathf.Lerp(startingThickness,outlineThickness,currTime/blinkCycleDuration);
				ActivateOutline(newOutlineThickness,outlineColor);
				currTime += Time.deltaTime;		

				yield return null;
			}	
		if(outlineThickness < startingThickness)
		{
			yield return new WaitForSeconds(2f);
		}	
		currTime = 0f;	
		float temp = startingThickness;
		startingThickness = outlineThickness;
		outlineThickness = temp;


		
		StartCoroutine(ActivateCoroutine(outlineThickness, outlineColor, blinkCycleDuration, startingThickness));

	}

	public void Deactivate()
	{
		// Stops every coroutine on this module, including a running fall-off or destroy sequence.
		StopAllCoroutines();
		isBlinking = false;
		
		SetHighlighter();
		highlighter.FlashingOff();

		DeActivateOutline();

	}


	/// <summary>
	/// Reuses an existing Highlighter and occluder or adds one of each, caching them so later calls
	/// skip the lookup.
	/// </summary>
	private void SetHighlighter(){
		if(highlighter==null)
		{
			highlighter = gameObject.GetComponent<HighlightingSystem.Highlighter>();
			if(highlighter==null)
			{
				highlighter = gameObject.AddComponent<HighlightingSystem.Highlighter>();
			}
		}

		if(highlighterOccluder==null){
			highlighterOccluder = gameObject.GetComponent<HighlighterOccluder>();
			if(highlighterOccluder==null)
			{
				highlighterOccluder = gameObject.AddComponent<HighlighterOccluder>();
			}
		}
	}



	/// <summary>
	/// Every subscription here has a matching removal in OnDisable, so disabled or destroyed
	/// modules stop receiving events.
	/// </summary>
	void OnEnable(){
		OnModuleClickEvent += OnModuleClickFunction;
		OnModuleDragOverEvent += OnModuleDragOver;
		StageBackground.OnBackgroundClickEvent += OnBackgroundClick;
		Connector.OnConnectorClickEvent += OnConnectorClick;
		WarehouseHovercraft.OnMovingToExit += OnMovingToExit;
		WarehouseHovercraft.ActivateBlinking += ActivateBlinkingFunction;
		WarehouseHovercraft.DeactivateBlinking += Deactivate;
		WarehouseHovercraft.SeeThroughSwitch += SeeThroughSwitch;
	}
	
	void OnDisable(){
		OnModuleClickEvent -= OnModuleClickFunction;
		OnModuleDragOverEvent -= OnModuleDragOver;
		StageBackground.OnBackgroundClickEvent -= OnBackgroundClick;
		Connector.OnConnectorClickEvent -= OnConnectorClick;
		WarehouseHovercraft.OnMovingToExit -= OnMovingToExit;
		WarehouseHovercraft.ActivateBlinking -= ActivateBlinkingFunction;
		WarehouseHovercraft.DeactivateBlinking -= Deactivate;
		WarehouseHovercraft.SeeThroughSwitch -= SeeThroughSwitch;
	}

	public void OnClick()
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{


			// The neutral sound plays only when no scroll sprite is selected.
			if(WarehouseHovercraft.currentSelectedScrollSprite == null )
			{
				Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
			}
			
			// The module lights itself first; when the click event reaches its own handler, the
			// game objects match and the outline stays on.
			ActivateOutline();
				if(OnModuleClickEvent != null)
				{
					OnModuleClickEvent(this);
				}
		}
	}
	
	public void OnModuleClickFunction(Module selectedModule)
	{
		if(gameObject != selectedModule.gameObject)
		{
			DeActivateOutline();
		}
	}

	public void OnConnectorClick(Connector connectorClicked)
	{
		// The outline stays on only when the clicked connector is this module's slot.
		if(connectorClicked.modulePosition != position)
		{
			DeActivateOutline();
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
				if (OnModuleDragEvent != null) {
						OnModuleDragEvent (delta);
				}
	}
	
	public void OnDragEnd()
	{
				if (OnModuleDragEndEvent != null) {
						OnModuleDragEndEvent ();
				}
	}
	
	/// <summary>
	/// Raises drag-over only in the warehouse and only for a scroll sprite that is currently being
	/// dragged.
	/// </summary>
	void OnDragOver(GameObject draggedObject)
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			ScrollSprite scrollSprite = draggedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null) {
							if (scrollSprite.isDragged)
							{
											if (OnModuleDragOverEvent != null) {
													OnModuleDragOverEvent (this);
											}
							}
			}
		}
	}
	/// <summary>
	/// Any scroll sprite leaving clears the outline, even one that is not being dragged.
	/// </summary>
	void OnDragOut (GameObject draggedObject)
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			ScrollSprite scrollSprite = draggedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null) {
				
				DeActivateOutline ();
			}
		}
	}
	
	public void OnBackgroundClick()
	{
		DeActivateOutline();
	}
	
	/// <summary>
	/// Hands this module and the dropped sprite to the drop subscribers, under the same warehouse
	/// and dragged-sprite checks as drag-over.
	/// </summary>
	void OnDrop(GameObject droppedObject)
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			ScrollSprite scrollSprite = droppedObject.GetComponent<ScrollSprite>();
			if (scrollSprite != null) {
							if (scrollSprite.isDragged) {
									if (OnModuleDropEvent != null) {
											OnModuleDropEvent (this, scrollSprite);
									}
							}
			}
		}
	}

	void OnMovingToExit()
	{
		Deactivate();
		DeActivateOutline();
	}

	/// <summary>
	/// Every module clears its highlight and coroutines first, then only the module being dragged
	/// over lights up.
	/// </summary>
	void OnModuleDragOver(Module draggedOverModule)
	{
		Deactivate();

		
		if(draggedOverModule.gameObject == gameObject)
		{
			ActivateOutline();
		}
	}

	private void SeeThroughSwitch ()
	{
		// Creates the highlighter if needed, since this can arrive before any outline call.
		if (highlighter == null) {
			SetHighlighter();
		}
		highlighter.SeeThroughSwitch();
	}


	#region ICurveAdaptable implementation
	
	public void AdaptToCurve (float crookedness)
	{
	
	}
	
	#endregion
}
