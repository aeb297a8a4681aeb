/*
 * Sizes this object's BoxCollider to the Hovercraft singleton's collider bounds. At start and on
 * every UpdateMe, it moves the hovercraft to this object's position and rotation, so moving or
 * animating this object carries the hovercraft along.
 */
using UnityEngine;

public class HovercraftParent : MyMonoBehaviour
{
	public GameObject hovercraftExit;

	public override void StartMe()
	{
		base.gameObject.GetComponent<BoxCollider>().size = Singleton<Hovercraft>.Instance.hovercraftCollider.bounds.size;
		base.gameObject.GetComponent<BoxCollider>().center = Singleton<Hovercraft>.Instance.hovercraftCollider.bounds.center;
		Singleton<Hovercraft>.Instance.GoToPosition(base.transform.position, base.transform.rotation);
	}

	public override void UpdateMe()
	{
		Singleton<Hovercraft>.Instance.GoToPosition(base.transform.position, base.transform.rotation);
	}

	public override void RenderMe(float sizefactor)
	{
	}
}
