/*
 * Runs the character stage, where eight stage characters, four worlds by two genders, are split
 * between two model holders, the models of the saved homeworld are raised and the saved character
 * is highlighted. StartMe loads the characters, regroups them between the holders and reads the
 * slot's homeworld and gender. RunImplementation applies render settings, the black background,
 * the 3D UI layer and, for a first-time player, background music.
 * GoToTargetStateWhenCharacterSelected saves the current character configuration to the slot
 * before moving to the showroom.
 */
using System.Collections;
using UnityEngine;

public class StageState : GameState
{
	const float WaitDuration = 10;

    public GameObject CharacterPrefab;
    public NewStageStateObjects statePrefabs;
    public NewStageStateObjects stateObjects;
	public GameController.Worlds LoadCharacterWorld;
	public GameController.Gender LoadCharacterGender;
	public SoundsHolder soundsPrefab;

    /// <summary>
    /// Entry i holds world i % 4 and gender i / 4, so entries 0-3 have gender value 0 and entries
    /// 4-7 gender value 1.
    /// </summary>
    public GameObject[] loadedmodels = new GameObject[8];
	SoundsHolder sounds;

	RenderSettingsController rendererSetting;
	public RenderSettingsController renderSettingPrefab;

	float waitBeforeReturn;

	bool inputActionDetected = false;
	bool isGoingBack = false;

    protected override IEnumerator InitializeMeImplementation()
    {
    	rendererSetting = (RenderSettingsController)Object.Instantiate(this.renderSettingPrefab);
        stateObjects = (NewStageStateObjects)Object.Instantiate(this.statePrefabs);
        yield return new WaitForSeconds(0.0f);
    }

    public override void StartMeImplementation()
    {
		for (int i = 0; i < loadedmodels.Length; i++)
		{
			if (loadedmodels[i] == null)
			{
				StageCharacter sc = Singleton<CharacterManager>.Instance.GetStageCharacter((GameController.Worlds)(i % 4), (GameController.Gender)(i / 4));

				if (sc != null)
				{
					sc.StartMe();
					loadedmodels[i] = sc.gameObject;
					// Each is first parented to the holder for its gender, scaled 0.8 and turned
					// -90 degrees about Y.
					sc.transform.parent = stateObjects.modelHolders[i / 4].transform;
					loadedmodels[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
					loadedmodels[i].transform.Rotate(0.0f, -90.0f, 0.0f);
				}
			}
		}

		// Odd entries then change holders: 1 and 3 go to holder 1, 5 and 7 to holder 0, so holder
		// 0 ends with entries 0, 2, 5, 7 and holder 1 with 4, 6, 1, 3. Setting a parent keeps each
		// model's world placement.
		loadedmodels[1].transform.parent = stateObjects.modelHolders[1].transform;

		loadedmodels[3].transform.parent = stateObjects.modelHolders[1].transform;
		
		loadedmodels[5].transform.parent = stateObjects.modelHolders[0].transform;
		
		loadedmodels[7].transform.parent = stateObjects.modelHolders[0].transform;

		// A slot without a saved character falls back to Earth and Male.
		if (Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character != null)
            LoadCharacterWorld = Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character.homeworld;
        else
            LoadCharacterWorld = GameController.Worlds.Earth;

        if (Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character != null)
            LoadCharacterGender = Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character.gender;
        else
            LoadCharacterGender = GameController.Gender.Male;

		for (int i = 0; i < 2; i++)
		{
			// Both gender models of the saved world, entries world and world + 4, are raised to
			// local Y 0.1 at their holder's origin in X and Z.
			loadedmodels[i * 4 + (int)LoadCharacterWorld].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			loadedmodels[i * 4 + (int)LoadCharacterWorld].transform.localPosition = new Vector3(0, 0.1f, 0);

		}
		// Example: world value 2 with gender value 1 highlights entry 6 with a constant cyan
		// outline (0, 229/255, 1).
		loadedmodels[(int)LoadCharacterWorld + (int)LoadCharacterGender * 4].GetComponent<HighlightingSystem.Highlighter>().ConstantOn(new Color(0, 229f / 255f, 1, 1));
    	stateObjects.stateCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("3D UI")));
        stateObjects.StartMe();

		// The idle timer is armed here but counts down only while CheckForInputAction is called.
		waitBeforeReturn = WaitDuration;
        inputActionDetected = true;
        isGoingBack = false;
    }
    
    public override void RunImplementation()
    {
		rendererSetting.SetValues();
		Singleton<GameCamera>.Instance.MyCamera.clearFlags = CameraClearFlags.SolidColor;
		Singleton<GameCamera>.Instance.MyCamera.backgroundColor = Color.black;
    	stateObjects.stateCamera.cullingMask |= 1 << (LayerMask.NameToLayer("3D UI"));

        // Background music starts only for a first-time player.
        if (LoadingState.FirstTimePlayer)
            Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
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
        }
        if (state == GameStateStates.STOPPING)
        {
            // Hides the 3D UI layer again before acknowledging the stop.
            stateObjects.stateCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("3D UI")));
            state = GameStateStates.STOPPED;
        }
    }

    public override void RenderMe(float sizeFactor)
    {
        stateObjects.RenderMe(sizeFactor);
    }

    public override void StopMeImplementation()
    {
    }

    protected override IEnumerator DestroyMeImplementation()
    {
		// State objects are destroyed before the render settings, all on the same frame.
		stateObjects.DestroyMe();
		if (rendererSetting != null)
			Object.Destroy(rendererSetting.gameObject);
        if (sounds != null)
            Object.Destroy(sounds.gameObject);
		yield return new WaitForSeconds(0.0f);

    }

	/// <summary>
	/// Idle countdown; UpdateMe does not call it, so this state never times out on its
	/// own.
	/// </summary>
	void CheckForInputAction()
	{
		if (isGoingBack)
		{
			return;
		}
		
		bool inputDetected = false;
		switch (Singleton<InputController>.Instance.InputMode)
		{
			case InputController.InputModes.TRACKING:
				inputDetected = Singleton<InputController>.Instance.isHeadTracking;
				break;
			case InputController.InputModes.NO_REALSENSE:
				inputDetected = Singleton<InputController>.Instance.isMovementDetected;
				break;
		}
		
		if(inputDetected)
		{
			waitBeforeReturn = WaitDuration;
		}
		
		if (waitBeforeReturn > 0f)
		{
			waitBeforeReturn -= Time.deltaTime;
			inputActionDetected = true;
			// Logs the remaining time on each counting call.
			print("Timer : " + waitBeforeReturn);
		} else
		{
			waitBeforeReturn = 0;
			inputActionDetected = false;
		}
		
		if (inputActionDetected)
		{
			return;
		}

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
		// isGoingBack is set before the one-second wait, so later calls return early during it.
		isGoingBack = true;
		yield return new WaitForSeconds(1);
		Singleton<GameController>.Instance.GoToState(GameController.States.DEMOVIDEO,true );
	}

	public void GoToTargetStateWhenCharacterSelected()
	{
		// The current character configuration is saved to the slot first, so the next StartMe
		// reads the new homeworld and gender from it.
		Singleton<SaverLoader>.Instance.SelectedSlot.Character = Singleton<Character>.Instance.Configuration;
		Singleton<SaverLoader>.Instance.SelectedSlot.Save();
		Singleton<GameController>.Instance.GoToState(GameController.States.SHOWROOM, true);
	}
}
