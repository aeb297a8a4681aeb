/*
 * Runs the pitstop pause menu. Space or Escape toggles between Pause and Resume. Pausing shows the
 * menu, sizes its labels for the current language, stops the countdown, switches on Blop and Head
 * tracking and raises the static PitStopPause event; resuming reverses each step. The menu buttons
 * open and close settings and help, toggle sound, quit the race or quit the application. Each menu
 * change is reported to Analytics as a menu state with the game time paused.
 */
using UnityEngine;
using Pxc.Presence;

public class PitstopPause : MyMonoBehaviour {
    public delegate void PitStopPauseDelegate(bool isPaused);
    public static event PitStopPauseDelegate PitStopPause;

	public GameObject pauseMenu;
    public UILabel[] fontChanges;
	public CountdownTimer countDownTimer;
    public GameObject help;
    public GameObject settings;
    public WarehouseHovercraft warehouseHovercraft;
	public CameraHelpOperator cameraHelpOperator;
    public GameObject soundCheck;

    private bool isPaused;
    /// <summary>
    /// One TrackingSettings object is reused and handed to the InputController again on every pause
    /// and resume.
    /// </summary>
    TrackingSettings trackingSettings = new TrackingSettings();

    public override void StartMe() {

	}

    public override void UpdateMe()
    {
		if( Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape) ) {
	        if ( isPaused == true ) {
	            Resume();
	        } else {
	            Pause();
	        }
		}
    }

    public override void RenderMe(float sizefactor) {
		
	}

    public void Pause()
    {
        isPaused = true;
        pauseMenu.SetActive(isPaused);

		string currentLang = I2.Loc.LocalizationManager.CurrentLanguage;
		// These five languages get a font size of 28; every other language gets 46.
		if(currentLang == "German (Germany)" || currentLang == "Russian (Russia)" ||
           currentLang == "Spanish (Spain)" || currentLang == "Portuguese (Portugal)" ||
           currentLang == "French (France)")
        {
            foreach (UILabel font in fontChanges)
            {
                font.fontSize = 28;
            }
        }
        else
        {
            foreach (UILabel font in fontChanges)
            {
                font.fontSize = 46;
            }
        }

        countDownTimer.PauseTimer();

        trackingSettings.Blop = true;
		trackingSettings.Head = true;
		trackingSettings.Mimics = false;
		
        Singleton<InputController>.Instance.TrackingSettings = trackingSettings;

        if (PitStopPause != null) {
            PitStopPause(true);
        }

        // While the hovercraft is moving to the exit, its UI is enabled during the pause and
        // disabled again on resume.
        if (warehouseHovercraft.movingToExit) {
            warehouseHovercraft.EnableUI();
        }
    }

    public void Resume()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);

        isPaused = false;
        pauseMenu.SetActive(isPaused);
        // RestartTimer sets the countdown running whatever its state was before the pause.
        countDownTimer.RestartTimer();

        // An empty sub-menu reports the base pitstop menu.
        SendGUAMessage(GameController.States.PITSTOP, string.Empty);

        trackingSettings.Blop = false;
        trackingSettings.Head = false;
        trackingSettings.Mimics = false;

        Singleton<InputController>.Instance.TrackingSettings = trackingSettings;

        if (PitStopPause != null) {
            PitStopPause(false);
        }

        if (warehouseHovercraft.movingToExit) {
            warehouseHovercraft.DisableUI();
        }
    }

    public void Settings()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

        settings.SetActive(true);
        soundCheck.SetActive(SoundManager.IsSoundOn);

        SendGUAMessage(GameController.States.PITSTOP, "Settings");
    }
    public void SwitchSound()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

        if (SoundManager.IsSoundOn == true)
        {
            // AudioListener.volume is global, so this mutes or restores all game audio.
            // SoundManager.IsSoundOn keeps the state.
            AudioListener.volume = 0;
            SoundManager.IsSoundOn = false;
            soundCheck.SetActive(SoundManager.IsSoundOn);
        }
        else if (SoundManager.IsSoundOn == false)
        {
            AudioListener.volume = 1;
            SoundManager.IsSoundOn = true;
            soundCheck.SetActive(SoundManager.IsSoundOn);
        }
    }

    public void SettingsButtonOnClose()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);

        settings.SetActive(false);
        SendGUAMessage(GameController.States.PITSTOP, string.Empty);
    }

    public void HelpButton()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

        help.SetActive(true);
        cameraHelpOperator.gameObject.SetActive(true);

        SendGUAMessage(GameController.States.PITSTOP, "Help");
    }
    
    public void HelpButtonOnClose()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);

        help.SetActive(false);
        cameraHelpOperator.gameObject.SetActive(false);

        SendGUAMessage(GameController.States.PITSTOP, string.Empty);
    }

    public void QuitRaceButton()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);

		// The run statistics are zeroed here, including PortalsUsedRun, which sets the next
		// countdown penalty.
		warehouseHovercraft.reachedExit = true;
		Statistics.Set (Statistics.StatisticsEntry.CoinCollectedRun, 0);
		Statistics.Set (Statistics.StatisticsEntry.PortalsUsedRun, 0);
		Statistics.Set (Statistics.StatisticsEntry.ObstaclesHitRun, 0);
		Statistics.Set (Statistics.StatisticsEntry.DistanceRun, 0);
		Statistics.Set (Statistics.StatisticsEntry.PitstopEntered, 0);

		RaceState raceState = (RaceState)GameController.Instance.states[(int)GameController.States.RACE];
		raceState.QuitReset();

		// The destination is set before entering the wormhole state, so the quit passes through
		// the wormhole on its way to game over.
		WormholeState.stateToGoTo = GameController.States.GAMEOVER;
		GameController.Instance.GoToState(GameController.States.WORMHOLE, true);
    }

    public void ExitGameButton()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);

        Debug.Log ("Quitting application");
        // Application.Quit is ignored when running in the Unity Editor.
        Application.Quit();
    }

    private void SendGUAMessage(GameController.States baseMenu, string subMenu)
    {
        Singleton<Analytics>.Instance.Messages.EnterMenuState(baseMenu, subMenu, GameTime.Paused);
    }
}
