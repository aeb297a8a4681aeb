using UnityEngine;

public class ShowScreenshot : MyMonoBehaviour {

	// Use this for initialization
	public override void StartMe () {
		// Keeps the original z scale, sets x so that x:z matches the screen's width:height, and
		// forces y to 1. Example: 1920x1080 with z 1 gives x 1.778.
		float orgZScale = base.gameObject.transform.localScale.z;
		float orgXScale = base.gameObject.transform.localScale.x;
		// The photo is read back from SavedScreen.png, so the player home shows the last race's photo
		// also when it is reached from the menus.
		Texture2D t = Singleton<Screenshot>.Instance.ReturnScreenshot(true); 
		base.gameObject.renderer.material.mainTexture = t;
		float screenRatio = (float)Screen.height / (float)Screen.width;
		float scaleFactor = (orgXScale * screenRatio) / orgZScale;
		base.gameObject.transform.localScale = new Vector3(orgXScale / scaleFactor, 1, (orgXScale * screenRatio) / scaleFactor);
	}
	
	public override void UpdateMe ()
	{
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
}
