/*
 * Spins one object, by default this object itself, around each enabled axis at RotSpeed degrees
 * per second, one step per UpdateMe.
 */
using UnityEngine;

public class EnvRotation : MyMonoBehaviour
{
	#region Fields
	public bool RotUp;
	public bool RotDown;
	public bool RotLeft;
	public bool RotRight;
	public GameObject gObj;
	public int RotSpeed = 15;
	#endregion
	
	#region MyMonoBehaviour implementation
	
	public override void StartMe(){
		// With this fallback, a rotator placed on the object it spins needs no target set.
		if (gObj == null) {
			gObj = gameObject;		
		}		
	}
	
	public override void UpdateMe(){
		ProcessRotation ();
	}
	
	public override void RenderMe(float sizefactor){
	}
	
	#endregion

	#region Methods
	private void ProcessRotation()
	{
		// Skips rotation while gObj is unset, for example if UpdateMe runs before StartMe.
		// Opposite flags cancel each other.
		if (gObj != null) {
			if (RotUp == true) {
				gObj.transform.Rotate (Vector3.up * Time.deltaTime * RotSpeed);
			}
			if (RotDown == true) {
				gObj.transform.Rotate (Vector3.down * Time.deltaTime * RotSpeed);
			}
			if (RotLeft == true) {
				gObj.transform.Rotate (Vector3.left * Time.deltaTime * RotSpeed);
			}
			if (RotRight == true) {
				gObj.transform.Rotate (Vector3.right * Time.deltaTime * RotSpeed);
			}
		}
	}
	#endregion
}
