/*
 * Drives one save-slot button on the loading screen. StartMe fills its labels, character picture
 * and hovercraft stat bars from SaverLoader, and OnClick makes it the selected slot. The static
 * selectedslot is shared by all slot buttons: a click restyles the previously selected button,
 * found through LoadingMenuObjects, moves that slot's board and character models away and places
 * this slot's models in front. A button tagged ContinueButton instead commits the choice through
 * FinishedLoading, which goes to STAGE or GAMEOVER. Deletion passes through a confirm popup and
 * clears the slot's data and models.
 */
using System.Linq;
using I2.Loc;
using UnityEngine;

public class NewLoadSlot : MyMonoBehaviour
{
	public LoadingState.PlayerInfo myslot = new LoadingState.PlayerInfo();
	public int studs;
	public int highscore;
	public int unlockProgress;
	public string lastTimePlay;
	public SaveSlot.SaveSlots slot;
	public GameController.States nextState;
	/// <summary>
	/// Used as index 0 for the normal sprite, 1 for selected and 2 for hover.
	/// </summary>
	public Texture[] buttonTexture = new Texture[2];
	public Texture[] frameTexture = new Texture[3];
	/// <summary>
	/// characterIndex picks a texture here; the same index plus 8 is shown while the slot is
	/// selected.
	/// </summary>
	public Texture[] characterMinifig = new Texture[16];
	public UISprite showedCharacterMinifig;
	public bool useWormhole = false;
	/// <summary>
	/// Shared by every slot button; StartMe resets it to Slot_1, and OnClick changes it only after
	/// restyling the old slot.
	/// </summary>
	public static SaveSlot.SaveSlots selectedslot = SaveSlot.SaveSlots.Slot_1;
	public GameObject HighScore;
	public GameObject StudsNumber;
	public GameObject SlotName;
	public UISprite frame;
	public GameObject deleteButton;
	public UILabel highScoreLabel, studsLabel, lastPlayTimeLabel, unlockProgressLabel, newGame;
	public GameObject DeleteButtonPopup;
	public int characterIndex;
	public float hoverDuration = 3;
	float hoverStartTime;

	public UIProgressBar boosterProgressBar, shieldProgressBar, wingProgressBar;
	public Color portalBlue;

	/// <summary>
	/// Current and maximum stat values; each bar shows current divided by max.
	/// </summary>
	float baseBoosterValue, baseShieldValue, baseWingValue;
	float maxBoosterValue, maxShieldValue, maxWingValue;

	HovercraftModel loadedBoard;

	public override void StartMe()
	{
		// Every slot's StartMe resets the shared selection to the first slot and highlights that
		// slot's button.
		selectedslot = SaveSlot.SaveSlots.Slot_1;

		GameObject selectedSlotGameObject = GameObject.Find("LoadingObjects(Clone)").GetComponent<LoadingMenuObjects>().slots[(int)selectedslot].gameObject;
		selectedSlotGameObject.gameObject.GetComponent<UISprite>().spriteName = buttonTexture[1].name;

		highScoreLabel.text = highscore.ToString();
		studsLabel.text = studs.ToString();

		if (Singleton<SaverLoader>.Instance.AllSlots[(int)slot].Character != null && !Singleton<SaverLoader>.Instance.AllSlots[(int)slot].IsEmpty)
		{
			// For example, homeworld 2 with gender 1 gives index 2 + 4 = 6.
			characterIndex = (int)Singleton<SaverLoader>.Instance.AllSlots[(int)slot].Character.homeworld + 4 * (int)Singleton<SaverLoader>.Instance.AllSlots[(int)slot].Character.gender;
			showedCharacterMinifig.GetComponent<UISprite>().enabled = true;
			showedCharacterMinifig.spriteName = characterMinifig[characterIndex].name;
		}

		// Slot 0 starts selected, so when it holds data it shows the delete button and the
		// selected minifig variant, using characterIndex from the step above.
		if ((Singleton<SaverLoader>.Instance.AllSlots[0].IsEmpty == false) && ((int)slot == 0))
		{
			deleteButton.SetActive(true);
			showedCharacterMinifig.spriteName = characterMinifig[characterIndex + 8].name;
		}

		//calculate the max values of areas of the hovercraft engines
		maxBoosterValue = Singleton<BalancingController>.Instance.moduleValues.level3BoosterValue * 6 + Mathf.Max(new float[] {
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftBoosterValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftBoosterValue
		});

		// Each maximum is six times the level-3 module value plus the highest base value of the
		// four hovercraft types; for example, a level-3 value of 2 and a best base of 5 give 17.
		maxShieldValue = Singleton<BalancingController>.Instance.moduleValues.level3ShieldValue * 6 + Mathf.Max(new float[] {
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftShieldValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftShieldValue
		});

		maxWingValue = Singleton<BalancingController>.Instance.moduleValues.level3WingValue * 6 + Mathf.Max(new float[] {
			Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftWingValue,
			Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftWingValue
		});

		//calculate actual hovercraft engine values
		if (Singleton<SaverLoader>.Instance.AllSlots[(int)slot].Hovercraft != null)
		{
			// A temporary model is built only to read its stats, placed at x = 1000 and destroyed
			// right after.
			loadedBoard = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.AllSlots[(int)slot].Hovercraft);
			loadedBoard.transform.position = new Vector3(1000, 0, 0);

			// Each current stat is the board's base value plus the sum of its fitted modules of
			// that type.
			baseBoosterValue = loadedBoard.GetComponent<HovercraftModel>().Booster + loadedBoard.GetComponent<HovercraftModel>().GetModuleSumValue(ModuleManager.ModuleType.Booster);
			baseShieldValue = loadedBoard.GetComponent<HovercraftModel>().Shield + loadedBoard.GetComponent<HovercraftModel>().GetModuleSumValue(ModuleManager.ModuleType.Shield);
			baseWingValue = loadedBoard.GetComponent<HovercraftModel>().Wing + loadedBoard.GetComponent<HovercraftModel>().GetModuleSumValue(ModuleManager.ModuleType.Wing);

			Destroy(loadedBoard.gameObject);
		}

		// Only slot 0, which starts selected, fills its bars, play time and unlock progress here;
		// other slots fill them when clicked.
		if ((int)slot == 0)
		{
			// For example, a booster of 8 against a max of 16 fills the bar to 0.5; a slot without
			// a hovercraft keeps 0.
			boosterProgressBar.value = baseBoosterValue / maxBoosterValue;
			shieldProgressBar.value = baseShieldValue / maxShieldValue;
			wingProgressBar.value = baseWingValue / maxWingValue;

			lastPlayTimeLabel.text = lastTimePlay;

			unlockProgressLabel.text = ScriptLocalization.Get("UNLOCK COUNT") + " " + unlockProgress.ToString() + "%";
			if (unlockProgress == 100)
			{
				// Full unlock progress gives the label a fixed custom colour instead of white.
				unlockProgressLabel.color = new Color(246f / 255f, 187f / 255f, 47f / 255f);
			}
			else
			{
				unlockProgressLabel.color = Color.white;
			}
		}

		// Empty slots hide the score backdrop and show the new-game label. Filled slots that are
		// not selected get the blue outlined score style, which OnClick removes on selection.
		if (Singleton<SaverLoader>.Instance.AllSlots[(int)slot].IsEmpty)
		{
			highScoreLabel.transform.parent.GetComponent<UISprite>().enabled = false;
			highScoreLabel.text = string.Empty;
			newGame.gameObject.SetActive(true);
		}
		else if((int)slot != 0)
		{
			highScoreLabel.color = portalBlue;
			highScoreLabel.effectStyle = UILabel.Effect.Outline;
			highScoreLabel.effectColor = Color.white;
			newGame.gameObject.SetActive(false);
		}
		else
		{
			newGame.gameObject.SetActive(false);
		}
	}

	public override void UpdateMe()
	{
	}

	public override void RenderMe(float sizeFactor)
	{
	}


	public void OnClick()
	{
		// The continue button shares this script but only commits the current selectedslot.
		if (this.gameObject.tag == "ContinueButton")
		{
			Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);
			FinishedLoading();
		}
		else
		{
			Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

			// Fallback label; the switch replaces it with the localized name for the four known
			// slots.
			SlotName.GetComponent<UILabel>().text = "Slot " + ((int)slot + 1);


			switch (slot)
			{
				case SaveSlot.SaveSlots.Slot_1:
					SlotName.GetComponent<UILabel>().text = ScriptLocalization.Get("SLOT 1");
					break;
				case SaveSlot.SaveSlots.Slot_2:
					SlotName.GetComponent<UILabel>().text = ScriptLocalization.Get("SLOT 2");
					break;
				case SaveSlot.SaveSlots.Slot_3:
					SlotName.GetComponent<UILabel>().text = ScriptLocalization.Get("SLOT 3");
					break;
				case SaveSlot.SaveSlots.Slot_4:
					SlotName.GetComponent<UILabel>().text = ScriptLocalization.Get("SLOT 4");
					break;
			}

			StudsNumber.GetComponent<UILabel>().text = ScriptLocalization.Get("STUD COUNT") + " " + studs.ToString();
			HighScore.GetComponent<UILabel>().text = ScriptLocalization.Get("PORTAL COUNT") + " " + highscore.ToString();

			highScoreLabel.color = Color.white;
			highScoreLabel.effectStyle = UILabel.Effect.None;

			lastPlayTimeLabel.text = lastTimePlay;

			unlockProgressLabel.text = ScriptLocalization.Get("UNLOCK COUNT") + " " + unlockProgress.ToString() + "%";
			if (unlockProgress == 100)
			{
				unlockProgressLabel.color = new Color(246f / 255f, 187f / 255f, 47f / 255f);
			}
			else
			{
				unlockProgressLabel.color = Color.white;
			}

			// selectedslot still holds the previous selection here; that button is reset to the
			// normal sprite and its delete button is hidden.
			GameObject selectedSlotGameObject = GameObject.Find("LoadingObjects(Clone)").GetComponent<LoadingMenuObjects>().slots[(int)selectedslot].gameObject;
			selectedSlotGameObject.gameObject.GetComponent<UISprite>().spriteName = buttonTexture[0].name;
			selectedSlotGameObject.GetComponent<NewLoadSlot>().deleteButton.SetActive(false);
			// Clicking a different slot gives the old one the unselected score style; clicking the
			// same slot again skips this, and it keeps the selected style set above.
			if (slot != selectedslot)
			{
				selectedSlotGameObject.GetComponent<NewLoadSlot>().highScoreLabel.color = portalBlue;
				selectedSlotGameObject.GetComponent<NewLoadSlot>().highScoreLabel.effectStyle = UILabel.Effect.Outline;
				selectedSlotGameObject.GetComponent<NewLoadSlot>().highScoreLabel.effectColor = Color.white;
			}

			this.gameObject.GetComponent<UISprite>().spriteName = buttonTexture[1].name;

			// Moves the previous slot's board 1000 units along local z, and its character the same
			// way below. If the same slot is clicked again, its models are pushed away first and
			// then placed back.
			GameObject selected = GameObject.Find("State_Loading(Clone)").GetComponent<LoadingState>().loadedmodels[(int)selectedslot];
			if (selected != null)
			{
				selected.transform.localPosition = selected.transform.localPosition + new Vector3(0, 0, 1000);
			}
			GameObject selectedCharacter = GameObject.Find("State_Loading(Clone)").GetComponent<LoadingState>().loadedCharacters[(int)selectedslot];
			if (selectedCharacter != null)
			{
				selectedCharacter.transform.localPosition = selectedCharacter.transform.localPosition + new Vector3(0, 0, 1000);
			}

			GameObject newSelected = GameObject.Find("State_Loading(Clone)").GetComponent<LoadingState>().loadedmodels[(int)slot];
			if (newSelected != null)
			{
				// The chosen board goes to a fixed local position. Its character is then set on
				// the board's anchor, so a character without a board stays where it was.
				newSelected.transform.localPosition = new Vector3(0.5f, 0, 0);

			}
			GameObject newSelectedCharacter = GameObject.Find("State_Loading(Clone)").GetComponent<LoadingState>().loadedCharacters[(int)slot];
			if (newSelectedCharacter != null && newSelected != null)
			{
				// The character is placed on the board's anchor.
				newSelectedCharacter.transform.position = newSelected.GetComponent<HovercraftModel>().characterAnchor.transform.position;
			}
			// The shared selection changes only here, after the old slot has been restyled.
			selectedslot = slot;

			if (Singleton<SaverLoader>.Instance.AllSlots[(int)slot].IsEmpty == false)
			{
				deleteButton.SetActive(true);
			}


			// Restores the previous slot's normal minifig, then gives this slot the selected
			// variant at characterIndex + 8.
			if (!Singleton<SaverLoader>.Instance.AllSlots[(int)selectedSlotGameObject.GetComponent<NewLoadSlot>().slot].IsEmpty)
			{
				selectedSlotGameObject.GetComponent<NewLoadSlot>().showedCharacterMinifig.spriteName = selectedSlotGameObject.GetComponent<NewLoadSlot>().characterMinifig[selectedSlotGameObject.GetComponent<NewLoadSlot>().characterIndex].name;
			}
			if (Singleton<SaverLoader>.Instance.AllSlots[(int)slot].IsEmpty == false)
			{
				showedCharacterMinifig.spriteName = characterMinifig[characterIndex + 8].name;
			}

			// The bars use the values computed in this slot's StartMe.
			boosterProgressBar.value = baseBoosterValue / maxBoosterValue;
			shieldProgressBar.value = baseShieldValue / maxShieldValue;
			wingProgressBar.value = baseWingValue / maxWingValue;
		}
	}

	public void OnHover(bool isOver)
	{
		if (this.gameObject.tag != "ContinueButton")
		{
			// The selected slot keeps its selected sprite; the others switch between the hover
			// sprite (2) and the normal one (0).
			if (selectedslot == slot)
				return;

			if (isOver)
			{
				this.gameObject.GetComponent<UISprite>().spriteName = buttonTexture[2].name;
			}
			else
			{
				this.gameObject.GetComponent<UISprite>().spriteName = buttonTexture[0].name;
			}
		}
	}

	public void GoToMyState()
	{
		Singleton<GameCamera>.Instance.MyCamera.cullingMask |= 1;
		// With useWormhole the game enters WORMHOLE, and nextState is written to
		// WormholeState.stateToGoTo after the state change is requested.
		if (useWormhole)
		{
			Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
			WormholeState.stateToGoTo = nextState;
		}
		else
		{
			Singleton<GameController>.Instance.GoToState(nextState, true);
		}
	}

	public void FinishedLoading()
	{
		// Commits the shared selection, then loads its character unlock statuses into
		// CharacterManager before branching.
		Singleton<SaverLoader>.Instance.SelectSlot(selectedslot);

		Singleton<CharacterManager>.Instance.SetAllCharactersStatus(Singleton<SaverLoader>.Instance.SelectedSlot.AllCharacterStatus);

		// A slot missing its character or hovercraft, or marked empty, counts as a first-time
		// player: tutorial statistics are reset and the game goes to STAGE; otherwise it goes to
		// GAMEOVER.
		if ((Singleton<SaverLoader>.Instance.SelectedSlot.Character == null) || (Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft == null) || Singleton<SaverLoader>.Instance.SelectedSlot.IsEmpty)
		{
			LoadingState.FirstTimePlayer = true;
			Statistics.Set(Statistics.StatisticsEntry.TutorialOne, 0);
			Statistics.Set(Statistics.StatisticsEntry.TutorialTwo, 0);
			Statistics.Set(Statistics.StatisticsEntry.RampTaken, 0);

			Singleton<GameController>.Instance.GoToState(GameController.States.STAGE, true);
			Debug.Log("GoIntoStage");
		}
		else
		{
			Singleton<GameController>.Instance.GoToState(GameController.States.GAMEOVER, true);
			Debug.Log("GoIntoPlayerhome");

			Debug.Log("IsEmpty  " + Singleton<SaverLoader>.Instance.SelectedSlot.IsEmpty);
		}

		// Records the unlock count at load time, as ContinueButton does in the main menu.
		Singleton<CharacterManager>.Instance.lastCharacterUnlocked = Singleton<CharacterManager>.Instance.CharactersUnlocked();
	}

	public void OnClickDeleteButton()
	{
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
		DeleteButtonPopup.SetActive(true);
	}

	public void OnClickNo()
	{
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
		DeleteButtonPopup.SetActive(false);
	}

	public void DeleteSaveSlot()
	{
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);

		// Deleting an empty slot does nothing beyond playing the sound.
		if (Singleton<SaverLoader>.Instance.AllSlots[(int)slot].IsEmpty == false)
		{
			Singleton<SaverLoader>.Instance.AllSlots[(int)slot].Clear();

			// The deleted slot's board and character models are moved off and destroyed.
			GameObject selected = GameObject.Find("State_Loading(Clone)").GetComponent<LoadingState>().loadedmodels[(int)slot];
			if (selected != null)
			{
				selected.transform.localPosition = new Vector3(0, 0, 1000);
				Destroy(selected);
			}
			GameObject selectedCharacter = GameObject.Find("State_Loading(Clone)").GetComponent<LoadingState>().loadedCharacters[(int)slot];
			if (selectedCharacter != null)
			{
				selectedCharacter.transform.localPosition = new Vector3(0, 0, 1000);
				Destroy(selectedCharacter);
			}

			// The slot's UI and cached values return to the empty-slot look from StartMe, so
			// selecting it again shows zeros.
			highScoreLabel.transform.parent.GetComponent<UISprite>().enabled = false;
			highScoreLabel.text = string.Empty;
			newGame.gameObject.SetActive(true);
			StudsNumber.GetComponent<UILabel>().text = ScriptLocalization.Get("STUD COUNT") + " 0";
			HighScore.GetComponent<UILabel>().text = ScriptLocalization.Get("PORTAL COUNT") + " 0";

			studsLabel.text = "0";
			highScoreLabel.text = string.Empty;
			lastPlayTimeLabel.text = string.Empty;
			unlockProgressLabel.text = ScriptLocalization.Get("UNLOCK COUNT") + " 0%";
			unlockProgressLabel.color = Color.white;

			//hovercraft
			boosterProgressBar.value = 0;
			shieldProgressBar.value = 0;
			wingProgressBar.value = 0;

			studs = 0;
			highscore = 0;
			unlockProgress = 0;
			lastTimePlay = string.Empty;
			baseBoosterValue = 0;
			baseWingValue = 0;
			baseShieldValue = 0;

			showedCharacterMinifig.GetComponent<UISprite>().enabled = false;

			deleteButton.SetActive(false);
			DeleteButtonPopup.SetActive(false);

			// The slot's high scores are replaced with a new object after Clear.
			Singleton<SaverLoader>.Instance.AllSlots[(int)slot].HighScores = new HighScores();
		}
	}

}
