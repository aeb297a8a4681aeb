/*
 * Once the hovercraft reaches the exit, shows the camera help menu and its operator. After that,
 * each frame starts the Go button's scale pulse when the operator finds a player and stops it when
 * the player is lost.
 */
using UnityEngine;

public class WarehouseDepthCamera : MyMonoBehaviour {

	public GameObject cameraHelpMenu;
	public CameraHelpOperator cameraHelpOperator;

	public GameObject GoButton;
	bool isCameraActivated;
	bool isTweenScaling;

	public override void StartMe () {
		
	}

	public override void UpdateMe () {

		if (isCameraActivated) {
			if (cameraHelpOperator.playerFound) {
				// isTweenScaling makes each start or stop happen once per change rather than every
				// frame.
				if (! isTweenScaling) {
					GoButton.GetComponent<TweenObjectScale>().StartTweenScale();
					isTweenScaling = true;
				}
			}
			else {
				if (isTweenScaling) {
					GoButton.GetComponent<TweenObjectScale>().StopTweenScale();
					isTweenScaling = false;
				}
			}
		}
	}

	public override void RenderMe (float sizefactor) {
	}

	#region delegates

	void OnEnable() {
    	WarehouseHovercraft.OnReachedExit += ActivateCamera;
	}

	void OnDisable() {
    	WarehouseHovercraft.OnReachedExit -= ActivateCamera;
	}

	#endregion delegates

	#region subscribed methods

	
	void ActivateCamera () {
		cameraHelpMenu.SetActive(true);
		cameraHelpOperator.gameObject.SetActive(true);
		isCameraActivated = true;
	}


	#endregion subscribed methods

}
