/*
 * Sends the game to the warehouse state when pressed or when a hover completes; OnPress ignores
 * its flag, so any call changes state.
 */
using UnityEngine;

public class ShowroomGoButton : MonoBehaviour {

	void OnHoverButtonDidComplete ()
	{
		Debug.Log ("Hover complete");
		OnPress (true);
	}
	void OnPress (bool pressed)
	{
		nextState ();
	}

	void nextState ()
	{
		Debug.Log ("ShowroomGoButton.nextState()");
		Singleton<GameController>.Instance.GoToState(GameController.States.WAREHOUSE, true);
	}
}
