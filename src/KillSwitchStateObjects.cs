/*
 * Holds the kill-switch screen's objects and passes StartMe, UpdateMe and RenderMe straight on to
 * its KillSwitchController.
 */
using UnityEngine;

public class KillSwitchStateObjects : MyMonoBehaviour
{

    public GUIStyle textStyle;
    public KillSwitchController killSwitchController;
    public GameObject Background;
    public GameObject UIRoot;

    public override void StartMe()
    {
        killSwitchController.StartMe();
    }

    public override void UpdateMe()
    {
        killSwitchController.UpdateMe();
    }

    public override void RenderMe(float sizefactor)
    {
        killSwitchController.RenderMe(sizefactor);
    }

    /// <summary>
    /// Shows or hides the background and the UI root together.
    /// </summary>
    public void AllVisible(bool visible)
    {
        Background.SetActive(visible);
        UIRoot.SetActive(visible);
    }
}
