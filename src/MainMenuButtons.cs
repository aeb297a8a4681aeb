/*
 * Handles the main-menu buttons: new player, play, continue, change player, settings and help
 * modals, the sound toggle and quitting. Buttons that change state store the target in nextState
 * and then call GoToSelectedState, which turns on camera layer bit 0 before asking GameController
 * to switch. Modal buttons play a sound, toggle their modal and report the menu path to analytics.
 */
using UnityEngine;

public class MainMenuButtons : MyMonoBehaviour
{
    public GameObject helpModal;
    public GameObject settingModal;

    public GameObject soundCheck;

    private GameController.States nextState;

    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizeFactor)
    {
    }

    public void NewPlayerButton()
    {
		nextState = GameController.States.STAGE;
		
		// Takes the first of four slots whose character is null. If all four have a character, no
		// slot is selected or reset, and the game still moves to STAGE with the previous
		// NewLoadSlot.selectedslot.
		for (int i = 0; i < 4; i++)
		{
			if (Singleton<SaverLoader>.Instance.AllSlots[i].Character == null)
			{
				NewLoadSlot.selectedslot = (SaveSlot.SaveSlots)i;
				Singleton<SaverLoader>.Instance.SelectSlot(NewLoadSlot.selectedslot);
				// A new player, as a new slot chosen in LOADING is.
				LoadingState.FirstTimePlayer = true;
				// Tutorial and ramp statistics are zeroed so the new player starts them fresh.
				Statistics.Set(Statistics.StatisticsEntry.TutorialOne, 0);
				Statistics.Set(Statistics.StatisticsEntry.TutorialTwo, 0);
				Statistics.Set(Statistics.StatisticsEntry.RampTaken, 0);
				break;
			}
		}
		GoToSelectedState();
    }

    public void PlayButton()
    {
        nextState = GameController.States.LOADING;
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);
        GoToSelectedState();
    }

    public void SettingsButton()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
        settingModal.gameObject.SetActive(true);
        // The check mark follows the stored sound flag each time the modal opens.
        soundCheck.SetActive(SoundManager.IsSoundOn);
        SendGUAMessage(GameController.States.MAINMENU, "Settings");
    }

    public void SettingsButtonOnClose()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
        settingModal.gameObject.SetActive(false);
        SendGUAMessage(GameController.States.MAINMENU, string.Empty);
    }

    public void HelpButton()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
        helpModal.gameObject.SetActive(true);
        SendGUAMessage(GameController.States.MAINMENU, "Help");
    }

    public void HelpButtonOnClose()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
        helpModal.gameObject.SetActive(false);
        SendGUAMessage(GameController.States.MAINMENU, string.Empty);
    }

    public void ExitGameButton()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
        Application.Quit();
    }

    public void ChangePlayerButton()
    {
        nextState = GameController.States.LOADING;
        GoToSelectedState();
    }

    public void ContinueButton()
    {
        // Continue skips the loading screen and goes to GAMEOVER, using the slot last stored in
        // NewLoadSlot.selectedslot.
        nextState = GameController.States.GAMEOVER;
        Singleton<SaverLoader>.Instance.SelectSlot(NewLoadSlot.selectedslot);
        // Records the slot's unlock count, as LOADING's Continue does, to compare against after a race.
        Singleton<CharacterManager>.Instance.lastCharacterUnlocked = Singleton<CharacterManager>.Instance.CharactersUnlocked();
        GoToSelectedState();
    }

    public void GoToSelectedState()
	{
		// OR-ing with 1 sets only bit 0, the Default layer, and leaves the other layers unchanged.
		Singleton<GameCamera>.Instance.MyCamera.cullingMask |= 1;
        Singleton<GameController>.Instance.GoToState(nextState, true);
    }

	public void SwitchSound()
    {
        // Muting sets AudioListener.volume, which scales all audio globally; the flag and the
        // check mark follow it.
        if (SoundManager.IsSoundOn)
        {
            AudioListener.volume = 0;
            SoundManager.IsSoundOn = false;
            soundCheck.SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            SoundManager.IsSoundOn = true;
            soundCheck.SetActive(true);
        }
    }

	/// <summary>
	/// Sends GameTime.Paused along with the menu path.
	/// </summary>
	private void SendGUAMessage(GameController.States baseMenu, string subMenu)
	{
		Singleton<Analytics>.Instance.Messages.EnterMenuState(baseMenu, subMenu, GameTime.Paused);
	}
}
