using UnityEngine;
using I2.Loc;

public class PauseMenuButtonController : MyMonoBehaviour {

	/// <summary>
	/// The help helpmenu 
	/// </summary>
	public GameObject help;
	public GameObject settings;
	public GameObject soundCheck;

	/// <summary>
	/// Set When the submenu like setting, help etc is set not to be in use(or clicked off)
	/// It's an indicating mechamism to help change the responses to some of the games hotkyes
	/// </summary>
	public bool inUse = false;

	/// <summary>
	/// Some Labels where the FONT has to be changed.Mostly relevant for German, Russian and Spanish but it's here should some other font be needed
	/// </summary>
	public UILabel[] fontChanges;


	// Use this for initialization.
	public override void StartMe() {
		
	}
	
	// Update is called once per frame.
	public override void UpdateMe() {
		
	}
	
	public override void RenderMe(float sizefactor) {

	}

	#region button methods

	public void ResumeButton(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);

		// This toggles rather than clears the pause, so it relies on the game being paused while
		// this menu is open.
		GameTime.Paused = !GameTime.Paused;
		SendGUAMessage(GameController.States.RACE);
		inUse = false;
	}
	public void SettingsButton(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

		settings.SetActive(true);
		
		if(SoundManager.IsSoundOn){
			soundCheck.SetActive(true);
		}else{
			soundCheck.SetActive(false);
		}
		
		// Analytics gets the submenu name; an empty string means the main pause menu.
		SendGUAMessage(GameController.States.RACE, "Settings");

		inUse = true;
	}

	public void SwitchSound(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

		// Muting goes through AudioListener.volume, so all audio is silenced, not only sources
		// routed via SoundManager.
		if(SoundManager.IsSoundOn){
			AudioListener.volume = 0;
			SoundManager.IsSoundOn = false;

			soundCheck.SetActive(false);
		}else{
			AudioListener.volume = 1;
			SoundManager.IsSoundOn = true;
			
			soundCheck.SetActive(true);
		}
	}

	public void SettingsButtonOnClose(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
		settings.SetActive(false);

		SendGUAMessage(GameController.States.RACE);
		inUse = false;
	}

	public void HelpButton(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

		//Open the help menu
		
		
		help.SetActive(true);


		//Send a message to GUA
		SendGUAMessage(GameController.States.RACE, "Help");
		inUse = true;
	}

	/// <summary>
	/// function referenced by the button in help menu to close the submenu and then resume
	/// </summary>
	public void HelpButtonOnClose(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
		
		//disable the help menu to make the main menu visible
		help.SetActive(false);

		
		//send Rcae menu gua
		SendGUAMessage(GameController.States.RACE);
		//just to "reset" any inUsed 
		inUse = false;
	}


	public void QuitRaceButton(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);

		//pause toggl
		
		GameTime.Paused = !GameTime.Paused;
		RaceState raceState = (RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE];
		raceState.QuitRace();
		Statistics.Set (Statistics.StatisticsEntry.PortalsUsedRun,0);
		Statistics.Set (Statistics.StatisticsEntry.PitstopEntered,0);
	}

	public void ExitGameButton(){
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
		Application.Quit();
	}
	#endregion

	/// <summary>
	/// Closing the pause menu also closes every help submenu and settings, so reopening it always
	/// starts at the main page.
	/// </summary>
	void OnDisable(){
		//referencing the child widget script to close all help submenus
		HelpMenuButtonsController helpMenuController = help.GetComponent<HelpMenuButtonsController>();
		helpMenuController.cameraHelpMenu.SetActive(false);
		helpMenuController.gameHelpMenu.SetActive(false);
		helpMenuController.steeringHelpMenu.SetActive(false);
		help.SetActive(false);
		//turn off settings
		settings.SetActive(false);

		inUse = false;
	}


	void OnEnable(){
		string currentLanguage = LocalizationManager.CurrentLanguage;
		
		// These languages get 28 and all others 46; the exact I2 language names must match, or the
		// large size is used.
		if (currentLanguage == "German (Germany)" || currentLanguage == "Russian (Russia)" || currentLanguage == "Spanish (Spain)" || currentLanguage == "Portuguese (Portugal)" || currentLanguage == "French (France)")
		{
			for (int i = 0; i < fontChanges.Length; i++) {
				fontChanges [i].fontSize = 28;
			}
		}else {
			for (int i = 0; i < fontChanges.Length; i++) {
				fontChanges [i].fontSize = 46;
			}
		}
	}

	void SendGUAMessage(GameController.States baseMenu, string subMenu = ""){

		//send the message to GUA which menu is shown
		Singleton<Analytics>.Instance.Messages.EnterMenuState(baseMenu,subMenu, GameTime.Paused);
	}
}
