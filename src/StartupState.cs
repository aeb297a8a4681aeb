/*
 * Shows two full-screen splash images in turn, each revealed and hidden by a fading overlay, then
 * hands control to the kill-switch state. UpdateMe starts the ShowSplashScreens coroutine on the
 * first running frame. The coroutine picks which image is shown and sets fade targets, UpdateMe
 * eases currentalpha toward them, and RenderMe draws the image and then the overlay at that alpha.
 * Once the coroutine sets splashScreensDone, the next update calls GoToState.
 */
using System.Collections;
using UnityEngine;
using I2.Loc;

public class StartupState : GameState
{
  private const float splashScreenDisplayTime = 3f;
  private const float buttonWidth = 600f;
  private const float buttonHeight = 120f;
  private const float textBorderOffset = 25f;

  public StartupStateObjects startupStateObjectsPrefab;
  public StartupStateObjects startupStateObjects;
  public string TermsOfUseUrl;

  /// <summary>
  /// Opacity of the overlay drawn over the splash image: 1 covers it completely, 0 reveals it.
  /// </summary>
  private float currentalpha;
  private float alphaToGoTo;
  private float alphaVelocity;
  private float fadeSmoothTime;

  private bool startedSplashScreens;
  private bool splashScreensDone;
  private SplashScreen shownSplashscreen;

  protected override IEnumerator InitializeMeImplementation()
  {
    yield return new WaitForSeconds(0);
    startupStateObjects = Instantiate(startupStateObjectsPrefab) as StartupStateObjects;
  }

  public override void StartMeImplementation()
  {
    startedSplashScreens = false;
    splashScreensDone = false;
    shownSplashscreen = SplashScreen.None;
    currentalpha = 0;
    alphaToGoTo = 0;
  }

  public override void RunImplementation()
  {
    startupStateObjects.StartMe();
  }

  public override void AtomicUpdateMe() { }
  public override void UpdateMe()
  {
    if (state == GameStateStates.STARTING)
    {
      // No start work is needed, so STARTED is reported on the first update; STOPPING is handled
      // the same way below.
      state = GameStateStates.STARTED;
    }

    if (state == GameStateStates.RUNNING)
    {
      if (splashScreensDone)
      {
        // Returns at once so no further fading runs after the transition has been requested.
        gameController.GoToState(GameController.States.KILLSWITCHSTATE, true);
        return;
      }

      if (!startedSplashScreens)
      {
        startedSplashScreens = true;
        StartCoroutine(ShowSplashScreens());
      }

      if (currentalpha > 0 || currentalpha < 1f)
      {
        currentalpha = Mathf.SmoothDamp(currentalpha, alphaToGoTo, ref alphaVelocity, fadeSmoothTime);
        
      }

      // SmoothDamp never lands exactly on 0 or 1, so values within 0.0001 of either end are
      // snapped.
      if (currentalpha <= 0.0001f)
      {
        currentalpha = 0;
      }

      if(currentalpha >= 0.9999f)
      {
        currentalpha = 1f;
      }
    }

    if (state == GameStateStates.STOPPING)
    {
      state = GameStateStates.STOPPED;
    }
  }

  public override void RenderMe(float sizeFactor)
  {
    if (state == GameStateStates.RUNNING)
    {
      if (!startedSplashScreens)
      {
        return;
      }

      switch (shownSplashscreen)
      {
        case SplashScreen.None:
        break;
        case SplashScreen.Lego:
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), startupStateObjects.LegoSplashScreen.normal.background, ScaleMode.StretchToFill);
        DrawTermsOfUseLink(sizeFactor);
        break;
        case SplashScreen.Intel:
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), startupStateObjects.IntelSplashScreen.normal.background, ScaleMode.StretchToFill);
        break;
      }

      Color oldColor = GUI.color;
      Color newColor = Color.white;

      newColor.a = currentalpha;
      GUI.color = newColor;

      // Drawn after the splash image so the overlay, tinted to currentalpha, sits on top of it;
      // the previous GUI color is restored afterwards.
      GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, startupStateObjects.FadeScreen);

      GUI.color = oldColor;

    }
  }

  public override void StopMeImplementation() { }
  protected override IEnumerator DestroyMeImplementation()
  {
    yield return new WaitForSeconds(0);
    Destroy(startupStateObjects.gameObject);
  }

  private enum SplashScreen
  {
    None,
    Lego,
    Intel
  };

  private void DrawTermsOfUseLink(float sizeFactor)
  {
    GUIUtilities.Text(new Rect(Screen.width - textBorderOffset * sizeFactor, Screen.height, 1, 1), ScriptLocalization.Get("TERMS OF USE"), FontStyle);

    // An invisible button (empty text, label skin) covering a 600 by 120 area scaled by sizeFactor
    // at the bottom-right corner. Clicking it opens TermsOfUseUrl. It appears only with the first
    // splash image.
    if (GUI.Button(new Rect(Screen.width - (buttonWidth * sizeFactor), Screen.height - (buttonHeight * sizeFactor), buttonWidth * sizeFactor, buttonHeight * sizeFactor), string.Empty, GUI.skin.label))
    {
      Application.OpenURL(TermsOfUseUrl);
    }
  }

  private IEnumerator ShowSplashScreens()
  {
    // The first image is revealed with a 0.2 smooth time and held 3 seconds, then covered with 0.3
    // and kept covered 1 second. The second is then revealed with 0.6, held 3 seconds and covered,
    // and after one more second the sequence ends, about 8 seconds in all.
    InstantFadeIn(.2f);
    shownSplashscreen = SplashScreen.Lego;
    yield return new WaitForSeconds(splashScreenDisplayTime);
    InstantFadeOut(.3f);
    yield return new WaitForSeconds(1f);
    InstantFadeIn(.6f);
    shownSplashscreen = SplashScreen.Intel;
    yield return new WaitForSeconds(splashScreenDisplayTime);
    InstantFadeOut(.3f);
    yield return new WaitForSeconds(1f);
    splashScreensDone = true;
  }

  private void InstantFadeOut(float smoothTime)
  {
    // Jumps the overlay to clear and eases it toward opaque, covering the current image.
    alphaToGoTo = 1f;
    currentalpha = 0;
    fadeSmoothTime = smoothTime;
  }

  private void InstantFadeIn(float smoothTime)
  {
    // Jumps the overlay to opaque and eases it toward clear, revealing the image selected just
    // after the call.
    alphaToGoTo = 0;
    currentalpha = 1f;
    fadeSmoothTime = smoothTime;
  }
}
