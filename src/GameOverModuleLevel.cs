/*
 * Empty StartMe, UpdateMe and RenderMe hooks; calling any of them does nothing.
 */
using UnityEngine;

#region using directives

#endregion

public class GameOverModuleLevel : MyMonoBehaviour
{
  public override void StartMe()
  {
  }

  public override void UpdateMe()
  {
  }

  public override void RenderMe(float sizefactor)
  {
  }
}
