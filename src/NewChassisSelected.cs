/*
 * Handles the chassis buttons of a showroom screen. Hovering grows a world's loaded model to 0.7
 * and leaving shrinks it to 0.55, except for the chosen chassis. Clicking a Hoverbike-tagged
 * object stores the choice in the statics chassisSelectedOrNot and chassisIndex, which every
 * instance shares, and spins only that model. Clicking a Button-tagged object afterwards starts a
 * coroutine that opens the warehouse, or the wormhole on the first race ever.
 * NewShowroomStateObjects forwards lifecycle calls to its child components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class NewChassisSelected : ButtonProgress {
	public GameController.Worlds selectedHomeworld;
	public GameObject continueButton;
	public static bool chassisSelectedOrNot = false;
	public string textHeader = "STATS: ";
    public string textBody = "BodyText ";

    public static int chassisIndex = -1;

    public override void OnEnter() {
		// Once a chassis is chosen, its own button skips the hover scale, so its model stays at
		// the 0.7 set by the click.
		if(selectedHomeworld == (GameController.Worlds) chassisIndex) return;
		// loadedmodels is indexed by the world's integer value, e.g. world 2 scales
		// loadedmodels[2].
		GameObject go = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[(int)selectedHomeworld];
		iTween.ScaleTo(go,  new Vector3(0.7f,0.7f,0.7f),1);

	}

	public override void OnExit() {

		if(selectedHomeworld != (GameController.Worlds) chassisIndex) {
			GameObject go = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[(int)selectedHomeworld];
			iTween.ScaleTo(go,  new Vector3(0.55f,0.55f,0.55f),1);
		}
	}

	/// <summary>
	/// Starts the same warehouse coroutine as a click, without checking chassisSelectedOrNot or the
	/// first-race flag.
	/// </summary>
	public override void FinishedLoading() {
		StartCoroutine (AcceptChassisAndContinue ());
	}

	public void OnClick () {
		if (this.gameObject.tag == "Button") {
			if( chassisSelectedOrNot){
				if (Singleton<GameController>.Instance.IsFirstRaceEver) 
					StartCoroutine (AcceptChassisAndContinue_FirstTime ());
				else
					StartCoroutine (AcceptChassisAndContinue ());
			}
		}

		if (this.gameObject.tag == "Hoverbike") {
			TextMesh textmeshheader = (TextMesh)GameObject.Find ("StatsHeader").GetComponent (typeof(TextMesh));
			textmeshheader.text = textHeader;
			TextMesh textmeshbody = (TextMesh)GameObject.Find ("StatsBody").GetComponent (typeof(TextMesh));
            textmeshbody.text = textBody;

            Color color = continueButton.renderer.material.color;
			color.a = 255;
			continueButton.renderer.material.color = color;
			chassisSelectedOrNot = true;
			chassisIndex=(int)selectedHomeworld;

			// Resets the first four loaded models to no rotation and 0.55 scale, so each of them
			// must exist and carry a Spin.
			for(int i=0;i<4;i++)
			{
				GameObject go = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[i];
				Spin spin=go.GetComponent<Spin>();
				spin.rotationsPerSecond=new Vector3(0f,0f,0f);
				
				iTween.ScaleTo(go,  new Vector3(0.55f,0.55f,0.55f),1);
			}

			// Only the chosen model turns, at 0.3 on y, and it grows to the same 0.7 used by
			// hover.
			GameObject go1 = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[(int)selectedHomeworld];
			Spin spin1=go1.GetComponent<Spin>();
			spin1.rotationsPerSecond=new Vector3(0f,0.3f,0f);
			iTween.ScaleTo(go1,  new Vector3(0.7f,0.7f,0.7f),1);
		}




	}

	/// <summary>
	/// Assigns the model for chassisIndex to the hovercraft singleton and places the craft at x
	/// 1000. StartMe runs only after the frame ends, and then the craft moves to the origin and the
	/// warehouse state opens.
	/// </summary>
	private IEnumerator AcceptChassisAndContinue(){
		Debug.Log ("moving to warehouse");
		HovercraftModel model = Singleton<ModuleManager>.Instance.GetHovercraftModel((GameController.Worlds)chassisIndex);
		Singleton<ModuleManager>.Instance.GetHovercraftInstance();
		Singleton<Hovercraft>.Instance.HoverCraftModelObj = model;
		Singleton<Hovercraft>.Instance.GoToPosition(new Vector3(1000,0,0), Quaternion.identity);
		yield return new WaitForEndOfFrame();
		Singleton<Hovercraft>.Instance.StartMe();
		Singleton<Hovercraft>.Instance.GoToPosition(Vector3.zero, Quaternion.identity);
		Singleton<GameController> .Instance.GoToState(GameController.States.WAREHOUSE, true);
	}


	/// <summary>
	/// The wormhole's next state (race) and its reinit flag are set only after GoToState has
	/// returned.
	/// </summary>
	private IEnumerator AcceptChassisAndContinue_FirstTime(){
		Debug.Log ("First race ever started");
		Hovercraft.InitHovercraft();
		yield return new WaitForEndOfFrame();
        Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
        WormholeState.stateToGoTo = GameController.States.RACE;
        WormholeState.reInitHovercraft = true;
	}

}

/// <summary>
/// Forwards StartMe, UpdateMe and RenderMe in a fixed order: the cursor, then each SelectHoverboard
/// in array order, then the studs display.
/// </summary>
public class NewShowroomStateObjects : MyMonoBehaviour {
	public SelectHoverboard[] selectChassis;
	public GameObject[] hovercraftAnchors;
	public CursorControl myCursor;
	public Camera stateCamera;
   public Studs studs;
	
	public void InitializeMe() {
		
	}
	
	public override void StartMe() {
		myCursor.StartMe();
		foreach(SelectHoverboard sC in selectChassis) {
			sC.StartMe();
		}
        studs.StartMe();
	}
	
	public override void UpdateMe() {
		myCursor.UpdateMe();
		foreach(SelectHoverboard sC in selectChassis) {
			sC.UpdateMe();
		}
        studs.UpdateMe();
	}
	
	public override void RenderMe(float sizeFactor) {
		myCursor.RenderMe(sizeFactor);
		foreach(SelectHoverboard sC in selectChassis) {
			sC.RenderMe(sizeFactor);
		}
        studs.RenderMe(sizeFactor);
	}
	
	public void StopMe() {
	}
	
	public void DestroyMe() {
		Destroy(this.gameObject);
	}
}

public class NoEnoughStuds : MyMonoBehaviour {
		
	public override void StartMe() {
		
	}
	
	public override void UpdateMe() {

	}
	
	public override void RenderMe(float sizefactor) {

	}
	public void OnClose()
	{
		gameObject.SetActive (false);
	}
}
