/*
 * Opens and closes the help panels and reports each menu change to analytics. Each OnClick method
 * shows one sub-panel and each _Done method hides it again, and both send the resulting menu path
 * through SendGUAMessage with MAINMENU as the base. Camera help also switches tracking settings on
 * InputController, but only while the game is in MAINMENU, so opening help from a paused race
 * leaves tracking as it is. CloseOnClick hides all three sub-panels and the help root together.
 */
using UnityEngine;

public class HelpMenuButtonsController : MyMonoBehaviour
{
	private const string onlineHelpUrl = "http://help.example/portal-racers";
	private bool morehelpFlag = true;
	public GameObject helpMenu;
	public GameObject cameraHelpMenu;
	public GameObject gameHelpMenu;
	public GameObject steeringHelpMenu;

	public override void StartMe()
	{
	}

	public override void UpdateMe()
	{
	}

	public override void RenderMe(float sizeFactor)
	{
	}

	public void OnlineHelp()
	{
		Application.OpenURL(onlineHelpUrl);
	}

	public void CloseOnClick()
	{
		cameraHelpMenu.SetActive(false);
		gameHelpMenu.SetActive(false);
		steeringHelpMenu.SetActive(false);

		helpMenu.SetActive(false);

		// Only when paused does closing report a return to MAINMENU with an empty sub-menu.
		if (GameTime.Paused)
		{
			SendGUAMessage(GameController.States.MAINMENU, string.Empty);
		}
	}

	public void CameraHelpOnClick()
	{
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.MAINMENU)
		{
			// Turns Blop and Head tracking on while camera help is shown; CameraHelp_Done writes
			// all-false settings back, so the two must stay paired.
			TrackingSettings settings = new TrackingSettings();
			settings.Blop = true;
			settings.Head = true;
			settings.Mimics = false;

			Singleton<InputController>.Instance.TrackingSettings = settings;
		}

		cameraHelpMenu.SetActive(true);

		SendGUAMessage(GameController.States.MAINMENU, "Help / CameraHelp");
	}

	public void CameraHelp_Done()
	{
		cameraHelpMenu.SetActive(false);

		// Same state check as on opening, so tracking is only reset where it was set.
		if (Singleton<GameController>.Instance.CurrentState == GameController.States.MAINMENU)
		{
			TrackingSettings settings = new TrackingSettings();
			settings.Blop = false;
			settings.Head = false;
			settings.Mimics = false;

			Singleton<InputController>.Instance.TrackingSettings = settings;
		}

		SendGUAMessage(GameController.States.MAINMENU, "Help");
	}

	public void GameHelpOnClick()
	{
		gameHelpMenu.SetActive(true);

		SendGUAMessage(GameController.States.MAINMENU, "Help / GameHelp");
	}

	public void GameHelp_Done()
	{
		gameHelpMenu.SetActive(false);
		SendGUAMessage(GameController.States.MAINMENU, "Help");
	}

	public void SteeringHelpOnClick()
	{
		steeringHelpMenu.SetActive(true);
		SendGUAMessage(GameController.States.MAINMENU, "Help / SteeringHelp");
	}

	public void SteeringHelp_Done()
	{
		steeringHelpMenu.SetActive(false);
		SendGUAMessage(GameController.States.MAINMENU, "Help");
	}

	/// <summary>
	/// Every menu event also carries GameTime.Paused as it is at send time.
	/// </summary>
	private void SendGUAMessage(GameController.States baseMenu, string subMenu)
	{
		Singleton<Analytics>.Instance.Messages.EnterMenuState(baseMenu, subMenu, GameTime.Paused);
	}
}
