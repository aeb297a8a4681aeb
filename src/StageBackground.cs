/*
 * Turns clicks, drags and drag ends on the stage background into static events for other
 * components. ScrollSprite listens to the click event to deselect its tiles.
 */
using UnityEngine;

public class StageBackground : MyMonoBehaviour {

	public delegate void OnBackgroundClickDelegate ();
	public static event OnBackgroundClickDelegate OnBackgroundClickEvent;

	public delegate void OnBackgroundDragDelegate (Vector2 delta);
	public static event OnBackgroundDragDelegate OnBackgroundDragEvent;

	public delegate void OnBackgroundDragEndDelegate();
	public static event OnBackgroundDragEndDelegate OnBackgroundDragEndEvent;

	public override void StartMe(){}

	public override void UpdateMe(){}

	public override void RenderMe(float sizefactor){}

	void OnClick(){

		OnBackgroundClickEvent();
	}

	void OnDrag(Vector2 delta){

		// The drag delta is forwarded unchanged, one event per drag callback.
		OnBackgroundDragEvent(delta);
	}

	public void OnDragEnd(){

		if(OnBackgroundDragEndEvent != null){

			OnBackgroundDragEndEvent();
		}
	}
}
