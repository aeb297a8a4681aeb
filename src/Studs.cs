/*
 * Shows the selected save slot's stud count in a label, and fades the label out when the warehouse
 * hovercraft raises its fade event.
 */
using UnityEngine;

public class Studs : MyMonoBehaviour {

	public UILabel studCount;
	public UISprite studImage;

	public override void StartMe() {

		// In any development state other than OFF, the saved count is overwritten with 100000
		// before it is shown.
		if (GameController.Instance.developmentState != GameController.States.OFF) {
			SaverLoader.Instance.SelectedSlot.Studs = 100000;
		}

		updateStuds(SaverLoader.Instance.SelectedSlot.Studs);
	}

	public override void UpdateMe() {

		// The S key adds 10000 studs only while the mode is Test.
		if (Input.GetKeyDown(KeyCode.S) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
			SaverLoader.Instance.SelectedSlot.Studs += 10000;
			updateStuds(SaverLoader.Instance.SelectedSlot.Studs);
		}
	}

	public override void RenderMe(float sizefactor) {
	}

	public void updateStuds(int count) {
		studCount.text = count.ToString();
	}

	#region delegates

	void OnEnable() {
    	// Subscribing here and unsubscribing in OnDisable keeps a disabled object from receiving
    	// fades.
    	WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable() {
    	WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}

	#endregion delegates

	#region subscribed methods

	
	private void FadeAlpha (float fadeDuration) {

		TweenAlpha.Begin(this.gameObject, fadeDuration, 0.0f);
	}


	#endregion subscribed methods
}
