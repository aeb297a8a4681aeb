/*
 * Reports whether an object carrying the tag objectTag is inside this trigger: entering sets
 * isTriggered, leaving clears it, and a null objectTag makes both events do nothing.
 */
using UnityEngine;

public class ColliderScript : MyMonoBehaviour {
	
	public string objectTag;
	
	public bool isTriggered {
		get;
		private set;
	}

	public override void StartMe ()
	{
	}
	
	public override void UpdateMe ()
	{
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (objectTag == null)
			return;
		if (other.gameObject.CompareTag(objectTag)) {
			isTriggered = true;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (objectTag == null)
			return;
		if (other.gameObject.CompareTag(objectTag)) {
			isTriggered = false;
		}
	}
}
