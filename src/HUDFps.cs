/*
 * Shows a frames-per-second readout at the top left of the screen, which the F key turns on and
 * off in Test mode. While it is on, Update adds up per-frame rates over each interval. When an
 * interval ends, it turns them into a current value and updates the running average, maximum and
 * minimum. OnGUI then draws the text built in Update.
 */
using UnityEngine;

/// <summary>
/// Is used to show the number of frames per second
/// </summary>
public class HUDFps : MonoBehaviour
{
    public GUIStyle style;
    /// <summary>
    ///	Update interval which you want to display
    /// </summary>
    public float updateInterval = 0.5F;
    private float accum;
    private int frames;
    private int totalFrames;
    private int averageFrames;
    private int maxFPS;
    private int minFPS;
    private int numberOfUpdates;
    private float timeleft;
    private string format = string.Empty;
    private bool fpsActive = false;

    private void Start()
    {
        timeleft = updateInterval;
        style.normal.textColor = Color.red;
    }

    private void Update()
    {
        if (fpsActive)
        {
            timeleft -= Time.deltaTime;
            // Each frame adds that frame's instantaneous rate. With timeScale 1 and a 0.0167 s
            // frame, that adds about 60.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            if (timeleft <= 0.0)
            {
                // This is the mean of the per-frame rates over the interval: 30 frames that each
                // add about 60 give 1800 / 30 = 60.
                float fps = accum / frames;
                format = string.Format("{0:F2} Current | ", fps);
                timeleft = updateInterval;
                accum = 0.0F;
                totalFrames = totalFrames + (frames * 2);
                numberOfUpdates++;
                averageFrames = totalFrames / numberOfUpdates;
                if (maxFPS < fps)
                {
                    // Casting to int truncates, so a reading of 59.9 is kept as 59.
                    maxFPS = (int)fps;
                }

                // A minimum of 0 means nothing has been recorded yet, so the first interval's
                // reading always sets it.
                if (minFPS > fps || minFPS == 0)
                {
                    minFPS = (int)fps;
                }

                format = format + " " + (averageFrames.ToString()) + " Avg | " + (maxFPS.ToString()) + " Max | " + (minFPS.ToString()) + " Min | ";
                frames = 0;
            }
        }

        // The F key toggles the counter only in Test mode. Switching it off resets max, min and
        // the average.
        if (Input.GetKeyDown(KeyCode.F) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            if (fpsActive)
            {
                fpsActive = false;
                maxFPS = 0;
                minFPS = 0;
                numberOfUpdates = 0;
                totalFrames = 0;
            }
            else
            {
                fpsActive = true;
            }
        }
    }

    private void OnGUI()
    {
        if (fpsActive)
        {
            // format holds the text from the last finished interval; it stays empty until the
            // first interval ends.
            GUI.Label(new Rect(70, 0, 200, 200), format, style);
        }
    }
}
