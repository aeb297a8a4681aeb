/*
 * Keeps a separate dummy object that trails this object's position and rotation with damping, so
 * other code can follow the smoothed copy instead of the raw transform.
 */
using UnityEngine;

public class SmoothedGameObject : MyMonoBehaviour {
	public GameObject dummy; 
	
	public GameObject SmoothedObject{get{return dummy;}}
	
	private float smoothtime = 0.1f;
	public float Smoothing{
		get{return smoothtime;}
		set{smoothtime = value;}
	}
	
	/// <summary>
	/// Previous-frame position and the angular velocity carried between frames by the damping
	/// helpers.
	/// </summary>
	private Vector3 lastFramePosition = Vector3.zero;
	private Vector3 angleVelocities = Vector3.zero;
	
	
	public override void StartMe (){
		if (dummy == null)
			dummy = new GameObject();
		
		dummy.transform.rotation = gameObject.transform.rotation;
		dummy.transform.position = gameObject.transform.position;
		dummy.name = "SmoothedGameObjectDummy";
		
		lastFramePosition = gameObject.transform.position;
	}
	
	/// <summary>
	/// Snaps the dummy back and clears the angular velocity so no leftover rotation follows the
	/// jump.
	/// </summary>
	public void setToParent()
	{
		dummy.transform.rotation = gameObject.transform.rotation;
		dummy.transform.position = gameObject.transform.position; 
		angleVelocities = Vector3.zero;
	}
	
	public override void UpdateMe (){
		
		// Smoothing times below 0.005 in either sign snap the dummy instead of damping.
		if (Mathf.Abs(smoothtime) < 0.005f)
		{
			dummy.transform.position = gameObject.transform.position;
			dummy.transform.rotation = transform.rotation;
		}
		else
		{
			dummy.transform.position = MyUtilities.SmoothDampVectorFollowing(dummy.transform.position,lastFramePosition,transform.position,smoothtime);
			dummy.transform.eulerAngles = MyUtilities.SmoothDampVectorEuler(dummy.transform.eulerAngles,transform.eulerAngles,ref angleVelocities,smoothtime);
		}
		lastFramePosition = transform.position;
	}
	public override void RenderMe (float sizefactor){}
	
	
	/// <summary>
	/// The dummy is a separate object, so it is destroyed here along with its owner.
	/// </summary>
	public void OnDestroy(){
		if (dummy != null)
			Destroy(dummy.gameObject);
	}
}
