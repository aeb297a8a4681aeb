/*
 * Spins every object in gObj each frame around each enabled axis at RotSpeed degrees per second.
 */
using UnityEngine;

public class EnvGroupRotation : MyMonoBehaviour
{
	#region Fields
	public bool RotUp;
	public bool RotDown;
	public bool RotLeft;
	public bool RotRight;
	public GameObject[] gObj;
	public int RotSpeed = 15;
	#endregion
	
	#region MyMonoBehaviour implementation
	
	public override void StartMe(){
	}
	
	public override void UpdateMe(){
		foreach (var item in gObj) {
			// The flags are independent, so Up with Down, or Left with Right, cancel out. At
			// RotSpeed 15 and 60 fps, each step is 0.25 degrees.
			if (RotUp == true) {
				item.transform.Rotate (Vector3.up * Time.deltaTime * RotSpeed);
			}
			if (RotDown == true) {
				item.transform.Rotate (Vector3.down * Time.deltaTime * RotSpeed);
			}
			if (RotLeft == true) {
				item.transform.Rotate (Vector3.left * Time.deltaTime * RotSpeed);
			}
			if (RotRight == true) {
				item.transform.Rotate (Vector3.right * Time.deltaTime * RotSpeed);
			}
		}
	}
	
	public override void RenderMe(float sizefactor){
	}
	
	#endregion
}
