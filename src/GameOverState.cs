/*
 * Shows the post-race results screen: it reads the run and all-time statistics, records a new high
 * score, zeroes the per-run counters and saves the selected slot. It also places the slot's
 * hovercraft and character as a display model. StartMeImplementation does the setup, and
 * RunImplementation sets up the cameras. UpdateMe then moves the state through STARTING, RUNNING
 * and STOPPING. After the window has been opened by a return from a race, the
 * DelayedStudCountdownStart coroutine turns on countDownActive with a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverState : GameState
{
	public GameOverMenuObjects stateObjectPrefab;


	public GameOverMenuObjects stateObjects;

	public HovercraftModel loadedBoard;

	public Character loadedChar;

	public UILabel[] slotTexts;

    /// <summary>
    /// Static so that it can be set before this state starts; when true, StartMeImplementation
    /// opens the window, schedules the countdown and keeps the board from spinning.
    /// </summary>
    public static bool IsReturnedFromRace = false;

	public GameObject[] statePrefabs;

    public bool isWindowOpen;

	public GameObject[] loadedmodels = new GameObject[4];

	// Stats
	public int studsRun;

	public int studsAll;

	public int portalsRun;

	public bool newHighscore;

	public float distanceRun;

	public float distanceAll;

	// UIController
	private UILabel headerText;

	private UILabel bodyText;

	public bool countDownActive;

	private RenderSettingsController rendererSetting;
	public RenderSettingsController renderSettingPrefab;


	/// <summary>
	/// Sums of a board stat and the values of its installed modules of that type; they are static
	/// and reset to 0 on every start, so a slot with no hovercraft leaves them at 0.
	/// </summary>
	public static float baseBoosterValue;
		
	public static float baseShieldValue;

	public static float baseWingValue;


	protected override IEnumerator InitializeMeImplementation()
	{
		// Requests the default Earth male character from CharacterManager when none exists.
		if (!Character.hasInstance) {
            CharacterManager.Instance.GetCharacter(GameController.Worlds.Earth, GameController.Gender.Male);
		}
		stateObjects = Instantiate(stateObjectPrefab) as GameOverMenuObjects;

        // Starts the home background music only if its standard source is not already playing, so
        // it does not restart.
        if (!SoundManager.Instance.standardSoundsHolder.sources[(int)SoundManager.StandardSounds.PLAYER_HOME_BG].isPlaying)
        {
            SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
        }
		yield return new WaitForSeconds(0);
	}

	public override void StartMeImplementation()
	{
        if (IsReturnedFromRace)
        {
            isWindowOpen = true;
        }

        LoadingState.FirstTimePlayer = false;
        SaverLoader.Instance.SelectedSlot.IsEmpty = false;

        rendererSetting = Instantiate(renderSettingPrefab) as RenderSettingsController;
        
		countDownActive = false;

        studsRun = (int)Statistics.Get(Statistics.StatisticsEntry.CoinCollectedRun);
        // Holds the all-time total as it was before this run, so that a later transfer can add the
        // run back in. For example, with 500 all-time and 120 this run, studsRun is 120 and
        // studsAll is 380.
        studsAll = (int)Statistics.Get(Statistics.StatisticsEntry.CoinCollectedAlltime) - (int)Statistics.Get(Statistics.StatisticsEntry.CoinCollectedRun);

        portalsRun = (int)Statistics.Get(Statistics.StatisticsEntry.PortalsUsedRun);
        newHighscore = false;
        // A high score is recorded only when the slot has a high score list and the run strictly
        // beats the stored best; an equal score does not count.
        if (SaverLoader.Instance.SelectedSlot.HighScores != null && portalsRun > SaverLoader.Instance.SelectedSlot.HighScores.HighScore)
        {
            SaverLoader.Instance.SelectedSlot.HighScores.AddHighScore(portalsRun);
            newHighscore = true;
        }

        distanceRun = (int)Statistics.Get(Statistics.StatisticsEntry.DistanceRun);
        distanceAll = (int)Statistics.Get(Statistics.StatisticsEntry.DistanceOverall) - (int)Statistics.Get(Statistics.StatisticsEntry.DistanceRun);

        // The per-run counters are cleared only after they have been read above; the slot is then
        // saved with the cleared values.
        Statistics.Set(Statistics.StatisticsEntry.CoinCollectedRun, 0);
        Statistics.Set(Statistics.StatisticsEntry.PortalsUsedRun, 0);
        Statistics.Set(Statistics.StatisticsEntry.ObstaclesHitRun, 0);
        Statistics.Set(Statistics.StatisticsEntry.DistanceRun, 0);
        Statistics.Set(Statistics.StatisticsEntry.PitstopEntered, 0);

        SaverLoader.Instance.SelectedSlot.Save();

        if (IsReturnedFromRace)
        {
            // With a new high score the countdown waits 6 seconds instead of 3.
            if (newHighscore)
            {
                StartCoroutine(DelayedStudCountdownStart(6.0f));
            }

            else 
                StartCoroutine(DelayedStudCountdownStart(3.0f));
        }

       
		baseBoosterValue = 0;
		baseShieldValue = 0;
		baseWingValue = 0;

        if (SaverLoader.Instance.AllSlots[(int)(NewLoadSlot.selectedslot)].Hovercraft != null)
        {
            loadedBoard = ModuleManager.Instance.GetHovercraftModel(SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Hovercraft);

            // Each base value is the model's own stat plus GetModuleSumValue for the matching
            // module type.
            baseBoosterValue = loadedBoard.gameObject.GetComponent<HovercraftModel>().Booster +
            loadedBoard.gameObject.GetComponent<HovercraftModel>().GetModuleSumValue(ModuleManager.ModuleType.Booster);
            baseShieldValue = loadedBoard.gameObject.GetComponent<HovercraftModel>().Shield +
            loadedBoard.gameObject.GetComponent<HovercraftModel>().GetModuleSumValue(ModuleManager.ModuleType.Shield);
            baseWingValue = loadedBoard.gameObject.GetComponent<HovercraftModel>().Wing +
            loadedBoard.gameObject.GetComponent<HovercraftModel>().GetModuleSumValue(ModuleManager.ModuleType.Wing);
        }

        stateObjects.StartMe();
        if (Hovercraft.hasInstance)
        {
            // Moves the race hovercraft 10000 units along x and −10000 along z from the camera's
            // current position.
            Vector3 alterPos = GameCamera.Instance.MyCamera.transform.position;
            alterPos.z -= 10000;
            alterPos.x += 10000;
            Hovercraft.Instance.GoToPosition(alterPos, Quaternion.identity);
        }

        if (IsReturnedFromRace)
        {
            if (Character.hasInstance)
            {  
                Vector3 alterPos = GameCamera.Instance.MyCamera.transform.position;
                alterPos.z -= 10000;
                alterPos.x += 10000;
                Character.Instance.gameObject.transform.position = alterPos;

            }
        }

		if (this.loadedBoard != null)
        {
			// Puts the displayed board at a fixed position, scale 0.12 and a 180 degree turn about
			// y.
			loadedBoard.transform.position = new Vector3 (0.75f, -8.215f, -5);
			loadedBoard.transform.localScale = new Vector3 (0.12f, 0.12f, 0.12f);
			loadedBoard.transform.Rotate(new Vector3(0,180,0));

            loadedBoard.gameObject.AddComponent<Spin>();

            // Only when the screen is not entered from a race does the Spin get a slow y rate of
            // 0.1 rotations per second.
            if (!IsReturnedFromRace)
            {
                loadedBoard.GetComponent<Spin>().rotationsPerSecond = new Vector3(0, 0.1f, 0);
            }
		}

        if (Character.hasInstance)
        {
            // Removes the existing character before the slot's own character is fetched.
            Destroy(Character.Instance.gameObject);
            Destroy(Character.Instance);
        }

        if (SaverLoader.Instance.AllSlots[(int)(NewLoadSlot.selectedslot)].Character != null)
        {
            loadedChar = CharacterManager.Instance.GetCharacter(SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character.homeworld, SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character.gender);
        }

        // A slot that has a character but no hovercraft has no board to place it on.
        if (loadedChar != null)
        {
            loadedChar.StartMe();

            if (loadedBoard != null)
            {
                //Get the origin of the character (transform.position/rotation = character root)
                loadedChar.transform.position = loadedBoard.GetComponent<HovercraftModel>().characterAnchor.transform.position;
                loadedChar.transform.rotation = loadedBoard.GetComponent<HovercraftModel>().characterAnchor.transform.rotation;
                //Correct the scale
                loadedChar.transform.localScale = new Vector3(0.12f , 0.12f, 0.12f);

                // Parenting to the board makes the character follow the board's position and its
                // Spin rotation.
                loadedChar.transform.parent = loadedBoard.transform;
            }
        }

        Character.Instance.ActivateFaceLight(false);
	}

    IEnumerator DelayedStudCountdownStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The window flag is checked after the wait, so the stud sound and countdown are skipped
        // if the flag is false by then.
        if (isWindowOpen)
        {
            SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.STUD);
            countDownActive = true;
        }
    }

	public override void RunImplementation()
	{
        
        rendererSetting.SetValues();

        // Both branches add the "3D UI" layer to the state camera; outside the target aspect ratio
        // the main camera is also cleared to black and given depth −50.
        if (AspectRatioManager.Instance.IsTargetAspectRatio)
        {
            GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.Depth;

            stateObjects.stateCamera.cullingMask |= 1 << LayerMask.NameToLayer("3D UI");
        }

        else
        {
            GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.SolidColor;
            GameCamera.Instance.MyCamera.backgroundColor = Color.black;
            GameCamera.Instance.MyCamera.depth = -50;

            stateObjects.stateCamera.cullingMask |= 1 << LayerMask.NameToLayer("3D UI");
        }

        Character.Instance.SetDefaultMimic();
	}

	public override void AtomicUpdateMe()
	{
		
	}

	public override void UpdateMe()
	{
		stateObjects.UpdateMe();

		if (state == GameState.GameStateStates.STARTING)
		{
			state = GameState.GameStateStates.STARTED;

		}

		if (state == GameState.GameStateStates.RUNNING)
		{
			// The base update runs only while RUNNING.
			base.UpdateMe();

			// Space moves the run totals into the all-time totals. Continuing the example,
			// studsAll becomes 500 and studsRun becomes 0.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				studsAll += studsRun;
				studsRun = 0;
				
				distanceAll += distanceRun;
				distanceRun = 0.0f;
			}
		}

		// Here's the transition between the states
		if (state == GameState.GameStateStates.STOPPING)
		{
			// Removes the "3D UI" layer bit that RunImplementation added, then marks the state
			// STOPPED.
			stateObjects.stateCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("3D UI"));
			state = GameState.GameStateStates.STOPPED;
			
		}


	}
	public override void RenderMe(float sizeFactor)
	{
		stateObjects.RenderMe(sizeFactor);
	}
	
	public override void StopMeImplementation()
	{
        if (rendererSetting != null)
        {
            Destroy(rendererSetting.gameObject);
        }

		// Destroys each non-null entry in loadedmodels.
		for (int i = 0; i < loadedmodels.Length; i++)
		{
			if (loadedmodels[i] != null) 
			{
				Destroy(loadedmodels[i]);
			}
		}
	  
		
	}



	protected override IEnumerator DestroyMeImplementation()
	{
        if (rendererSetting != null)
        {
            Destroy(rendererSetting.gameObject);
        }

        if (sounds != null)
        {
            Destroy(sounds.gameObject);
        }

		stateObjects.DestroyMe();

        if (loadedBoard != null)
        {
            Destroy(loadedBoard.gameObject);
        }

        if (loadedChar != null)
        {
            Destroy(loadedChar.gameObject);
        }

       

        yield return new WaitForSeconds(0);
	}

    #region Sound
    public SoundsHolder soundsPrefab;
    private SoundsHolder sounds;
    #endregion
}
