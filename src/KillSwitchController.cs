/*
 * Drives the kill-switch screen from the static killSwitchIndex. 0 means no message, and 1 to 4
 * select one of four message objects. The OK button continues to the intro video for index 1 and
 * quits for 2 to 4. Other buttons open a browser page, and the update link also quits.
 */
using UnityEngine;

public class KillSwitchController : MyMonoBehaviour
{

    private const string updateUrl = "http://service.example/portal-racers";
    /// <summary>
    /// Static, so whatever sets it before this screen shows decides the message; 0 means none.
    /// </summary>
    public static int killSwitchIndex = 0;
	public GameObject[] killSwitchText = new GameObject[4];

    /// <summary>
    /// StartMe sets this to true and CheckUpdate clears it.
    /// </summary>
    public static bool checkUpdate = true;

    public override void StartMe()
    {
        checkUpdate = true;
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    public void OKButtonOnClick()
    {
        // Index 0, or any value outside 1 to 4, makes OK do nothing.
        switch (killSwitchIndex)
        {
            case 1:
                Singleton<GameController>.Instance.GoToState(GameController.States.INTROVIDEO, true);
                break;
            case 2:
                Application.Quit();
                break;
            case 3:
                Application.Quit();
                break;
            case 4:
                Application.Quit();
                break;
        }
    }

	public void updateLink(){

		Application.OpenURL (updateUrl);

		Application.Quit();
	}

	public void getCamera(){
		Application.OpenURL ("http://www.intel.com/realsense/devices");
	}

	public void CheckUpdate()
	{
		if (killSwitchIndex != 0) {
			// The loop is fixed at four, so killSwitchText needs four entries; index 3, for
			// example, shows killSwitchText[2].
			for (int i = 0; i < 4; i++) 
			{
				killSwitchText[i].SetActive(false);
			}

			killSwitchText [killSwitchIndex-1].SetActive (true);
		}

		// Cleared even when no message was shown.
		checkUpdate = false;

	}
}
