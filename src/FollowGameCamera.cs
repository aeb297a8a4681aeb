/*
 * Copies the GameCamera singleton's position and rotation on every Unity Update, independent of
 * ObjectManager's UpdateMe, which does nothing here.
 */
using UnityEngine;

public class FollowGameCamera : MyMonoBehaviour
{
	public override void StartMe()
	{
	}

	public void Update()
	{
		transform.position = Singleton<GameCamera>.Instance.transform.position;
		transform.rotation = Singleton<GameCamera>.Instance.transform.rotation;
	}

	public override void UpdateMe()
	{
	}

	public override void RenderMe(float sizefactor)
	{
	}
}
