/*
 * Returns to the main menu, stopping home background audio and playing the back sound. For
 * first-time players outside LOADING it opens a confirmation popup instead. Yes also clears the
 * selected save slot and destroys the racer and hovercraft singletons, and No only hides the
 * popup.
 */
using UnityEngine;

public class MainMenuButton : MyMonoBehaviour
{
		public GameObject mainMenuPopUp;
	
		public override void StartMe()
		{
	
		}
		public override void UpdateMe()
		{

		}
		public override void RenderMe(float sizefactor)
		{

		}
	
        public void OnClick()
		{
			// LOADING is tested first, so it leaves without the popup even for first-time players.
			if (GameController.Instance.CurrentState == GameController.States.LOADING) 
				{
					SoundManager.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
					SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
					GameController.Instance.GoToState(GameController.States.MAINMENU, true);
				}
				else if (LoadingState.FirstTimePlayer) 
			{
					mainMenuPopUp.SetActive(true);
			}
			else
			{
				SoundManager.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
				SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
				GameController.Instance.GoToState(GameController.States.MAINMENU, true);
			}
		}
		
		public void OnClickYes()
		{
			SoundManager.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
			SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
			
			// The slot and the singletons are cleared after the state switch is requested, so the
			// next run starts with no racer or hovercraft.
			GameController.Instance.GoToState(GameController.States.MAINMENU, true);
			
			// reset our stuff
			SaverLoader.Instance.SelectedSlot.Clear();
			
			if (Character.hasInstance)
			{
				Destroy(Character.Instance.gameObject);
				Destroy(Character.Instance);
			}
			if (Hovercraft.hasInstance)
			{
				Destroy(Hovercraft.Instance.gameObject);
				Destroy(Hovercraft.Instance);
			}
		}
		
		public void OnClickNo()
		{
			mainMenuPopUp.SetActive(false);
		}
}
