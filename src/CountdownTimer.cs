/*
 * Runs the countdown for a pitstop: StartTimer arms it and UpdateMe, driven from outside each
 * frame, runs it down. While running, the label shows the remaining whole seconds, and under ten
 * seconds it blinks. A sound plays each time the shown second changes. Once the time drops below
 * zero, it plays the final sound, shows "00", stops and raises the static TimerEnds event. The
 * pause menu and the hovercraft leaving for the exit stop it through PauseTimer, and RestartTimer
 * sets it running again.
 */
using UnityEngine;

public class CountdownTimer : MyMonoBehaviour
{
    public delegate void TimerEndsDelegate();
    public static event TimerEndsDelegate TimerEnds;

    public float timerDuration = 30f;
    private float timeRemaining;

    private bool isTimerOn;
    public UILabel timerLabel;

    public SoundsHolder soundsPrefab;
    private SoundsHolder sounds;
    private int sound;
    private float prevTimeRemaining;

    public override void StartMe() {

	}

    /// <summary>
    /// Each portal used this run after the first takes 5 seconds off, up to 20. With 3 portals that
    /// is 5 * 2 = 10, so a 30-second timer starts at 20. Zero or one portal costs nothing, and six
    /// or more still cost only 20.
    /// </summary>
    public void StartTimer()
    {
        // remove from current time remaining the penalty time .
        timeRemaining = timerDuration - Mathf.Clamp(5f * (Statistics.Get(Statistics.StatisticsEntry.PortalsUsedRun) - 1), 0f, 20f);
        sounds = Instantiate(soundsPrefab) as SoundsHolder;
        sound = 0;
        // With no penalty, the first frame still rounds up to 30, so the first tick sounds at 29.
        // With a penalty, the very first frame differs and ticks at once.
        prevTimeRemaining = timerDuration;
        isTimerOn = true;
    }

    public override void UpdateMe()
    {
		// Testing functions
        if (Input.GetKeyDown(KeyCode.T) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            // Test builds only: T toggles the timer and E forces it to zero.
            isTimerOn = !isTimerOn;
        }
        if (Input.GetKeyDown(KeyCode.E) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            timeRemaining = 0;
        }


        if (isTimerOn)
        {
            // Once the time goes negative here, the next frame takes the else branch to finish.
            if (timeRemaining >= 0)
            {
                timeRemaining -= Time.deltaTime;

                if (blinkOn())
                {
                    timerLabel.alpha = 1;
                    timerLabel.text = (Mathf.Ceil(timeRemaining)).ToString("00");
                }
                else
                {
                    // The first hidden blink phase switches the tick to sound 1 for the rest of
                    // the run. Only StartTimer sets it back to 0.
                    sound = 1;
                    timerLabel.alpha = 0;
                }
                // This compares against the rounded-up second, so the tick plays once per whole
                // second, not once per frame.
                if (prevTimeRemaining != Mathf.Ceil(timeRemaining))
                {
                   
                    prevTimeRemaining = Mathf.Ceil(timeRemaining);
                    Singleton<SoundManager>.Instance.PlayAudio(sounds, sound);
                }
            }
            else
            {
                Singleton<SoundManager>.Instance.PlayAudio(sounds, 2);
                timerLabel.alpha = 1;
                timerLabel.text = "00";
                isTimerOn = false;

                // The null check covers the case of no subscribers.
                if (TimerEnds != null) {
                    TimerEnds();
                }
            }

        }
    }

    public override void RenderMe(float sizefactor) {
		
	}

    public void PauseTimer()
    {
        isTimerOn = false;
    }

    public void RestartTimer()
    {
        isTimerOn = true;
    }

    void OnEnable() {
        // The subscription only lasts while this component is enabled, so a disabled timer ignores
        // the hovercraft.
        WarehouseHovercraft.OnMovingToExit += OnHovercraftMovingToExit;
    }

    void OnDisable() {
        WarehouseHovercraft.OnMovingToExit -= OnHovercraftMovingToExit;
    }

    void OnHovercraftMovingToExit() {
        PauseTimer();
    }

    /// <summary>
    /// Above 10 seconds the label always shows. Below that it alternates every half second.
    /// </summary>
    private bool blinkOn()
    {
        
        if (timeRemaining > 10f)
        {
            return true;
        }
        else
        {
            float blinkRate = 2.0f;
            // At 9.7 s, floor(19.4) = 19 is odd, so the label is hidden. At 9.4 s, 18 is even, so
            // it is shown.
            return (Mathf.FloorToInt(blinkRate * timeRemaining) % 2) == 0;
        }
    }
}
