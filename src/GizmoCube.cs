/*
 * Draws a solid cube of the set size and colour at this object's position in the editor scene
 * view.
 */
using UnityEngine;

public class GizmoCube : MonoBehaviour
{
	public Color color = Color.yellow;

	public Vector3 size = Vector3.one;

	private void OnDrawGizmos()
	{
		Gizmos.color = color;
		Gizmos.DrawCube(base.transform.position, size);
	}
}
