/*
 * Runs the drag-and-drop step of the tutorial on top of StateMachineBase. Static CursorControl
 * events drive the transitions: grabbing DragItem enters Grabbed, where the item follows the
 * cursor, and releasing it enters Released. Released either places the item on DropItem and goes
 * on to Grabcompleted, or returns it and restarts at Checkforgrab. isDropItemHit decides that
 * branch, and the cursor enter, stay and exit handlers keep it up to date.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrabStateMachine : StateMachineBase
{
	private enum GrabStates {
        Checkforgrab,
        Grabbed,
        Released,
		Grabcompleted
    }
	public GameObject[] grabObjects;
	/// <summary>
	/// Set only after the completion message has shown for three seconds; TutorialStateMachine
	/// polls it to leave its Grab state.
	/// </summary>
	public bool isGrabTutorialCompleted;
	
	private UICamera uiCamera;
	private Dictionary<string, GameObject> tutorialGameObjectList = new Dictionary<string, GameObject>();
	private Vector3 dragItemPos;
	private Vector3 dragItemInitialPos;
	private bool isDropItemHit;
	private Material initialMaterial;
	private UILabel tutorialText;
	private FirstInstructionsState parentState;
	
   	public override void StartMe()
	{
		parentState = (FirstInstructionsState)FindObjectOfType(typeof(FirstInstructionsState));
	}
	
	void OnEnable() {
		// Cleared first because OnEnable runs on every enable and Dictionary.Add throws on a key
		// already present; grabObjects must hold at least five objects in this order.
		tutorialGameObjectList.Clear();
		tutorialGameObjectList.Add("DropItem",grabObjects[0]);
		tutorialGameObjectList.Add("DragItem", grabObjects[1]);
		tutorialGameObjectList.Add("TutorialText", grabObjects[2]);
		tutorialGameObjectList.Add("UICamera3D", grabObjects[3]);
		tutorialGameObjectList.Add("SelectedItem", grabObjects[4]);
		tutorialGameObjectList["DropItem"].SetActive(true);
		tutorialGameObjectList["DragItem"].SetActive(true);
		uiCamera = tutorialGameObjectList["UICamera3D"].GetComponent<UICamera>();
		tutorialText = tutorialGameObjectList["TutorialText"].GetComponent<UILabel>();
		dragItemInitialPos = tutorialGameObjectList["DragItem"].transform.position;
		initialMaterial = tutorialGameObjectList["DropItem"].renderer.material;
		if(tutorialText == null)
			Debug.Log("Tutorial Text is NULL");
		// These events are static, so OnDisable must remove the handlers; each handler also
		// returns early while this component is disabled.
		CursorControl.OnCursorEnter += GrabOnCursorEnter;	
		CursorControl.OnCursorExit += GrabOnCursorExit;
		CursorControl.OnCursorStay += GrabOnCursorStay;
		CursorControl.OnCursorGrab += GrabOnCursorGrab;	
		CursorControl.OnCursorRelease += GrabOnCursorRelease;
		// Entering Checkforgrab shows the grab prompt through parentState, so StartMe must already
		// have run.
		currentState = GrabStates.Checkforgrab;
	}
	
	void OnDisable() {
		CursorControl.OnCursorEnter -= GrabOnCursorEnter;	
		CursorControl.OnCursorExit -= GrabOnCursorExit;
		CursorControl.OnCursorStay -= GrabOnCursorStay;
		CursorControl.OnCursorGrab -= GrabOnCursorGrab;	
		CursorControl.OnCursorRelease -= GrabOnCursorRelease;
	}
	
	IEnumerator Checkforgrab_EnterState() {
		tutorialText.text = parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.GRAB);
		yield return null;
	}
	
	void Checkforgrab_Update () {
	}
	
	IEnumerator Checkforgrab_ExitState() {
		yield return null;
	}
	
	IEnumerator Grabbed_EnterState() {
		tutorialGameObjectList["DragItem"].GetComponent<Spin>().enabled = false;
		yield return null;
	}
	
	void Grabbed_Update () {
		// A z of 2 makes ScreenToWorldPoint place the item two units in front of uiCamera, under
		// the cursor.
		dragItemPos = new Vector3(Singleton<InputController>.Instance.CursorPosition.x,Singleton<InputController>.Instance.CursorPosition.y,2.0f);
		tutorialGameObjectList["DragItem"].transform.position = uiCamera.camera.ScreenToWorldPoint(dragItemPos);
	}
	
	IEnumerator Released_EnterState() {
		// A hit snaps the item to DropItem's x and y at depth 2.65 over one second; a miss tweens
		// it back over two seconds and restores its collider and spin so it can be grabbed again.
		if(isDropItemHit)
		{
			Vector3 posToMoveTo = new Vector3(tutorialGameObjectList["DropItem"].transform.position.x,tutorialGameObjectList["DropItem"].transform.position.y,2.65f);
			iTween.MoveTo(tutorialGameObjectList["DragItem"].gameObject,posToMoveTo,1f);
			currentState = GrabStates.Grabcompleted;	
		}
		else
		{
			iTween.MoveTo(tutorialGameObjectList["DragItem"].gameObject,dragItemInitialPos,2f);
			tutorialGameObjectList["DragItem"].gameObject.collider.enabled = true;
			tutorialGameObjectList["DragItem"].GetComponent<Spin>().enabled = true;
			currentState = GrabStates.Checkforgrab;	
		}
		yield return null;
	}
	
	IEnumerator Grabcompleted_EnterState() {
		tutorialText.text = parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.GOODJOB);
		yield return new WaitForSeconds(3.0f);
		
		tutorialGameObjectList["DropItem"].SetActive(false);
		tutorialGameObjectList["DragItem"].SetActive(false);
		isGrabTutorialCompleted = true;
	}
	
	void GrabOnCursorEnter (GameObject objectHit){
		if(!enabled)
			return;
		if(tutorialGameObjectList["DropItem"] == objectHit)
		{
			isDropItemHit = true;
			// Compares state names because currentState is typed as the base Enum; the highlight
			// material is applied only while the item is being carried.
			if(currentState.ToString() == GrabStates.Grabbed.ToString())
			{
				tutorialGameObjectList["DropItem"].renderer.material = tutorialGameObjectList["SelectedItem"].renderer.material;
			}
		} 
	}
	
	void GrabOnCursorExit (GameObject objectHit){
		if(!enabled)
			return;
		if(tutorialGameObjectList["DropItem"] == objectHit)
		{
			isDropItemHit = false;
			if(currentState.ToString() != GrabStates.Grabcompleted.ToString())
			{
				tutorialGameObjectList["DropItem"].renderer.material = initialMaterial;
			}
		} 
	}
	
	void GrabOnCursorStay (GameObject objectHit){
		if(!enabled)
			return;
		// Sets the flag again while the cursor rests on DropItem, which covers an entry that
		// arrived while this component was disabled.
		if(tutorialGameObjectList["DropItem"] == objectHit && !isDropItemHit)
		{
			isDropItemHit = true;	
		} 
	}
	
	void GrabOnCursorGrab (GameObject objectGrabbed){
		if(!enabled)
			return;
		if(tutorialGameObjectList["DragItem"] == objectGrabbed)
		{
			currentState = GrabStates.Grabbed;
			// The collider stays off for the whole drag and is switched back on only after a
			// missed drop.
			tutorialGameObjectList["DragItem"].gameObject.collider.enabled = false;
		} 
	}
	
	void GrabOnCursorRelease (GameObject objectReleased){
		if(!enabled)
			return;
		if(tutorialGameObjectList["DragItem"] == objectReleased)
		{
			currentState = GrabStates.Released;
			
		} 
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
}
