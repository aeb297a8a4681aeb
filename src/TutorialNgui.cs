/*
 * Shows a full-screen tutorial overlay. StartMe launches FadeIn, which after delay sets
 * GameTime.TimeFactor to 0 and raises the static alphaStatus to targetAlpha. ShowTutorial then
 * cycles myTextures as a looping animation. The overlay fades out once checkCondition passes
 * during the animation or, unless duration is 0, once duration seconds pass. FadeOut sets
 * TimeFactor back to 1 and destroys the game object, while RenderMe draws a full-screen backdrop,
 * a centered background and the current frame, all tinted by alphaStatus.
 */
using UnityEngine;
using System.Collections;

public class TutorialNgui : MyMonoBehaviour
{
    public Texture2D[] myTextures;

    /// <summary>
    /// Holds the current animation frame; PlayAnim swaps its background texture.
    /// </summary>
    GUIStyle activetexture = new GUIStyle();

    public GUIStyle background;
    public GUIContent button;
    public GUIStyle blackBackground;
    public float framesPerSecond = 10;
    /// <summary>
    /// Static, so every instance reads and writes the same fade level.
    /// </summary>
    public static float alphaStatus = 0;
    public float targetAlpha = 0.7f;
    /// <summary>
    /// Alpha change per second; with the default 0.7 target a fade-in takes about 0.23 s.
    /// </summary>
    private float alphaIncrementSize = 3;
    public float duration = 5;
    public float foregroundWidth = 600;
    public float foregroundHeight = 600;
    public float backgroundWidth = 4000;
    public float backgroundHeight = 2250;
    public float delay = 1f;
    public int myCondionKey = 0;
  
    /// <summary>
    /// Only gates condition key 2.
    /// </summary>
    private float minDuration = 3.0f;

    public bool running = false;
    private bool canFadeOut = false;

    /// <summary>
    /// Restarts itself after the last frame, so the animation loops until FadeOut destroys the
    /// object or Stop halts it.
    /// </summary>
    IEnumerator PlayAnim()
    {
        float waitTime = 1.0f / framesPerSecond;

        // Both hand counters are zeroed at the start of every pass, so key 2 needs both hands done
        // within one pass of the frames.
        Statistics.Set(Statistics.StatisticsEntry.HandTrackingLeftDone, 0);
        Statistics.Set(Statistics.StatisticsEntry.HandTrackingRightDone, 0);

        for (int i = 0; i < myTextures.Length; i++)
        {
            activetexture.normal.background = myTextures[i];

            // Checked once per frame shown, so a met condition is noticed within 1/framesPerSecond
            // seconds.
            if (checkCondition())
            {
                StartCoroutine(FadeOut());
            }

            yield return new WaitForSeconds(waitTime);
        }

        StartCoroutine(PlayAnim());
    }

    public IEnumerator ShowTutorial()
    {
        StartCoroutine(MinDurationTimer());
        StartCoroutine(PlayAnim());

        // With duration 0, only checkCondition can start the fade-out.
        if (duration == 0)
        {
            yield break;
        }

        yield return new WaitForSeconds(duration);

        StartCoroutine(FadeOut());
    }

    IEnumerator MinDurationTimer()
    {
        yield return new WaitForSeconds(minDuration);

        canFadeOut = true;
    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(delay);

        GameTime.TimeFactor = 0;

        do
        {
            // Each step scales with Time.deltaTime rather than the 0.01 s wait, so the fade speed
            // follows alphaIncrementSize per second.
            alphaStatus += alphaIncrementSize * Time.deltaTime;
            yield return new WaitForSeconds(0.01f);
        } while (alphaStatus < targetAlpha);

        // Snaps to the target because the last step usually overshoots.
        alphaStatus = targetAlpha;

        StartCoroutine(ShowTutorial());
    }

    IEnumerator FadeOut()
    {
        do
        {
            alphaStatus -= alphaIncrementSize * Time.deltaTime;
            yield return new WaitForSeconds(0.01f);
        } while (alphaStatus > 0);
        GameTime.TimeFactor = 1;

        alphaStatus = 0;

        Destroy(gameObject);
    }

    public override void UpdateMe ()
    {
    }

    public override void StartMe ()
    {       
        alphaStatus = 0;
        // Zeroing delay here means the Inspector value has no effect when started through StartMe.
        delay = 0;

        StartCoroutine(FadeIn());

        running = true;
    }

    /// <summary>
    /// Halts every coroutine, so no fade completes: TimeFactor keeps its last set value and the
    /// object is not destroyed.
    /// </summary>
    public void Stop()
    {
        running = false;
        StopAllCoroutines();
    }

    public override void RenderMe (float sizeFactor)
    {
        Color oldColour = GUI.color;

        Color tempcolor = oldColour;
        // Drawn 0.2 below alphaStatus, so at the 0.7 target the overlay shows at 0.5.
        tempcolor.a = alphaStatus - 0.2f;
        GUI.color = tempcolor;

        // draw the background:
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, blackBackground);

        // draw the background:
        GUI.Label(new Rect(Screen.width / 2f - (backgroundWidth * sizeFactor) / 2, Screen.height / 2f - (backgroundHeight * sizeFactor) / 2, backgroundWidth * sizeFactor, backgroundHeight * sizeFactor), string.Empty, background);

        // draw the spinning pinwheel
        GUI.Label(new Rect(Screen.width / 2f - (foregroundWidth * sizeFactor) / 2, Screen.height / 2f - (foregroundHeight * sizeFactor) / 2, foregroundWidth * sizeFactor, foregroundHeight * sizeFactor), string.Empty, activetexture);

        // Restores the previous GUI colour so later GUI drawing is not tinted.
        GUI.color = oldColour;
    }

    public bool checkCondition()
    {
        // Key 1 needs both head directions, key 2 both hands plus the minimum duration, and key 3
        // active head tracking; any other key, including the default 0, never passes.
        switch (myCondionKey)
        {
            case 1:
                if (Statistics.Get(Statistics.StatisticsEntry.HeadTrackingRightDone) > 0 && Statistics.Get(Statistics.StatisticsEntry.HeadTrackingLeftDone) > 0)
                    return true;
                break;

            case 2:
                if (Statistics.Get(Statistics.StatisticsEntry.HandTrackingRightDone) > 0 && Statistics.Get(Statistics.StatisticsEntry.HandTrackingLeftDone) > 0 && canFadeOut)
                    return true;
                break;

            case 3:
                if (Singleton<InputController>.Instance.isHeadTracking)
                    return true;
                break;
        }

        return false;
    }
}
