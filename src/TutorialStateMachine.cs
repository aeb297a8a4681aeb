/*
 * Runs the first-play tutorial as states on StateMachineBase: raise hand, hover an item until
 * loading finishes, the nested grab machine, reaching for two coins, leaning the head both ways,
 * then handing over to the game. Steps other than Grab end by switching to Idle. The step's
 * ExitState then runs as a timed coroutine that shows feedback, waits, prepares the next step and
 * assigns the next state, so Idle is the pause between steps. Prompts come from localized strings
 * gathered at start, and objects are addressed through a name-keyed dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStateMachine : StateMachineBase
{
	private enum TutorialStates {
		Off = -1,
        Raisehand,
		Hover,
        Idle,
		Grab,
		Reach,
		Tilthead,
		Completed
    }
	private enum SideToBeTracked {
		right,
		left
	}
	
	private Character character;
	private InputController inputController;		
	private FirstInstructionsState parentState;
	private TutorialStates rightHandTutState;
	/// <summary>
	/// Which half of a two-sided step, the coins in Reach or the leaning in Tilthead, is expected
	/// now; it starts right and flips to left once.
	/// </summary>
	private SideToBeTracked currSide = SideToBeTracked.right;
	private bool isChangingState = false;
	public  GameObject[] tutorialObjects;
	private UILabel tutorialText;
	private GameObject characterModel;
	private Dictionary<string, string> displayTexts = new Dictionary<string, string>();
	private Dictionary<string, GameObject> tutorialGameObjectList = new Dictionary<string, GameObject>();
	/// <summary>
	/// yMin is the lowest relative cursor height that bends the character in Reach; yMax is the
	/// divisor in calculateHandBend.
	/// </summary>
	private float yMax = 0.7f;
	private float yMin = 0.4f;
	private float bendValue = 0.5f;
	/// <summary>
	/// Starts at 0.5, between the lean thresholds 0.2 and 0.8, and keeps its last reading while
	/// head tracking is off.
	/// </summary>
	private float leanValue = 0.5f;
	
   	public override void StartMe()
	{
		parentState = (FirstInstructionsState)FindObjectOfType(typeof(FirstInstructionsState));
		character = Singleton<Character>.Instance;
		inputController = Singleton<InputController>.Instance;
		// Bonus mode stays on through Reach and is switched off in Reach_ExitState before the lean
		// step.
		character.SetBonusMode(true);
		character.Tutorial();
		
		displayTexts.Add("RaiseRightHand", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.RAISERIGHTHAND));
		displayTexts.Add("RaiseLeftHand", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.RAISELEFTHAND));
		displayTexts.Add("RaiseHand", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.RAISEHAND));
		displayTexts.Add("SelectItem", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.SELECTITEM));
		displayTexts.Add("Nice", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.NICE));
		displayTexts.Add("Alright", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.ALRIGHT));
		displayTexts.Add("Reach", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.REACH));
		displayTexts.Add("Great", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.GREAT));
		displayTexts.Add("LeanRight", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.LEANRIGHT));
		displayTexts.Add("LeanLeft", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.LEANLEFT));
		displayTexts.Add("Awesome", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.AWESOME));
		displayTexts.Add("Completed", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.COMPLETED));
		displayTexts.Add("GoodJob", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.GOODJOB));
		displayTexts.Add("Grab", parentState.localizedAssets.getLocalizedString((int)FirstInstruction_LocalizedAssets.StringKeys.GRAB));
		
		// tutorialObjects must hold fourteen objects in exactly this order; the names are only
		// dictionary keys used below.
		tutorialGameObjectList.Add("RightGreenHand", tutorialObjects[0]);
		tutorialGameObjectList.Add("Cursor", tutorialObjects[1]);
		tutorialGameObjectList.Add("RightCoin", tutorialObjects[2]);
		tutorialGameObjectList.Add("LeftCoin", tutorialObjects[3]);
		tutorialGameObjectList.Add("SelectItem", tutorialObjects[4]);
		tutorialGameObjectList.Add("LeftGreenHand", tutorialObjects[5]);
		tutorialGameObjectList.Add("LeftCursor", tutorialObjects[6]);
		tutorialGameObjectList.Add("RightArrow", tutorialObjects[7]);
		tutorialGameObjectList.Add("LeftArrow", tutorialObjects[8]);
		tutorialGameObjectList.Add("SelectItemLoaded", tutorialObjects[9]);
		tutorialGameObjectList.Add("RaiseHandSprite", tutorialObjects[10]);
		tutorialGameObjectList.Add("CharacterModel", tutorialObjects[11]);
		tutorialGameObjectList.Add("TutorialText", tutorialObjects[12]);
		tutorialGameObjectList.Add("GrabTutorialSM", tutorialObjects[13]);
		tutorialText = tutorialGameObjectList["TutorialText"].GetComponent<UILabel>();
		characterModel = tutorialGameObjectList["CharacterModel"];
		currentState = TutorialStates.Raisehand;
	}
	
	public void StartMeImplementation(){
	}
	
	public void AtomicUpdateMe(){
		character.UpdateMe();
	}
	
	IEnumerator Raisehand_EnterState() {
		tutorialGameObjectList["RightGreenHand"].SetActive(true);
		tutorialGameObjectList["Cursor"].SetActive(true);
		tutorialText.text = displayTexts["RaiseHand"];
		tutorialText.gameObject.SetActive(true);
		tutorialGameObjectList["RaiseHandSprite"].SetActive(true);
		yield return null;
	}
	
	void Raisehand_Update () {
		// Leaves Raisehand on its first update; Idle then holds while Raisehand_ExitState shows
		// its message, waits three seconds and moves on to Hover.
		TutorialStates ruleToEvaluate = TutorialStates.Idle;
		currentState = ruleToEvaluate;
	}
	
	IEnumerator Raisehand_ExitState() {
		
		float delay = 3.0f;
		tutorialGameObjectList["RightGreenHand"].SetActive(false);
		currSide = SideToBeTracked.right;
		rightHandTutState = TutorialStates.Idle;
		tutorialText.text = displayTexts["Alright"];
		tutorialGameObjectList["RaiseHandSprite"].SetActive(false);
		yield return new WaitForSeconds(delay);
		tutorialGameObjectList["SelectItem"].SetActive(true);
		tutorialGameObjectList["SelectItemLoaded"].SetActive(true);
		tutorialText.text = displayTexts["SelectItem"];
		currentState = TutorialStates.Hover;
	}
	
	IEnumerator Idle_EnterState() {
		yield return null;
	}
	
	void Idle_Update () {
		
	}
	
	IEnumerator Idle_ExitState() {
		yield return null;
	}
	
	/// <summary>
	/// The only way out of Hover, which has no Update: called while in Hover it switches to Idle,
	/// which starts Hover_ExitState; in any other state it does nothing.
	/// </summary>
	void loadingComplete(){
		if(currentState.CompareTo(TutorialStates.Hover) == 0)
		{
			currentState = TutorialStates.Idle;
		}
	}
	
	IEnumerator Hover_ExitState() {
		float delay = 3.0f;
		// The loading indicator is halted and disabled before the Nice message and the
		// three-second pause that lead to Grab.
		tutorialGameObjectList["SelectItem"].GetComponent<LoadingIndicator>().StopAllCoroutines();
		tutorialGameObjectList["SelectItem"].GetComponent<LoadingIndicator>().enabled = false;
		rightHandTutState = TutorialStates.Idle;
		tutorialText.text = displayTexts["Nice"];
		yield return new WaitForSeconds(delay);
		tutorialGameObjectList["SelectItem"].SetActive(false);
		tutorialGameObjectList["SelectItemLoaded"].SetActive(false);
		currentState = TutorialStates.Grab;
		currSide = SideToBeTracked.right;
	}
	
	IEnumerator Grab_EnterState()
	{
		Debug.Log("Setting it to true");
		tutorialGameObjectList["GrabTutorialSM"].SetActive(true);
		// Activating the object runs GrabStateMachine.OnEnable, which builds its object list,
		// subscribes to cursor events and starts at Checkforgrab.
		tutorialGameObjectList["GrabTutorialSM"].GetComponent<GrabStateMachine>().enabled = true;
		yield return null;
	}
	
	void Grab_Update () {
		if(tutorialGameObjectList["GrabTutorialSM"].GetComponent<GrabStateMachine>().isGrabTutorialCompleted)
		{
			Debug.Log("Switching to Idle");
			// Assigned first, so Grab_ExitState (cursor off, right coin and character shown, Reach
			// prompt) runs before the grab object is deactivated, which calls
			// GrabStateMachine.OnDisable and removes its cursor handlers.
			currentState = TutorialStates.Reach;
			tutorialGameObjectList["GrabTutorialSM"].SetActive(false);
			tutorialGameObjectList["GrabTutorialSM"].GetComponent<GrabStateMachine>().enabled = false;
		}
	}
	
	IEnumerator Grab_ExitState() {
		Debug.Log("Exiting grab");
		tutorialGameObjectList["Cursor"].SetActive(false);
		tutorialGameObjectList["RightCoin"].SetActive(true);
		characterModel.SetActive(true);
		tutorialText.text = displayTexts["Reach"];
		currSide = SideToBeTracked.right;
		yield return null;
	}
	
	void Reach_Update () {
		// Right coin first: with the cursor beyond 0.6 of the width and above yMin the character
		// bends toward it. Once the right coin's trigger reports contact, its stud is hidden, its
		// particles play, the left coin appears and tracking moves left.
		if(currSide == SideToBeTracked.right)
		{
			if(inputController.RelativeMousePosition.x > 0.6f)
			{
				if(inputController.RelativeMousePosition.y > yMin)
					{
						bendValue = calculateHandBend(SideToBeTracked.right,1.5f,1.2f);
						character.setBendValue(bendValue);
					}
					
			}
			if(tutorialGameObjectList["RightCoin"].GetComponent<ColliderScript>().isTriggered)
			{
				tutorialGameObjectList["RightCoin"].transform.FindChild("stud").gameObject.SetActive(false);
				tutorialGameObjectList["RightCoin"].GetComponentInChildren<ParticleSystem>().Play();
				tutorialGameObjectList["LeftCoin"].SetActive(true);
				currSide = SideToBeTracked.left;
			}
		}
		else if(currSide == SideToBeTracked.left)
		{
			if(inputController.RelativeMousePosition.x < 0.4f)
			{
				if(inputController.RelativeMousePosition.y > yMin)
					{
						bendValue = calculateHandBend(SideToBeTracked.left,1.5f,1.2f);
						character.setBendValue(bendValue);
					}
					
			}
				// Mirrors the right side below 0.4 of the width; contact with the left coin ends
				// the step with Idle, which starts Reach_ExitState.
				if(tutorialGameObjectList["LeftCoin"].GetComponent<ColliderScript>().isTriggered)
			{
				tutorialGameObjectList["LeftCoin"].transform.FindChild("stud").gameObject.SetActive(false);
				tutorialGameObjectList["LeftCoin"].GetComponentInChildren<ParticleSystem>().Play();
				currentState = TutorialStates.Idle;
			}
		}
	}
	
	/// <summary>
	/// Maps cursor height to a bend around 0.5 as (y - yMin) / yMax + 0.5, flipped for the right
	/// side. With y = 0.7 this is 0.3 / 0.7 + 0.5 ≈ 0.93, returned as ≈ 0.93 on the left and ≈ 0.07
	/// on the right; y = yMin gives 0.5 on both.
	/// </summary>
	private float calculateHandBend(SideToBeTracked side, float scaleX, float scaleY)
	{
		float result = 0f;
		float yReadingToBeUsed = 0f;
		if(side == SideToBeTracked.right)
		{
			yReadingToBeUsed = inputController.RelativeMousePosition.y;
		}
		else
		{
			yReadingToBeUsed = inputController.RelativeMousePosition.y;
		}
						result = (yReadingToBeUsed - yMin)/yMax;
						result += 0.5f;
				if(side == SideToBeTracked.right)
				{
						return 1f - result;
				}
				else
				{
					return result;
				}		
	}
	
	/// <summary>
	/// Runs while the machine sits in Idle: Great for one second, bend reset, three more seconds,
	/// then bonus mode off, lean prompt and right arrow, and Tilthead starts with the right side
	/// expected.
	/// </summary>
	IEnumerator Reach_ExitState() {
		float delay = 3.0f;
		rightHandTutState = TutorialStates.Idle;
		tutorialText.text = displayTexts["Great"];
		
		yield return new WaitForSeconds(1.0f);
		character.setBend(Character.BendPositions.NoBend);
		yield return new WaitForSeconds(delay);
		
		character.SetBonusMode(false);
		tutorialText.text = displayTexts["LeanRight"];
		tutorialGameObjectList["RightArrow"].SetActive(true);
		
		currentState = TutorialStates.Tilthead;
		currSide = SideToBeTracked.right;
	}
	
	void Tilthead_Update () {
		if(inputController.isHeadTracking)
		{
			leanValue = inputController.RelativeHeadPosition.x;
			character.setLeanValue(leanValue);
		}
		// The thresholds apply in order: leanValue at or below 0.2 first switches the prompt and
		// arrow to the left, then at or above 0.8 ends the step; reaching 0.8 first does nothing.
		if(currSide == SideToBeTracked.right && leanValue <= 0.2f )
		{
			tutorialText.text = displayTexts["LeanLeft"];
			tutorialGameObjectList["RightArrow"].SetActive(false);
			tutorialGameObjectList["LeftArrow"].SetActive(true);
			currSide = SideToBeTracked.left;
		}
		else if(currSide == SideToBeTracked.left && leanValue >= 0.8f )
		{
			currentState = TutorialStates.Idle;
		}
	}
	
	/// <summary>
	/// Timed wrap-up while in Idle: Awesome for 1 s, lean reset, 1.5 s more, Completed text for 3
	/// s, then the Completed state, about 5.5 s in all.
	/// </summary>
	IEnumerator Tilthead_ExitState() {
		float delay = 3.0f;
		rightHandTutState = TutorialStates.Idle;
		tutorialText.text = displayTexts["Awesome"];
		tutorialGameObjectList["LeftArrow"].SetActive(false);
		yield return new WaitForSeconds(1.0f);
		character.setLean(Character.LeanPositions.NoLean);
		yield return new WaitForSeconds(delay/2f);
		tutorialText.text = displayTexts["Completed"];
		yield return new WaitForSeconds(delay);
		currentState = TutorialStates.Completed;
	}
	
	IEnumerator Completed_EnterState() {
		// Leaves the tutorial by asking the game controller for its STAGE state.
		Singleton<GameController>.Instance.GoToState(GameController.States.STAGE, true);
		yield return null;
	}
	
	
	
	IEnumerator ChangeStateAfterDelay(float delay, TutorialStates state)
	{
		yield return new WaitForSeconds(delay);
		rightHandTutState = state;
		isChangingState = false;
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
}
