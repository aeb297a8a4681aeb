/*
 * Holds three GUIStyle fields for the startup state; its StartMe, UpdateMe and RenderMe do
 * nothing.
 */
using UnityEngine;

public class StartupStateObjects : MyMonoBehaviour
{
    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    public GUIStyle LegoSplashScreen;
    public GUIStyle IntelSplashScreen;
    public GUIStyle FadeScreen;
}
