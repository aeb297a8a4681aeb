/*
 * Empty update hooks; a click only writes "click" to the Unity log.
 */
using UnityEngine;

#region using directives

#endregion

public class LinkToButton : MyMonoBehaviour
{
  public override void StartMe()
  {
  }

  public override void UpdateMe()
  {
  }

  public override void RenderMe(float sizeFactor)
  {
  }

  public void OnClick()
  {
    Debug.Log("click");
  }
}
