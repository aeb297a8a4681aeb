/*
 * Drives the game-over menu by passing StartMe, UpdateMe and RenderMe on to its child widgets, so
 * one owner decides which parts run each frame. The results window and the survey are switched on
 * only at start: the window when GameOverState.IsReturnedFromRace is set, the survey when
 * SurveyController.showSurvey is set. Later frames keep updating and rendering the window while
 * IsReturnedFromRace stays true, and GameOverStats.CloseWindow clears that flag.
 */
using UnityEngine;

#region using directives

#endregion

public class GameOverMenuObjects : MyMonoBehaviour
{
  public NewBackToState[] slots;
  public CharacterAnchor characterHolder;
  public HovercraftAnchor hovercraftHolder;

  public CursorControl cursor;

  public Camera stateCamera;
  public ShowScreenshot screenshotPlane;
  public Studs studs;
  public ShowHighScore highscore;
  public GameOverStats GameOverWindow;
  public ShowSelectedWorld title;
  public GameOverModuleLevel moduleLevel;
  public Survey survey;

  /// <summary>
  /// The slots array and the two anchors may be left unassigned here; every other field is started
  /// without a check and must be set.
  /// </summary>
  public override void StartMe()
  {
    if(slots != null)
      foreach(NewBackToState nbs in slots)
        nbs.StartMe();

    if(characterHolder != null)
      characterHolder.StartMe();

    if(hovercraftHolder != null)
      hovercraftHolder.StartMe();

    screenshotPlane.StartMe();
    cursor.StartMe();
    studs.StartMe();
    highscore.StartMe();
    title.StartMe();
    moduleLevel.StartMe();

    // The window object is activated before its StartMe because that method starts coroutines,
    // which Unity only runs on an active GameObject.
    if(GameOverState.IsReturnedFromRace)
    {
      GameOverWindow.gameObject.SetActive(true);
      GameOverWindow.StartMe();
    }

    Debug.Log("ShowSurvey  " + Singleton<SurveyController>.Instance.showSurvey);
    if(Singleton<SurveyController>.Instance.showSurvey)
    {
      survey.gameObject.SetActive(true);
      survey.StartMe();
    }
  }

  public override void UpdateMe()
  {
    foreach(NewBackToState nbs in slots)
      nbs.UpdateMe();

    // Pressing the A key replays the record animation through GameOverStats.ForceAnimation.
    if(Input.GetKeyDown(KeyCode.A))
      GameOverWindow.ForceAnimation();

    if(characterHolder != null)
      characterHolder.UpdateMe();

    if(hovercraftHolder != null)
      hovercraftHolder.UpdateMe();

    screenshotPlane.UpdateMe();
    cursor.UpdateMe();
    studs.UpdateMe();
    highscore.UpdateMe();

    if(GameOverState.IsReturnedFromRace)
      GameOverWindow.UpdateMe();
  }

  public override void RenderMe(float sizeFactor)
  {
    foreach(NewBackToState nbs in slots)
      nbs.RenderMe(sizeFactor);

    if(characterHolder != null)
      characterHolder.RenderMe(sizeFactor);

    if(hovercraftHolder != null)
      hovercraftHolder.RenderMe(sizeFactor);

    screenshotPlane.RenderMe(sizeFactor);
    cursor.RenderMe(sizeFactor);
    studs.RenderMe(sizeFactor);
    highscore.RenderMe(sizeFactor);
    title.RenderMe(sizeFactor);

    if(GameOverState.IsReturnedFromRace)
      GameOverWindow.RenderMe(sizeFactor);
  }

  public void DestroyMe()
  {
    Destroy(gameObject);
  }
}
