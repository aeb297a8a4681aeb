/*
 * Runs a paged slideshow in which iTween moves the current slide out sideways while the next moves
 * to the origin. index tracks the current slide, and transitioning blocks overlapping moves. Start
 * checks every save slot. If any save slot holds data, Start marks the controller complete and
 * allows Space to skip. A skip fades to black and goes to the main menu, and so does advancing
 * past the last slide. On the last slide the next button blinks between white and gray. The skip
 * button fades out and is destroyed on the first advance.
 */
using System.Collections;
using UnityEngine;

public class NGUISlideshow : MonoBehaviour
{
    public Transform[] slides;

    public float transitionDuration;
    public float offset;

    public ControlledMovieTexture controller;

    public UISprite next;
    public GameObject back;
    public GameObject skip;

    public UISprite black;

    int index = 0;

    bool transitioning = false;
    bool ableToSkip = false;
    bool blink = false;

    private void Start()
    {
        // Finds the SaverLoader by its clone name, so it must already be instantiated from its
        // prefab when this Start runs.
        SaverLoader sl = GameObject.Find("SaverLoader(Clone)").GetComponent<SaverLoader>();

        bool empty = true;


        // empty stays true only when every slot is empty.
        for (int i = 0; i < sl.AllSlots.Length; i++)
        {
            if (!sl.AllSlots[i].IsEmpty)
                empty = false;
        }

        // With at least one saved game the slides count as seen, so the controller is marked
        // complete and skipping is allowed.
        controller.complete = !empty;

        ableToSkip = !empty;


        ButtonVisibility();
        if (ableToSkip)
        {
            skip.SetActive(true);
            // Fades the skip button to alpha 1 over one second.
            TweenAlpha.Begin(skip, 1, 1);
        }

    }

    private void DelayDestroy()
    {
        if (skip)
        {
            TweenAlpha.Begin(skip, 1, 0);
            // Fades the button out over one second, then destroys it after three seconds.
            Destroy(skip, 3);
        }
    }

    private void Update()
    {
        // ableToSkip is cleared first so that a second press cannot start another fade.
        if (Input.GetKeyDown(KeyCode.Space) && ableToSkip)
        {
            ableToSkip = false;
            StartCoroutine(Fade());
        }
    }

    public void Next()
    {
        // The page sound plays even when a transition in progress makes the click do nothing.
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.PAGE);
        if (!transitioning)
            StartCoroutine(NextSlide());
    }

    public void Previous()
    {
        Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.PAGE);
        // At index 0 there is no earlier slide, so the click only plays the sound.
        if (!transitioning && index > 0)
            StartCoroutine(PreviousSlide());
    }

    void ButtonVisibility()
    {
        if (index > 0)
        {
            back.SetActive(true);
        }
        else if (index <= 0)
        {
            back.SetActive(false);
        }
    }

    /// <summary>
    /// Each run flips blink and fades the next button over about one second, first white to gray
    /// and then gray to white, before restarting itself. Once index is no longer the last slide,
    /// the button is reset to white and the chain ends.
    /// </summary>
    IEnumerator Blink()
    {
        float t = 0;

        blink = !blink;

        if (index != slides.Length - 1)
        {
            next.color = Color.white;
            blink = false;
            yield break;
        }

        Color start;
        Color end;

        if (blink)
        {
            start = Color.white;
            end = Color.gray;
        }
        else
        {
            end = Color.white;
            start = Color.gray;
        }



        // t / 1 makes one pass last one second.
        while (t < 1)
        {
            t = t + Time.deltaTime;
            next.color = Color.Lerp(start, end, t / 1);


            yield return 0;
        }
        StartCoroutine(Blink());
    }

    IEnumerator NextSlide()
    {
        transitioning = true;

        Vector3 center = Vector3.zero;
        // The outgoing slide is sent to x = offset while the incoming one moves to the origin.
        Vector3 left = Vector3.right * offset;

        // On the last slide nothing moves out; the slide stays while the fade runs.
        if (index < slides.Length - 1)
            iTween.MoveTo(slides[index].gameObject, iTween.Hash("position", left, "time", transitionDuration, "easetype", iTween.EaseType.easeInOutCubic));

        // The first advance retires the skip button.
        if (index == 0)
            DelayDestroy();

        index++;

        // Stepping past the last slide triggers the fade; with four slides, index going from 3 to
        // 4 starts it.
        if (index == slides.Length)
        {
            StartCoroutine(Fade());
        }

        if (index < slides.Length)
            iTween.MoveTo(slides[index].gameObject, iTween.Hash("position", center, "time", transitionDuration, "easetype", iTween.EaseType.easeInOutCubic));

        yield return new WaitForSeconds(transitionDuration);

        // Started by name; the blink chain runs only while the last slide is shown.
        if (index == slides.Length - 1)
            StartCoroutine("Blink");

        ButtonVisibility();

        transitioning = false;
    }

    IEnumerator PreviousSlide()
    {
        transitioning = true;

        Vector3 center = Vector3.zero;
        // Going back sends the outgoing slide the opposite way, to x = -offset.
        Vector3 left = Vector3.right * -offset;

        // After stepping past the end, index equals slides.Length, so there is no slide to move
        // out.
        if (index <= slides.Length - 1)
            iTween.MoveTo(slides[index].gameObject, iTween.Hash("position", left, "time", transitionDuration, "easetype", iTween.EaseType.easeInOutCubic));

        index--;

        // Coming back from past the end to the last slide marks the controller complete.
        if (index == slides.Length - 1)
        {
            controller.complete = true;
        }

        if (index < slides.Length && index >= 0)
            iTween.MoveTo(slides[index].gameObject, iTween.Hash("position", center, "time", transitionDuration, "easetype", iTween.EaseType.easeInOutCubic)); 

        yield return new WaitForSeconds(transitionDuration);

        ButtonVisibility();

        transitioning = false;
    }

    IEnumerator Fade()
    {
        float t = 0;

        // The black overlay fades in over 0.7 s, e.g. alpha 0.5 at t = 0.35, and the main menu is
        // entered after it finishes.
        while (t < 0.7f)
        {
            t = t + Time.deltaTime;
            black.alpha = Mathf.Lerp(0, 1, t / 0.7f);

            yield return 0;
        }

        Singleton<GameController>.Instance.GoToState(GameController.States.MAINMENU, true);
    }

}
