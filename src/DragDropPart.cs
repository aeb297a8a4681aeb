/*
 * While selected, keeps the object distance units along the UI camera's ray through the mouse. It
 * destroys the object on the first Update after deselection, or on its first Update if it was
 * never selected.
 */
using System;
using UnityEngine;

public class DragDropPart : MonoBehaviour
{
	public Module partPrefab;

	private bool isSelected;

	public float distance = 1f;

	public void Select(bool selected)
	{
		isSelected = selected;
	}

	private void Update()
	{
		if (isSelected)
		{
			Ray ray = UICamera.mainCamera.ScreenPointToRay(Singleton<InputController>.Instance.MousePosition);
			base.transform.position = ray.origin + distance * ray.direction;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
