/*
 * Captures one screenshot after the attached camera renders its next frame once startRenderer is
 * set, then clears the flag.
 */
using UnityEngine;

public class MainCameraScreenshot : MyMonoBehaviour {

	public bool startRenderer = false;
	
    void OnPostRender() {
        if (startRenderer) {
			startRenderer = false;
			Singleton<Screenshot>.Instance.MakeScreenshot();		
        }
 
    }
	
	public override void StartMe ()
	{
	}
	
	public override void UpdateMe ()
	{
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
}
