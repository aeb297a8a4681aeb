/*
 * Slides this object along one chosen axis at Speed units per second, one step per UpdateMe.
 */
using UnityEngine;

public class EnvMovement : MyMonoBehaviour
{
	#region Enums
	public enum Axis
	{
		X = 0,
		Y = 1,
		Z = 2
	}
	#endregion

	#region Fields
	public Axis MoveAxis;
	public int Speed = 15;
	#endregion
	
	#region MyMonoBehaviour implementation
	
	public override void StartMe(){
	}
	
	public override void UpdateMe(){
		ProcessTranslation ();
	}
	
	public override void RenderMe(float sizefactor){
	}
	
	#endregion

	#region Methods

	private void ProcessTranslation()
	{
		switch (MoveAxis) {
		case Axis.X:
			// Axis X moves along Vector3.left, which is negative x in the object's own space. At
			// Speed 15, a 0.02 s frame moves it 0.3 units.
			transform.Translate (Vector3.left * Time.deltaTime * Speed);
			break;
		case Axis.Y:
			transform.Translate (Vector3.up * Time.deltaTime * Speed);
			break;
		case Axis.Z:
			transform.Translate (Vector3.forward * Time.deltaTime * Speed);
			break;
		}
	}
	#endregion
}
