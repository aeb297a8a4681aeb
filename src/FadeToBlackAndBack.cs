/*
 * Fades this object's material color toward clear or black each frame while the matching flag is
 * set, and clears the flag once close enough; if both flags are true, both fades run in the same
 * frame.
 */
using UnityEngine;

public class FadeToBlackAndBack : MonoBehaviour {
	
	public bool startFadeToBlack = false;
	public float fadeSpeed = 1.5f;
	public bool startFadeToClear = true;

	// Update is called once per frame
	void Update () 
	{
		if(startFadeToClear == true)
		{
			FadeImageToClear();
		}
		if(startFadeToBlack == true)
		{
			transform.gameObject.renderer.enabled = true;
			FadeImageToBlack();	
		}
		
	}
	
	void FadeToClear(){
		// Lerp closes a fraction fadeSpeed*deltaTime of the remaining gap, so with 1.5 and 0.02
		// each frame covers 3%, and the 0.05 and 0.95 alpha thresholds end the approach.
		transform.gameObject.renderer.material.color = Color.Lerp(transform.gameObject.renderer.material.color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	
	void FadeToBlack(){
		transform.gameObject.renderer.material.color = Color.Lerp(transform.gameObject.renderer.material.color, Color.black, fadeSpeed * Time.deltaTime);
	}
	
	void FadeImageToClear(){
		FadeToClear();
		if(transform.gameObject.renderer.material.color.a <= 0.05)
		{
			transform.gameObject.renderer.material.color = Color.clear;
			transform.gameObject.renderer.enabled = false;
			startFadeToClear = false;
		}
	}
	
	public void FadeImageToBlack(){
		FadeToBlack();
		if(transform.gameObject.renderer.material.color.a >= 0.95)
		{
			transform.gameObject.renderer.material.color = Color.black;
			startFadeToBlack = false;
		}
	}
}
