/*
 * Runs the in-store racer selection screen: four male stage characters, one per world, stand on
 * the state objects' model holders while a logo and either a prompt or a start button are drawn
 * over them. StartMe resets the selection, loads the characters, moves any hovercraft far from the
 * camera and arms a ten-second idle timer. RunImplementation turns on drawing, audio and the 3D UI
 * layer. Outside operator mode each UpdateMe call also runs CheckForInputAction, which returns to
 * the demo video once no head tracking or movement has been seen for the full wait.
 */
using System.Collections;
using UnityEngine;

public class StageInStoreState : GameState
{
	/// <summary>
	/// Seconds without detected input before the state returns to the demo video.
	/// </summary>
	const float WaitDuration = 10;

    public GameObject CharacterPrefab;
	public Texture LegoLogo;
	public Texture IntelLogo;
	private Texture startButtonTexture;
    public StageInStoreStateObjects statePrefabs;
    public StageInStoreStateObjects stateObjects;
	public SoundsHolder soundsPrefab;

    public GameObject[] loadedmodels = new GameObject[4];
    public StageCharacter[] stageCharacter = new StageCharacter[4];
	public Texture[] startButton = new Texture[3];
	/// <summary>
	/// Index into startButton for the chosen racer; -1 means none, which RenderMe shows as the
	/// prompt. Being public and static, it can be set from outside this class.
	/// </summary>
	public static int startButtonIndex = -1;
	private float startButtonScale = 1.7f;
	private float LegoLogoScale = 1.3f;
	private float IntelLogoScale = 1.0f;
	SoundsHolder sounds;

	RenderSettingsController rendererSetting;
	public RenderSettingsController renderSettingPrefab;

	/// <summary>
	/// Remaining idle seconds, refilled to WaitDuration on input and counted down in
	/// CheckForInputAction.
	/// </summary>
	float waitBeforeReturn;

	bool inputActionDetected = false;
	/// <summary>
	/// Set once the return to the demo video has begun, so CheckForInputAction stops starting
	/// further transitions.
	/// </summary>
	bool isGoingBack = false;
	
	/// <summary>
	/// RenderMe draws nothing until RunImplementation sets this; DestroyMeImplementation clears it.
	/// </summary>
	bool startRender = false;

    protected override IEnumerator InitializeMeImplementation()
    {
    	rendererSetting = (RenderSettingsController)Object.Instantiate(this.renderSettingPrefab);
    	// 128/255 is about 0.5, a mid grey; RunImplementation also writes the same grey straight
    	// to RenderSettings.
    	rendererSetting.ambientLight = new Color(128f / 255f, 128f / 255f, 128f / 255f);
        stateObjects = (StageInStoreStateObjects)Object.Instantiate(this.statePrefabs);

        sounds = (SoundsHolder)Object.Instantiate(this.soundsPrefab);
        Debug.Log("Init Stage");
        yield return new WaitForSeconds(0.0f);
    }

    public override void StartMeImplementation()
    {
		// Each visitor starts with no racer picked, in the slot whose tables the showroom reads.
		startButtonIndex = -1;
		NewCharacterSelectedInStore.characterSelectedOrNot = false;
		NewCharacterSelectedInStore.selectedIndex = -1;
		Singleton<SaverLoader>.Instance.SelectSlot(NewLoadSlot.selectedslot);

		for (int i = 0; i < loadedmodels.Length; i++)
		{
			if (loadedmodels[i] == null)
			{
				Debug.Log((GameController.Worlds)i);
				// Only male characters are requested; a null result leaves that world's entry and
				// holder empty.
				StageCharacter sc = Singleton<CharacterManager>.Instance.GetStageCharacter((GameController.Worlds)i, GameController.Gender.Male);

				if (sc != null)
				{
					sc.StartMe();
					stageCharacter[i] = sc;
					loadedmodels[i] = sc.gameObject;
					// Each character sits at the origin of holder i, scaled 2.5 and turned 90
					// degrees about Y.
					sc.transform.parent = stateObjects.modelHolders[i].transform;
					loadedmodels[i].transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
					loadedmodels[i].transform.localPosition = new Vector3(0,0,0);
					loadedmodels[i].transform.Rotate(0.0f, 90.0f, 0.0f);
				}
			}
		}

    	stateObjects.stateCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("3D UI")));
        stateObjects.StartMe();

		// Each start grants a full ten seconds before the idle check can send the player back.
		waitBeforeReturn = WaitDuration;
        inputActionDetected = true;
        isGoingBack = false;

		if(Singleton<Hovercraft>.hasInstance) {
			// The hovercraft goes 10000 units along +X and -Z from the game camera, keeping its
			// rotation, which places it far from the view.
			Vector3 positionBehind = Singleton<GameCamera>.Instance.MyCamera.transform.position;
			positionBehind.z -= 10000f;
			positionBehind.x += 10000f;
			Singleton<Hovercraft>.Instance.GoToPosition(positionBehind, Singleton<Hovercraft>.Instance.transform.rotation);
		}
    }
    
    public override void RunImplementation()
    {
		rendererSetting.SetValues();
		
		// Depth-only clearing keeps the colour already in the frame and clears only depth for the
		// game camera.
		Singleton<GameCamera>.Instance.MyCamera.clearFlags = CameraClearFlags.Depth;
    	stateObjects.stateCamera.cullingMask |= 1 << (LayerMask.NameToLayer("3D UI"));
		RenderSettings.ambientLight = new Color(128f/255f, 128f/255f, 128f/255f);
   
        Singleton<SoundManager>.Instance.PlayAudio(sounds, 0);
		startRender = true;
    }

    public override void AtomicUpdateMe()
    {
    }

    public override void UpdateMe()
    {
        if (state == GameStateStates.STARTING)
        {
            state = GameStateStates.STARTED;
        }
        if (state == GameStateStates.RUNNING)
        {
            stateObjects.UpdateMe();
            // The racers show the player's expression.
            foreach (var sc in stageCharacter)
                if (sc != null) sc.UpdateMe();
        }
        if (state == GameStateStates.STOPPING)
        {
            stateObjects.stateCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("3D UI")));
            Singleton<SoundManager>.Instance.StopAudio(sounds, 0);
			state = GameState.GameStateStates.STOPPED;
			RenderSettings.ambientLight = new Color(128f/255f, 128f/255f, 128f/255f);
        }

        // Operator mode skips only the idle check, so the timer is frozen rather than refilled
        // while operating.
        if (Singleton<OperatorAdjustContol>.Instance.IsOperating)
        {
            return;
        }
        // Runs whatever the state, including STARTING and STOPPING.
        CheckForInputAction();
    }

    public override void RenderMe(float sizeFactor)
    {
    	if (!startRender)
    		return;

        stateObjects.RenderMe(sizeFactor);

		// The logo is drawn from the top-left corner, raised 40 scaled pixels, at 1.3 times its
		// texture size.
		GUI.DrawTexture(new Rect(0, -40 * sizeFactor, LegoLogo.width * sizeFactor * LegoLogoScale, LegoLogo.height * sizeFactor * LegoLogoScale), LegoLogo, ScaleMode.ScaleToFit);

		if (startButtonIndex == -1)
		{
			GUIUtilities.Text(new Rect(Screen.width / 2, Screen.height - 150 * sizeFactor, 1, 1), "Choose Your Racer!", FontStyle);
		}

		if (startButtonIndex != -1)
		{
			startButtonTexture = startButton[startButtonIndex];
			// Example: a 200-pixel-wide texture at sizeFactor 1 is drawn 340 wide at x =
			// Screen.width - 590, so its right edge sits 250 pixels from the screen's right; its
			// bottom edge sits 50 scaled pixels above the screen's bottom.
			GUI.DrawTexture(new Rect(Screen.width - (startButtonTexture.width * startButtonScale + 250) * sizeFactor, Screen.height - (startButtonTexture.height * startButtonScale + 50) * sizeFactor, startButtonTexture.width * sizeFactor * startButtonScale, startButtonTexture.height * sizeFactor * startButtonScale), startButtonTexture, ScaleMode.ScaleToFit);
		}


    }

    public override void StopMeImplementation()
    {
    }

    protected override IEnumerator DestroyMeImplementation()
    {
		if (rendererSetting != null)
			Object.Destroy(rendererSetting.gameObject);
		stateObjects.DestroyMe();
        if (sounds != null)
            Object.Destroy(sounds.gameObject);
		// Stops RenderMe drawing until the next RunImplementation.
		startRender = false;
		yield return new WaitForSeconds(0.0f);

    }

	void CheckForInputAction()
	{
		if (isGoingBack)
		{
			return;
		}
		
		bool inputDetected = false;
		// Any other input mode counts as no input, so the timer only runs down.
		switch (Singleton<InputController>.Instance.InputMode)
		{
			case InputController.InputModes.TRACKING:
				inputDetected = Singleton<InputController>.Instance.isHeadTracking;
				break;
			case InputController.InputModes.NO_REALSENSE:
				inputDetected = Singleton<InputController>.Instance.isMovementDetected;
				break;
		}
		
		// Any detection refills the full ten seconds.
		if(inputDetected)
		{
			waitBeforeReturn = WaitDuration;
		}
		
		// Example: with no input at 60 frames per second the count falls by about 1/60 per call
		// and reaches zero after about 600 calls; the next call clamps it to 0 and starts the
		// return.
		if (waitBeforeReturn > 0f)
		{
			waitBeforeReturn -= Time.deltaTime;
			inputActionDetected = true;
		} else
		{
			waitBeforeReturn = 0;
			inputActionDetected = false;
		}
		
		if (inputActionDetected)
		{
			return;
		}

		// With zero delay, StartCoroutine runs StartJumpToState up to its first yield at once, so
		// isGoingBack is already set when the next call arrives.
		GoBackToVideoState(0f);
	}

	void GoBackToVideoState(float delay = 0)
	{
		StartCoroutine(StartJumpToState(delay));
	}

	IEnumerator StartJumpToState(float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		isGoingBack = true;
		yield return new WaitForSeconds(1);
		// After a one-second pause the stored ambient light is set to white before the state
		// change.
		rendererSetting.ambientLight = Color.white;
		Singleton<GameController>.Instance.GoToState(GameController.States.DEMOVIDEO,true );
	}

	/// <summary>
	/// Moves straight to the showroom; unlike the method of the same name in StageState, it saves
	/// nothing to the slot.
	/// </summary>
	public void GoToTargetStateWhenCharacterSelected()
	{
		Singleton<GameController>.Instance.GoToState(GameController.States.SHOWROOM, true);
	}

	IEnumerator FadeOutChangeState()
	{
		// Rendering is switched off and the game camera masks everything before the wormhole state
		// is requested; the wormhole's target and reinit flags are set right after that request.
		Singleton<GameController>.Instance.DontRenderMe = true;
		Singleton<GameCamera>.Instance.MyCamera.cullingMask = 0;
		yield return new WaitForSeconds(0.1f);
		Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
		WormholeState.stateToGoTo = GameController.States.RACE;
		WormholeState.reInitHovercraft = true;
		yield return new WaitForSeconds(0.1f);
	}
}
