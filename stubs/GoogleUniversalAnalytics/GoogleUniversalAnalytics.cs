// Stand-in for GoogleUniversalAnalytics (an analytics service): holds the configured tracking ID and
// app name, and prints each event hit instead of sending it. A plain serializable class, so a prefab
// can hold a configured one in a field.
using System;
using UnityEngine;

[Serializable]
public class GoogleUniversalAnalytics
{
    public string trackingID;
    public string appName;

    // A value below 0 means "no value" and is left out.
    public void sendEventHit(string category, string action, string label, int value)
    {
        string hit = "GA event: " + category + " | " + action + " | " + label;
        if (value >= 0)
        {
            hit += " | " + value;
        }
        Debug.Log(hit);
    }
}
