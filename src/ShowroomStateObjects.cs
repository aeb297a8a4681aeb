/*
 * Holds the showroom's chassis buttons, anchors, cursor and camera, and forwards StartMe, UpdateMe
 * and RenderMe first to the cursor and then to each NewChassisSelected in array order.
 * InitializeMe and StopMe do nothing, and DestroyMe removes the whole game object.
 */
using UnityEngine;
using SmartLocalization;

public class ShowroomStateObjects : MyMonoBehaviour {
	public NewChassisSelected[] selectChassis;
	public GameObject[] hovercraftAnchors;
	public CursorControl myCursor;
	public Camera stateCamera;
	
	public void InitializeMe() {
		
	}
	
	public override void StartMe() {
		myCursor.StartMe();
		foreach(NewChassisSelected sC in selectChassis) {
			sC.StartMe();
		}
	}
	
	public override void UpdateMe() {
		myCursor.UpdateMe();
		foreach(NewChassisSelected sC in selectChassis) {
			sC.UpdateMe();
		}
	}
	
	public override void RenderMe(float sizeFactor) {
		myCursor.RenderMe(sizeFactor);
		foreach(NewChassisSelected sC in selectChassis) {
			sC.RenderMe(sizeFactor);
		}
	}
	
	public void StopMe() {
	}
	
	public void DestroyMe() {
		Destroy(this.gameObject);
	}
}
