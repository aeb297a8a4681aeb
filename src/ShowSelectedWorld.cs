using UnityEngine;

/// <summary>
/// Title part of the end-of-race screen; its StartMe, UpdateMe and RenderMe do nothing.
/// </summary>
public class ShowSelectedWorld : MyMonoBehaviour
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
