/*
 * At start, takes the ModuleManager's model for the configured world and parents it under this
 * anchor, resetting local position, rotation and scale so it sits exactly on the anchor.
 */
using UnityEngine;

public class HovercraftAnchor : MyMonoBehaviour
{
	public GameController.Worlds hovercraftToAdd;

	public override void StartMe()
	{
		HovercraftModel currentHovercraftModel = Singleton<ModuleManager>.Instance.GetHovercraftModel(hovercraftToAdd);

		currentHovercraftModel.transform.parent = transform;
		currentHovercraftModel.transform.localPosition = Vector3.zero;
		currentHovercraftModel.transform.localScale = Vector3.one;
		currentHovercraftModel.transform.localRotation = Quaternion.identity;

	}

	public override void UpdateMe()
	{
	}

	public override void RenderMe(float sizefactor)
	{

	}
}
