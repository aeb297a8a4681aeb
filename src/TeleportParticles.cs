/*
 * Routes StartParticles and presses to ChangeHoverboard, ignoring the pressed flag.
 */
using UnityEngine;

public class TeleportParticles : MonoBehaviour {

	void StartParticles ()
	{
		Debug.Log ("P detected");
		OnPress (true);
	}
	void OnPress (bool pressed)
	{
      
		ChangeHoverboard ();
	}
	
	void ChangeHoverboard ()
	{	
	}
}
