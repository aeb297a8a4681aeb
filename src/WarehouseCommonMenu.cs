/*
 * Handles the warehouse main-menu button. The back button is shown only to first-time players,
 * whose menu click opens a confirmation popup; confirming clears the selected save slot before
 * leaving. Other players leave at once, with the home background music stopped and the back sound
 * played.
 */
using UnityEngine;

public class WarehouseCommonMenu : MyMonoBehaviour {

	public GameObject mainMenuPopUp;
	public WarehouseHovercraft warehouseHovercraft;

	public GameObject backButton;

	public override void StartMe () {

		if (LoadingState.FirstTimePlayer){
			backButton.SetActive(true);
		}
		else{
			backButton.SetActive(false);
		}
	}

	public override void UpdateMe () {

	}

	public override void RenderMe (float sizefactor) {
	}

	public void OnMainMenuClick() {

		if (LoadingState.FirstTimePlayer){
			mainMenuPopUp.SetActive(true);
		}
		else{
			SoundManager.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
			SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
			warehouseHovercraft.GoToMainMenu();
		}
	}

	public void OnMainMenuClickYes() {

		SaverLoader.Instance.SelectedSlot.Clear();
		SoundManager.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
		SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
		warehouseHovercraft.GoToMainMenu();
	}

	public void OnMainMenuClickNo() {
		// Declining closes the popup and stays in the warehouse.
		mainMenuPopUp.SetActive(false);
	}
}
