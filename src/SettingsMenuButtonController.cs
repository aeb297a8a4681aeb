using UnityEngine;

/// <summary>
/// Settings part of the main menu. RaceTrack updates it only while startScroll is set; its StartMe,
/// UpdateMe and RenderMe do nothing.
/// </summary>
public class SettingsMenuButtonController : MyMonoBehaviour
{
    public bool startScroll;

    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }
}
