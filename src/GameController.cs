/*
 * Creates one GameState per non-OFF value of States, plus the service objects, and drives state
 * changes across frames. GoToState stops the current state and begins initializing the next;
 * UpdateMe starts it once INITIALIZED and, once it is STARTED and the old one is STOPPED or there
 * is none, destroys the old state, makes the new one current and runs it. Each frame, states in
 * active phases get UpdateMe and RenderMe, while only the current state gets AtomicUpdateMe. A
 * full-screen fadingBlack label fades its alpha by SmoothDamp toward alphaToGoTo, which is set to
 * 1 on a switch and 0 when the new state runs.
 */
using UnityEngine;
using System;

public class GameController : Singleton<GameController>
{
	public const float version = 1f;
	public const int worldNumber = 4;

	public ReleaseMode Mode;

	public enum ReleaseMode
	{
		Live, Test
	}

    /// <summary>
    /// Values serve as indices into states and statePrefabs, so OFF (-1) has no slot and
    /// statePrefabs must follow this order from 0.
    /// </summary>
    public enum States
    {
        OFF = -1,
        STARTUP,
        MAINMENU,
        STAGE,
        SHOWROOM,
        WAREHOUSE,
        RACE,
        PITSTOP,
        WORMHOLE,
        FIRSTINSTRUCTIONS,
        LOADING,
        GAMEOVER,
        DEMOVIDEO,
        STAGEINSTORE,
        KILLSWITCHSTATE,
        INTROVIDEO
    }

    public enum Worlds
    {
        Earth,
        Pirate,
        Robot,
        Alien,
        All
    }

    public enum Gender
    {
        Male,
        Female
    }

    /// <summary>
    /// Stored in PlayerPrefs as 0 or 1; a missing key reads as false.
    /// </summary>
    public bool IsFirstRaceEver
    {
        get
        {
            return PlayerPrefs.GetInt("__IsFirstRaceEver__", 0) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("__IsFirstRaceEver__", value ? 1 : 0);
            print("First race var set to: " + IsFirstRaceEver);
        }
    }

    [SerializeField]
    private States currentState;

    public States CurrentState
    {
        get { return currentState; }
        // Every assignment, including the initial OFF, is reported to Analytics.
        private set { currentState = value; Analytics.Instance.Messages.EnterMenuState(value, string.Empty, false); }
    }


    public States NextState { get; private set; }

    
    public GameState[] states;

    public GameState[] statePrefabs;
    public SoundManager soundManagerprefab;
    public InputController inputControllerPrefab;
    public GameCamera gameCameraPrefab;
    public ModuleManager moduleManagerPrefab;
    public CharacterManager characterManagerPrefab;
    public SaverLoader saverLoaderPrefab;
    public Screenshot screenShotPrefab;

    public LocalizationController localizationControllerPrefab;
    public BalancingController balancingControllerPrefab;
    public BalancingController balancingControllerDemoPrefab;

    public Analytics analyticsPrefab;

    public NetworkController networkControllerPrefab;
    public OperatorAdjustContol operatorControlPrefab;

    public WorldController worldControllerPrefab;
   
    public AspectRatioManager aspectRatioManagerPrefab;
   
    public CameraHelpOperator cameraHelp;
	
	public SurveyController surveyControllerPrefab;

    public States developmentState;

    public LightControl LightManager { get; private set; }

    private bool switchingState = false;
    public bool IsFading { get; private set; }

    public bool DontRenderMe { get; set; }

    private SoundManager soundManager;
    private InputController inputController;
    private GameCamera gameCamera;
    private ModuleManager moduleManager;
    private CharacterManager characterManager;
    private SaverLoader saverLoader;
    private Screenshot screenShot;
    private LocalizationController localizationController;
    private BalancingController balancingController;
    private Analytics analytics;

    private NetworkController networkController;
    private OperatorAdjustContol operatorControl;

    private WorldController worldController;

    private AspectRatioManager aspectRatioManager;
	private QualityManager qualityManager;

	private SurveyController surveyController;
    public ModuleManager.Levels ModulesInitLevel;

    void Start()
	{
		StartMe ();
	}

	void Update()
	{
		UpdateMe ();
	}

	void OnGUI()
	{
        // Unity may call OnGUI several times a frame, once per GUI event, so RenderMe runs that
        // often.
        if (!disableGUI)
        {
            RenderMe(GUIUtilities.SizeFactor);
        }
	}

	public override void StartMe ()
	{
        Application.targetFrameRate = 30;

        // Length - 1 leaves out OFF: 16 values give 15 slots, indices 0 to 14.
        states = new GameState[Enum.GetValues(typeof(States)).Length - 1];

        var enumArray = Enum.GetValues(typeof(States));

        foreach (var item in enumArray)
        {
            if ((int)item != -1)
            {
                states[(int)item] = (GameState)Instantiate(statePrefabs[(int)item]);
                states[(int)item].gameObject.transform.parent = gameObject.transform;
            }
        }
        
        // Services start in this order, one after another; states use InputController and
        // GameCamera through Instance, and these exist before any state runs.
        localizationController = (LocalizationController)Instantiate(localizationControllerPrefab);
        localizationController.StartMe();

        balancingController = (BalancingController)Instantiate(balancingControllerPrefab);
        balancingController.StartMe();

        analytics = (Analytics)Instantiate(analyticsPrefab);
        analytics.StartMe();

        soundManager = (SoundManager)Instantiate(soundManagerprefab);
	    soundManager.StartMe();

		surveyController = (SurveyController)Instantiate(surveyControllerPrefab);
		surveyController.StartMe ();
		
        inputController = (InputController)Instantiate(inputControllerPrefab);
        inputController.StartMe();

        gameCamera = (GameCamera)Instantiate(gameCameraPrefab);
		gameCamera.StartMe ();
		
        moduleManager = (ModuleManager)Instantiate (moduleManagerPrefab);
		moduleManager.StartMe ();
		
        characterManager = (CharacterManager)Instantiate(characterManagerPrefab);
        characterManager.StartMe();

        worldController = (WorldController)Instantiate(worldControllerPrefab);
        worldController.StartMe();

        saverLoader = (SaverLoader)Instantiate(saverLoaderPrefab);
		saverLoader.StartMe ();

        screenShot = (Screenshot)Instantiate(screenShotPrefab);
        screenShot.StartMe();

        networkController = (NetworkController)Instantiate(networkControllerPrefab);
        networkController.StartMe();

	    aspectRatioManager = (AspectRatioManager)Instantiate(aspectRatioManagerPrefab);
	    aspectRatioManager.StartMe();

        operatorControl = (OperatorAdjustContol)Instantiate(operatorControlPrefab);
        operatorControl.StartMe();

        LightManager = gameObject.AddComponent<LightControl>();

		qualityManager = new GameObject("QualityManager", new Type[] { typeof(QualityManager) }).GetComponent<QualityManager>();
		qualityManager.StartMe ();

        // With OFF current, the first GoToState skips StopMe and the fade.
        CurrentState = States.OFF;
        if (developmentState != States.OFF)
        {
            GoToState(developmentState);
        }
	    else
	    {
            GoToState(States.STARTUP, false);
	   
	    }
        
        GameTime.TimeFactor = 1f;
    }
    
    public override void UpdateMe ()
	{
        if (Mode == ReleaseMode.Test && Input.GetKey(KeyCode.RightAlt))
        {
            if (Input.GetKeyDown(KeyCode.Keypad0))
            {
                IsFirstRaceEver = false;
            }

            if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                IsFirstRaceEver = true;
            }
        }
        
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L) && Input.GetKeyDown(KeyCode.R) && Mode == ReleaseMode.Test)
        {
            PlayerPrefs.DeleteAll();
            Application.Quit();
            Debug.Log("Deleted all PlayerPrefs!");
        }

        // While L is held in Test mode this fires every frame; GoToState rejects repeats while
        // switching or already in LOADING.
        if (Input.GetKey(KeyCode.L) && Mode == ReleaseMode.Test)
            GoToState(States.LOADING);
        
        localizationController.UpdateMe ();
		inputController.UpdateMe ();
        
        // States that are INITIALIZING, INITIALIZED, STARTED, DESTROYING or OFF are skipped, so a
        // STARTED state waits for Run below.
        foreach(GameState myState in states)
		{
			if(myState.state == GameState.GameStateStates.RUNNING ||
			   myState.state == GameState.GameStateStates.STARTING ||
			   myState.state == GameState.GameStateStates.STOPPING ||
			   myState.state == GameState.GameStateStates.STOPPED
			   )
			{
				myState.UpdateMe();
			}
		}

        // A switch spans frames: after the initialize coroutine, StartMe sets STARTING, the
        // state's next UpdateMe gives STARTED, and the handoff follows once the old state's
        // UpdateMe has moved it from STOPPING to STOPPED.
        if(switchingState)
        {
            if (states[(int)NextState].state == GameState.GameStateStates.INITIALIZED)
			{
				states[(int)NextState].StartMe();
			}
			if(states[(int)NextState].state == GameState.GameStateStates.STARTED)
			{
				if(currentState == States.OFF || states[(int)CurrentState].state == GameState.GameStateStates.STOPPED)
				{
					if(currentState != States.OFF)
                        StartCoroutine(states[(int)CurrentState].DestroyMe());
					
					CurrentState = NextState;
					switchingState = false;
					states[(int)NextState].Run();
					alphaToGoTo = 0;
					if(DontRenderMe)
					{
						DontRenderMe = false;
					}
				    // A camera left with cullingMask 0 is given the standard mask back.
				    if (GameCamera.Instance.MyCamera.cullingMask == 0)
				    {
				        GameCamera.Instance.MyCamera.cullingMask = (int) GameCamera.Instance.standardCullingMask;
				    }
                    
				}
			}
        }
		// A state still STOPPING keeps getting atomic updates until its own UpdateMe marks it
		// STOPPED.
		if(CurrentState != States.OFF)
		if(states[(int)CurrentState].state == GameState.GameStateStates.RUNNING ||
		   states[(int)CurrentState].state == GameState.GameStateStates.STOPPING
		   )
		{
			states[(int)CurrentState].AtomicUpdateMe();
		}
		gameCamera.UpdateMe ();
        screenShot.UpdateMe();
        characterManager.UpdateMe();
        worldController.UpdateMe();
        networkController.UpdateMe();
        operatorControl.UpdateMe();

        if (cameraHelp && cameraHelp.gameObject.activeSelf)
		{
			cameraHelp.UpdateMe ();
		}

        // Runs each frame; fadeSmoothTime is roughly the time to reach the target, 0.1 seconds
        // after GoToState.
        currentalpha = Mathf.SmoothDamp(currentalpha, alphaToGoTo, ref alphaVelocity, fadeSmoothTime);
    }

    public override void RenderMe(float sizeFactor)
	{
		if(cameraHelp && cameraHelp.gameObject.activeSelf)
		{
			cameraHelp.RenderMe (sizeFactor);
		}

		localizationController.RenderMe (sizeFactor);
		inputController.RenderMe (sizeFactor);
        
        foreach(GameState myState in states)
		{
			if(myState.state == GameState.GameStateStates.RUNNING ||
			   myState.state == GameState.GameStateStates.STARTING ||
			   myState.state == GameState.GameStateStates.STOPPING ||
			   myState.state == GameState.GameStateStates.STOPPED
			   )
			{
				myState.RenderMe(sizeFactor);
			}
		}

		// Drawn after the states, so the label appears over them.
		if (Mode == ReleaseMode.Test)
		{
		    GUI.Label(new Rect(0, 0, 200 * sizeFactor, 100 * sizeFactor), "TestMode");
		}

        networkController.RenderMe(sizeFactor);
        operatorControl.RenderMe(sizeFactor);

        var previousColor = GUI.color;
		var oneColor = Color.white;
		// The overlay is drawn last with this alpha so it covers everything; 1 hides the screen
		// fully.
		oneColor.a = currentalpha;
		GUI.color = oneColor;

		GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, fadingBlack);
		
		GUI.color = previousColor;
    }

    /// <summary>
    /// Shows the overlay at full strength at once; it clears only when a state handoff sets the
    /// target to 0.
    /// </summary>
    public void InstantFade(float smoothTime)
    {
	    alphaToGoTo = 1f;
	    currentalpha = 1f;
	    fadeSmoothTime = smoothTime;
    }
    
    public bool GoToState(States stateToGoTo, bool fadeToBlack = true)
	{
		// Returns false and does nothing while a switch is in progress or when the target is
		// already current.
		if(!switchingState && CurrentState != stateToGoTo)
		{
			switchingState = true;
			NextState = stateToGoTo;
            if (CurrentState != States.OFF)
            {
                if (fadeToBlack)
                {
                    // Both values are set to 1, so the screen goes black at once rather than
                    // fading out.
                    alphaToGoTo = 1f;
                    currentalpha = 1f;
                    fadeSmoothTime = 0.1f;
                }
                states[(int)CurrentState].StopMe();
            }
			// Initialization runs as a coroutine; UpdateMe notices when it reaches INITIALIZED.
			StartCoroutine(states[(int)NextState].InitializeMe());
			return true;
		}
		return false;
	}

	private float alphaToGoTo = 0f;
	public GUIStyle fadingBlack;

	private float currentalpha;

	private float alphaVelocity;
	private float fadeSmoothTime;

	/// <summary>
	/// This variable is to remove all GUI rendering
	/// </summary>
	private bool disableGUI;
}
