/*
 * Dragging spins the target about the world up axis by half the horizontal delta times speed,
 * reversed. For example, delta.x 10 at speed 1 turns it -5 degrees.
 */
using UnityEngine;

public class SpinHovercraft : MyMonoBehaviour {
	
	public Transform target;
	public float speed = 1f;

	public override void StartMe(){}

	public override void UpdateMe(){}

	public override void RenderMe(float sizefactor){}

	public void OnDrag(Vector2 delta){

		Debug.Log (delta);

		if(target != null){

			target.RotateAround(target.position, Vector3.up, delta.x * speed * -1F / 2f);
		}
	}
}
