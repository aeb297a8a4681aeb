using UnityEngine;

/// <summary>
/// Owns the analytics message holder. The prefab configures gua (tracking id and app name); StartMe
/// builds Messages and reports the app start, and quitting reports the app stop.
/// </summary>
public class Analytics : Singleton<Analytics>
{
    public GoogleUniversalAnalytics gua;
    public bool showDebugLogs;
    public bool sendMessages;

    public AnalyticsMsgHolder Messages { get; private set; }

    public override void StartMe()
    {
        Messages = new AnalyticsMsgHolder(gua, showDebugLogs, sendMessages);
        Messages.AppStarted();
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    void OnApplicationQuit()
    {
        if (Messages != null)
            Messages.AppStopped();
    }
}
