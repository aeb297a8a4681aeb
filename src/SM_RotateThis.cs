using UnityEngine;

/// <summary>
/// Spins this object by per-axis speeds in degrees per second.
/// </summary>
public class SM_RotateThis : MonoBehaviour {
	
	/// <summary>
	/// Rotate This Object Speed for X,Y,Z Settings
	/// </summary>
	
	public float RotationSpeedX = 90.0f;
	public float RotationSpeedY = 0.0f;
	public float RotationSpeedZ = 0.0f;
	public bool UpdateLive;
	Vector3 rotationVector;
	
	void Awake (){
	
		//Setting Rotation Speed
		
		rotationVector = new Vector3(RotationSpeedX, RotationSpeedY, RotationSpeedZ);
	}
	
	
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
		//Setting Live Update
		
		if(UpdateLive){
			// Speeds are reread each frame only with UpdateLive; otherwise the Awake values hold.
			rotationVector = new Vector3(RotationSpeedX, RotationSpeedY, RotationSpeedZ);
		}
		
		//Rotating
		
		transform.Rotate(rotationVector*Time.deltaTime);
	}
}
