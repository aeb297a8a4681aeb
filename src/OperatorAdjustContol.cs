/*
 * Runs an operator view used for adjustment before play, which the O key switches on and off in
 * Test mode. Switching it on pauses GameTime, turns every camera off except the operator camera,
 * and sets the input controller's virtual field of view to 45. Switching it off restores the
 * cameras and the sensitivity from the balancing values. While the view is on, RenderMe reports
 * the tracked head distance in green or red and draws a marker over the head's screen position.
 */
using UnityEngine;

/// <summary>
/// Controls all the adjustment steps at the beginning of the game.
/// </summary>
public class OperatorAdjustContol : Singleton<OperatorAdjustContol>
{
    private const string goodDistance = "good";
    private const string badDistance = "User distance bad";

    public GUIStyle FontStyle;
    public Camera OperatorCamera;
    public GameObject RSImage;
    public GUIStyle HeadImage;
    private Rect HeadImageRect;
    public DrawImages drawImages;

    private InputController inputController;

    public bool IsOperating { get; private set; }
    private bool colorMode = true;

    public override void StartMe()
    {
        // This is cached here, and both RenderMe and EnableOperatorCam use it, so StartMe must run
        // before either of them.
        inputController = Singleton<InputController>.Instance;

        IsOperating = false;
        FontStyle.normal.textColor = Color.red;
    }

    /// <summary>
    /// The O key toggles operator mode only in Test mode, and each toggle pauses or
    /// unpauses game time to match.
    /// </summary>
    public override void UpdateMe()
    {
        if (Input.GetKeyDown(KeyCode.O) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            IsOperating = !IsOperating;
            // Pausing follows the operator flag directly, so leaving operator mode always
            // unpauses, even if the game was paused for some other reason.
            GameTime.Paused = IsOperating;
            EnableOperatorCam(IsOperating);
        }

        if (!IsOperating)
        {
            return;
        }
    }

    /// <summary>
    /// The check to know if the player has a good distance to the dev. Outputs the info in red or green, depending on the distance
    /// </summary>
    public override void RenderMe(float sizefactor)
    {
        if (!IsOperating)
        {
            return;
        }

        if (inputController.isHeadTrackingDirect)
        {
            float dis = inputController.HeadDistance;

            // The accepted range is 20 to 80 inclusive; for example, 80.0 is shown as good and
            // 80.01 as bad.
            if (dis <= 80 && dis >= 20)
            {
                FontStyle.normal.textColor = Color.green;
                GUIUtilities.Text(new Rect(Screen.width / 2, Screen.height - 250 * sizefactor, 1f, 1f), "User distance " + goodDistance + "!" + "\n" + string.Format("{0:0.00} cm", dis), FontStyle);
            }
            else
            {
                FontStyle.normal.textColor = Color.red;
                GUIUtilities.Text(new Rect(Screen.width / 2, Screen.height - 250 * sizefactor, 1f, 1f), badDistance, FontStyle);
            }

            Color tmpColor = GUI.color;
            GUI.color = (dis <= 80 && dis >= 20) ? Color.green : Color.red;

            // The marker is a square four eye-distances wide, centred on the head position, which
            // is mirrored on both axes by subtracting it from the screen size. For example, an eye
            // distance of 25 gives a 100-pixel square offset by 50.
            GUI.Label(new Rect(Screen.width - inputController.HeadPosition.x - (inputController.EyeDistanceOnScreen * 4) / 2, Screen.height - inputController.HeadPosition.y - (inputController.EyeDistanceOnScreen * 4) / 2, inputController.EyeDistanceOnScreen * 4, inputController.EyeDistanceOnScreen * 4), string.Empty, HeadImage);
            // Restoring GUI.color keeps the green or red tint from spreading to GUI drawn later.
            GUI.color = tmpColor;
        }
        else
        {
            GUIUtilities.Text(new Rect(Screen.width / 2, Screen.height - 250 * sizefactor, 1f, 1f), "no head detected", FontStyle);
        }
    }

    private void EnableOperatorCam(bool enable)
    {
        RSImage.SetActive(enable);

        // The loop turns off every active camera, which may include the operator camera, so the
        // explicit assignments below must come after it.
        foreach (Camera item in GameObject.FindObjectsOfType(typeof(Camera)))
        {
            item.enabled = !enable;
        }

        OperatorCamera.enabled = enable;
        Singleton<GameCamera>.Instance.MyCamera.enabled = !enable;

        if (enable)
        {
            inputController.VirtualFieldOfView = 45;
        }
        else
        {
            // Leaving operator mode puts back the gameplay value from the balancing data, so it
            // overrides the fixed 45 used while operating.
            inputController.VirtualFieldOfView = Singleton<BalancingController>.Instance.gamePlayValues.headMovementSensitivity;
        }
    }
}
