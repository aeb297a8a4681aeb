/*
 * Shows an info popup for a world whose hovercraft is not bought. ShowWorldInfo opens the overlay
 * and panel and reparents the clicked world's widget under this panel, with its collider off. It
 * also fills in the text, shows only an OK button and sets the hoverboard sprite. OnClose reverses
 * every step: it restores the parent, deselects the world and re-enables its collider.
 */
using UnityEngine;

public class WorldInformation : MyMonoBehaviour {

	public UIWidget worldInformation;
	public UILabel textContent;
	public UISprite backgroundOverlay;

	public UISprite leftButton;
	public UISprite rightButton;

	public UISprite hoverboardInfo;

	private WorldSwitchListener currWorld;
	private Transform currWorldParent;
	
	public override void StartMe(){}
	
	public override void UpdateMe(){}
	
	public override void RenderMe(float sizefactor){}

	void OnEnable(){

		WorldSwitchListener.ShowWorldInfo += ShowWorldInfo;

		// UIEventListener.Get attaches a listener to the button if one is missing. The matching
		// removal happens in OnDisable.
		UIEventListener.Get (leftButton.gameObject).onClick += OnLeftButtonClick;
		UIEventListener.Get (rightButton.gameObject).onClick += OnRightButtonClick;
	}

	void OnDisable(){

		WorldSwitchListener.ShowWorldInfo -= ShowWorldInfo;
		
		UIEventListener.Get (leftButton.gameObject).onClick -= OnLeftButtonClick;
		UIEventListener.Get (rightButton.gameObject).onClick -= OnRightButtonClick;
	}

	void ShowWorldInfo(WorldSwitchListener worldSwitchListener){

		currWorld = worldSwitchListener;

		backgroundOverlay.gameObject.SetActive(true);
		worldInformation.gameObject.SetActive(true);

		// The old parent is kept so OnClose can restore it. A second ShowWorldInfo before closing
		// overwrites it.
		currWorldParent = currWorld.transform.parent;
		currWorld.GetComponent<BoxCollider>().enabled = false;
		currWorld.transform.parent = transform;
		// Tells NGUI the widget's parent changed so the widget refreshes under its new panel.
		NGUITools.MarkParentAsChanged(currWorld.gameObject);

		int worldIndex = (int)currWorld.world;

		textContent.text = "\n" + I2.Loc.ScriptLocalization.Get("BUY HOVERBOARD FIRST");

		leftButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(true);
		rightButton.GetComponentInChildren<UILabel>().text = I2.Loc.ScriptLocalization.Get("OK");

		// For example, world X shows the sprite "X_01".
		hoverboardInfo.spriteName = currWorld.world + "_01";
	}

	public void OnLeftButtonClick(GameObject go){
	}

	public void OnRightButtonClick(GameObject go){
		
		OnClose();
	}

	void OnClose(){

		worldInformation.gameObject.SetActive(false);
		backgroundOverlay.gameObject.SetActive(false);

		currWorld.transform.parent = currWorldParent;
		NGUITools.MarkParentAsChanged(currWorld.gameObject);
		// Restores the tint that WorldSwitchListener.OnClick replaced with white.
		currWorld.deselectWorld();
		currWorld.GetComponent<BoxCollider>().enabled = true;
	}
}
