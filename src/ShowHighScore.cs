using UnityEngine;

/// <summary>
/// Shows the best run (portals) of the selected save slot on the end-of-race screen.
/// </summary>
public class ShowHighScore : MyMonoBehaviour
{
  public UILabel highscoreCount;
  public UISprite highscoreImage;

  public override void StartMe()
  {
    updateHighScore(Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore);
  }

  public override void UpdateMe()
  {
  }

  public override void RenderMe(float sizefactor)
  {
  }

  public void updateHighScore(float score)
  {
    highscoreCount.text = ((int)score).ToString();
  }
}
