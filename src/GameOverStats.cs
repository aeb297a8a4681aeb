/*
 * Runs the post-race results window. StartMe fills the stud and portal labels from the game-over
 * state and the selected save slot, and RenderMe then drains the run's studs into the total while
 * the state's countDownActive flag is on. When the count reaches zero, a chain of timed Invoke
 * calls fades the stats out, shows one closing message and bounces the OK button. A new high score
 * also starts NewPortalRecordAnimation, and CloseWindow ends the sequence.
 */
using UnityEngine;
using System.Collections;

#region using directives

#endregion

public class GameOverStats : MyMonoBehaviour
{
  public UILabel studsCount;
  public UILabel studsAllCount;
  public UILabel portalsCount;
  public UILabel portalsAllCount;
  public GameObject newHighScorePopUp;
  public GameObject targetHighscore;
  public UILabel portalsEntered;
  public UILabel racerUnlock;
  public ShowHighScore modalHighScore;
  public UILabel newPortalsRecord;
  public ShowHighScore highScore;
  public GameObject okButton;

  public ParticleSystem studsParticleSystem;

  private bool characterUnlocked;
  /// <summary>
  /// Assigned only in StartMe, so RenderMe, PickTeam and CloseWindow depend on StartMe having run
  /// first.
  /// </summary>
  GameOverState gameoverState;

  public override void StartMe()
  {
    Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.CONGRATS_SIMPLE);

    gameoverState = Singleton<GameController>.Instance.states[(int)GameController.States.GAMEOVER] as GameOverState;
    studsCount.text = gameoverState.studsRun.ToString();
    portalsCount.text = gameoverState.portalsRun.ToString();
    modalHighScore.StartMe();

    characterUnlocked = Singleton<CharacterManager>.Instance.NewCharacterUnlocked();
    if(characterUnlocked)
      racerUnlock.gameObject.SetActive(true);
    else
      racerUnlock.gameObject.SetActive(false);

    // Shows the slot total minus the studs still to be counted; e.g. 1500 in the slot and 500 from
    // the run shows 1000, rising to 1500 as the countdown drains studsRun.
    studsAllCount.text = (Singleton<SaverLoader>.Instance.SelectedSlot.Studs - gameoverState.studsRun).ToString();
    // A portalsRun of -1 overrides the label set above with 0.
    if(gameoverState.portalsRun == -1)
      portalsCount.text = "0";

    if(gameoverState.newHighscore)
    {
      // Depth 5 draws the high-score widgets above lower-depth NGUI widgets during the record
      // animation.
      highScore.highscoreCount.depth = 5;
      highScore.highscoreImage.depth = 5;
      racerUnlock.text = PickTeam();
      StartCoroutine(NewPortalRecordAnimation());
    }
    else
    {
      newPortalsRecord.gameObject.SetActive(false);
      portalsEntered.alpha = 1;
      highScore.updateHighScore(Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore);
    }
  }

  /// <summary>
  /// Checks the Alien, Robot and Pirate portal thresholds in that order and returns the localized
  /// unlock text of the first one portalsRun reaches; returns an empty string when none is reached
  /// or no character was unlocked.
  /// </summary>
  string PickTeam()
  {
    if(characterUnlocked)
    {
      if(gameoverState.portalsRun >= Singleton<BalancingController>.Instance.UnlockTeam.UnlockTeamPortalsCount[(int)GameController.Worlds.Alien])
        return I2.Loc.ScriptLocalization.Get("ALIEN UNLOCK");

      if(gameoverState.portalsRun >= Singleton<BalancingController>.Instance.UnlockTeam.UnlockTeamPortalsCount[(int)GameController.Worlds.Robot])
        return I2.Loc.ScriptLocalization.Get("ROBOT UNLOCK");

      if(gameoverState.portalsRun >= Singleton<BalancingController>.Instance.UnlockTeam.UnlockTeamPortalsCount[(int)GameController.Worlds.Pirate])
        return I2.Loc.ScriptLocalization.Get("PIRATE UNLOCK");
    }
    return string.Empty;
  }

  /// <summary>
  /// Replays the record animation without StartMe's data: it shows the window, lifts the high-score
  /// widgets and sets the stud label to 5000 before starting the coroutine.
  /// </summary>
  public void ForceAnimation()
  {
    gameObject.SetActive(true);
    highScore.highscoreCount.depth = 5;
    highScore.highscoreImage.depth = 5;
    studsCount.text = "5000";
    StartCoroutine(NewPortalRecordAnimation());

  }

  public override void UpdateMe()
  {
  }

  public override void RenderMe(float sizefactor)
  {
    if(GameOverState.IsReturnedFromRace)
    {
      studsCount.text = gameoverState.studsRun.ToString();
      studsAllCount.text = (Singleton<SaverLoader>.Instance.SelectedSlot.Studs - gameoverState.studsRun).ToString();
      if(gameoverState.countDownActive)
      {
        studsParticleSystem.enableEmission = true;


        // Each render call moves (int)(studsRun * 0.02 + 1) studs into studsAll, so the step is
        // about 2% but at least one and lands exactly on zero: 500 moves 11 to leave 489, while 1
        // moves 1 to leave 0. The speed follows the render rate, not elapsed time.
        if(gameoverState.studsRun > 0)
        {
          gameoverState.studsAll += (int)(gameoverState.studsRun * 0.02f + 1);
          gameoverState.studsRun -= (int)(gameoverState.studsRun * 0.02f + 1);
        }
        else
          StudCountdownFinish();
      }
      else
        studsParticleSystem.enableEmission = false;
      
    }
  }

  /// <summary>
  /// Clearing countDownActive sends RenderMe to its else branch, so this runs once per countdown;
  /// the Invoke calls name methods by string and must follow any rename of HideStuds, FinalDialogue
  /// or BounceOK.
  /// </summary>
  void StudCountdownFinish()
  {
    gameoverState.countDownActive = false;
    Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.STUD);
    Invoke("HideStuds", 0.5f);
  }

  void HideStuds()
  {
    // The stud label's grandparent is faded so the whole group holding it disappears, along with
    // the high-score, unlock and record labels.
    TweenAlpha.Begin(studsCount.parent.parent.gameObject, 0.5f, 0);
    TweenAlpha.Begin(modalHighScore.gameObject, 0.5f, 0);
    TweenAlpha.Begin(racerUnlock.gameObject, 0.5f, 0);
    TweenAlpha.Begin(newPortalsRecord.gameObject, 0.5f, 0);
    Invoke("FinalDialogue", 0.5f);
  }

  /// <summary>
  /// Shows one closing message, preferring the racer unlock, then a new high score, then a random
  /// praise line; each is centred at (421, -35), doubled in size, faded in and scaled back over 2
  /// seconds, with the OK button bouncing 1.5 seconds later.
  /// </summary>
  void FinalDialogue()
  {
    if(racerUnlock.gameObject.activeSelf)
    {
      racerUnlock.alignment = NGUIText.Alignment.Center;
      racerUnlock.transform.localPosition = new Vector3(421.0f, -35.0f, 0.0f);
      TweenAlpha.Begin(racerUnlock.gameObject, 0.5f, 1.0f);
      Vector3 oScale = racerUnlock.transform.localScale;
      racerUnlock.transform.localScale *= 2.0f;
      TweenAlpha.Begin(racerUnlock.gameObject, 0.5f, 1.0f);
      iTween.ScaleTo(racerUnlock.gameObject, iTween.Hash("scale", oScale, "time", 2));
      Invoke("BounceOK", 1.5f);
    }
    else if(gameoverState.newHighscore)
    {
      newPortalsRecord.alignment = NGUIText.Alignment.Center;
      newPortalsRecord.transform.localPosition = new Vector3(421.0f, -35.0f, 0.0f);
      Vector3 oScale = newPortalsRecord.transform.localScale;
      newPortalsRecord.transform.localScale *= 2.0f;
      TweenAlpha.Begin(newPortalsRecord.gameObject, 0.5f, 1.0f);
      iTween.ScaleTo(newPortalsRecord.gameObject, iTween.Hash("scale", oScale, "time", 2));
      Invoke("BounceOK", 1.5f);
    }
    else
    {
      newPortalsRecord.gameObject.SetActive(true);
      // Random.value lies in 0..1, so each line gets about a third: above 0.66 GOOD JOB, above
      // 0.33 AWESOME RUN, otherwise GREAT RACE.
      float rand = Random.value;
      if(rand > 0.66f)
        newPortalsRecord.text = I2.Loc.ScriptLocalization.Get("GOOD JOB");
      else
        if(rand > 0.33f)
          newPortalsRecord.text = I2.Loc.ScriptLocalization.Get("AWESOME RUN");
        else
          newPortalsRecord.text = I2.Loc.ScriptLocalization.Get("GREAT RACE");

      newPortalsRecord.alignment = NGUIText.Alignment.Center;
      newPortalsRecord.transform.localPosition = new Vector3(421.0f, -35.0f, 0.0f);
      Vector3 oScale = newPortalsRecord.transform.localScale;
      newPortalsRecord.transform.localScale *= 2.0f;
      TweenAlpha.Begin(newPortalsRecord.gameObject, 0.5f, 1.0f);
      iTween.ScaleTo(newPortalsRecord.gameObject, iTween.Hash("scale", oScale, "time", 2));
      Invoke("BounceOK", 1.5f);
    }
  }

  private void BounceOK()
  {
    // Bounces only when the OK button is active in the hierarchy.
    if(okButton.activeInHierarchy)
      okButton.GetComponent<TweenObjectScale>().StartTweenScale();
  }

  /// <summary>
  /// Spins the loaded board at 0.1 rotations per second about Y, shows the slot's full stud total
  /// and clears IsReturnedFromRace, which makes GameOverMenuObjects stop updating and rendering
  /// this window.
  /// </summary>
  public void CloseWindow()
  {
    gameoverState.isWindowOpen = false;
	Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);

    gameoverState.loadedBoard.GetComponent<Spin>().rotationsPerSecond = new Vector3(0.0f, 0.1f, 0.0f);
    highScore.updateHighScore(Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore);

    gameObject.SetActive(false);
    Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.STUD);

    studsAllCount.text = Singleton<SaverLoader>.Instance.SelectedSlot.Studs.ToString();
    GameOverState.IsReturnedFromRace = false;
  }

  /// <summary>
  /// Waits 2 seconds, pulses an outline on the portal count out to 4 and back over 0.3 seconds
  /// each, and blinks the record label twice. It then moves the modal high-score number while the
  /// portal count grows to scale 2 and white and back over one second each, and finally updates the
  /// high score.
  /// </summary>
  public IEnumerator NewPortalRecordAnimation()
  {
    yield return new WaitForSeconds(2);
    float t = 0;
    portalsCount.effectStyle = UILabel.Effect.Outline;
    while(t < 0.3f)
    {
      t += Time.deltaTime;
      portalsCount.effectDistance = Vector2.Lerp(Vector2.zero, Vector2.one * 4, t / 0.3f);
      // Yielding 0 resumes next frame; Lerp clamps t / 0.3, so an overshoot on the last frame
      // still ends on the target.
      yield return 0;
    }

    t = 0;
    iTween.PunchScale(portalsCount.gameObject, new Vector3(1.5f, 1.5f, 0), 1.0f);

    while(t < 0.3f)
    {
      t += Time.deltaTime;
      portalsCount.effectDistance = Vector2.Lerp(Vector2.one * 4, Vector2.zero, t / 0.3f);
      yield return 0;
    }
    portalsCount.effectStyle = UILabel.Effect.None;

    yield return new WaitForSeconds(0.8f);
    TweenAlpha.Begin(newPortalsRecord.gameObject, 0.3f, 0);
    yield return new WaitForSeconds(0.3f);
    TweenAlpha.Begin(newPortalsRecord.gameObject, 0.3f, 1);
    yield return new WaitForSeconds(0.3f);
    TweenAlpha.Begin(newPortalsRecord.gameObject, 0.3f, 0);
    yield return new WaitForSeconds(0.3f);
    TweenAlpha.Begin(newPortalsRecord.gameObject, 0.3f, 1);

    Vector3 pScale = portalsCount.transform.localScale;

    Color pCol = portalsCount.color;
    iTween.MoveTo(modalHighScore.highscoreCount.gameObject, iTween.Hash("position", new Vector3(1227.0f, 1357.0f, 0.0f), "islocal", true, "time", 2.0f, "easetype", iTween.EaseType.easeInOutCubic));

    t = 0;
    while(t < 1.0f)
    {
      t += Time.deltaTime;
      portalsCount.color = Color.Lerp(pCol, Color.white, t / 1.0f);
      portalsCount.transform.localScale = Vector3.Lerp(pScale, new Vector3(2.0f, 2.0f, 0), t / 1.0f);
      yield return 0;
    }

    t = 0;
    while(t < 1.0f)
    {
      t += Time.deltaTime;
      portalsCount.color = Color.Lerp(Color.white, pCol, t / 1.0f);
      portalsCount.transform.localScale = Vector3.Lerp(new Vector3(2.0f, 2.0f, 0), pScale, t / 1.0f);
      yield return 0;
    }
    highScore.updateHighScore(Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore);
  }
}
