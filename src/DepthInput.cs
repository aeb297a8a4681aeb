using RSUnityToolkit;

using UnityEngine;

public class DepthInput : MyMonoBehaviour
{
    /// <summary>
    /// Reads a static area value, shared by every instance.
    /// </summary>
    public BlopInput.BlopAreas CurrentBlop
    {
        get
        {
            return DepthStreamInput.myArea;
        }
    }

    public override void StartMe()
    {
        // Without a depth camera the mouse stands in for the trackers.
        if (!RealSenseCamera.Attached)
        {
            InputController.Instance.SwitchToMouse();
        }
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }
}
