/*
 * Holds a current version, a minimum version and a kill-switch flag. They are read either from a
 * slash-separated string or from a JSON document. ToString writes them back in the same slash
 * form, so "1.2/1.0/False" round-trips through the string constructor.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ApplicationConfiguration
{

    public ApplicationConfiguration()
    {
        KillSwitch = false;
        MinimumVersion = 0.0f;
        CurrentVersion = 0.0f;
    }

    public ApplicationConfiguration(string configurationString)
    {
        if (configurationString != null)
        {
            // Expects at least three tokens; fewer throw IndexOutOfRangeException, and any extra
            // tokens are ignored.
            var tokens = configurationString.Split('/');
            CurrentVersion = float.Parse(tokens[0], CultureInfo.InvariantCulture);
            MinimumVersion = float.Parse(tokens[1], CultureInfo.InvariantCulture);
            KillSwitch = Boolean.Parse(tokens[2]);
        }
        else
        {
            KillSwitch = false;
            MinimumVersion = 0.0f;
            CurrentVersion = 0.0f;
        }
    }

    public float MinimumVersion
    {
        get;
        set;
    }

    public float CurrentVersion
    {
        get;
        set;
    }

    public bool KillSwitch
    {
        get;
        set;
    }

    public override string ToString()
    {
        return CurrentVersion.ToString(CultureInfo.InvariantCulture) + "/" + MinimumVersion.ToString(CultureInfo.InvariantCulture) + "/" + KillSwitch;
    }

    public void SetValuesFromJsonString(string valueString)
    {
        // Any failure is logged and swallowed, so fields assigned before the failing step keep
        // their new values.
        try
        {
            var valueData = SimpleJSON.JSONNode.Parse(valueString);
            Debug.Log("Data: " + valueData.ToString());
            this.MinimumVersion = float.Parse(valueData["configuration"]["minimumversion"], CultureInfo.InvariantCulture);
            this.CurrentVersion = float.Parse(valueData["configuration"]["customvalues"]["currentversion"], CultureInfo.InvariantCulture);

            // Only ever sets true; any other value leaves KillSwitch as it was.
            if ((int.Parse(valueData["configuration"]["killswitch"])) == 1) {
                KillSwitch = true;
            }
        }
        catch (Exception e) {
            Debug.Log(e.Message);
        }

        Debug.Log(this);
    }
}
