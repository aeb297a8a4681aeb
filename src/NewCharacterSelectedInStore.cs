/*
 * Drives the store's character-select screen. Instances tagged Button act as the start button and
 * the others as team slots. A slot click stores its world in the static selectedIndex, marks a
 * character chosen, resets the four model rotations, moves the outline, dims the lights and moves
 * the spotlight over. The start button reacts only once a character is chosen: hover sets
 * startButtonIndex to 1, leaving sets it to 0 and pressing sets it to 2. Its click builds the
 * racer and asks StageInStoreState to move on.
 */
using UnityEngine;
using System.Collections;

public class NewCharacterSelectedInStore : ButtonProgress
{
		public GameController.Worlds selectedHomeworld;
		public GameObject continueButton;
		public static bool characterSelectedOrNot = false;
		public GameObject[] outlineObjects = new GameObject[2];
		/// <summary>
		/// -1 means no slot has been chosen yet, so there is no previous outline to clear.
		/// </summary>
		public static int selectedIndex = -1;
		public static StageCharacter closeUpCharacter;
		
		public GameObject spotlight;	
		public Material outlineShader;
		public GameObject directionalLight;
		
		public override void OnEnter()
		{
		
		}
		public override void OnExit()
		{

		}
	
	
 
		
		public void OnHover(bool isOver)
		{
		if(gameObject.tag == "Button")
		{
		if(isOver)
		{if(characterSelectedOrNot)
			{StageInStoreState.startButtonIndex = 1;}
		}
			else
			 {
				if(characterSelectedOrNot)
				 { StageInStoreState.startButtonIndex = 0;}
			}
		}
		}
		 public void OnPress(bool isPressed)
		{		
		if(gameObject.tag == "Button")
		{ if (isPressed)
			{
				if(characterSelectedOrNot)
				 { StageInStoreState.startButtonIndex = 2;}
			}	 
		}
		}
		 public void OnClick()
		{
		 	Debug.Log("click");
		
		if(gameObject.tag == "Button")
		{  if(characterSelectedOrNot)
			{		FinishedLoading();}
				
		}
		else
		{ 

		directionalLight.light.intensity = 0.1f;	
		StageInStoreState.startButtonIndex = 0;
		characterSelectedOrNot = true;
		
		for(var i = 0; i < 4; i++){
		var character = GameObject.Find("State_StageInStore(Clone)").GetComponent<StageInStoreState>().loadedmodels[i];
		character.transform.localRotation = Quaternion.identity;
		// Every model is reset to identity and then turned 90 degrees about Y.
		character.transform.Rotate(0,90,0);}
			
		if(selectedIndex != -1)
		{
		var previousCharacter = GameObject.Find("State_StageInStore(Clone)").GetComponent<StageInStoreState>().loadedmodels[selectedIndex];
		previousCharacter.GetComponent<StageCharacter>().ChangeOutline(1);
		}
			
		
		var selectedCharacter =GameObject.Find("State_StageInStore(Clone)").GetComponent<StageInStoreState>().loadedmodels[(int)selectedHomeworld];
		selectedCharacter.GetComponent<StageCharacter>().ChangeOutline(0);								
		
		selectedIndex = (int)selectedHomeworld;
		RenderSettings.ambientLight = new Color(0.23529412f,0.23529412f,0.23529412f);
		spotlight.transform.parent = this.gameObject.transform;
        iTween.MoveTo(spotlight,this.gameObject.transform.position + new Vector3(-1.5f,20,13),0.6f);
		}
		}

		
		 public override void FinishedLoading()
	{
		StartCoroutine(AcceptCharacterAndContinue());
		// StartCoroutine runs only up to the first yield, so the ambient light resets after the
		// old racer is destroyed but before the new one is built.
		RenderSettings.ambientLight = Color.white;
	}
	
	private IEnumerator AcceptCharacterAndContinue()
	{
		// if already has a character remove it
		if (Character.hasInstance)
		{
			DestroyImmediate(Character.Instance.gameObject);
		}
		yield return new WaitForEndOfFrame();
			
		// instantiate character model and initialize it
		CharacterManager.Instance.GetCharacter((GameController.Worlds)selectedIndex,GameController.Gender.Male);
		NGUITools.SetLayer(Character.Instance.gameObject, 0);
		Character.Instance.StartMe();
		
		// wait untill character is fully instantiated
		yield return new WaitForEndOfFrame();
			
		// go to next state
		StageInStoreState stageInStore = (StageInStoreState)GameController.Instance.states[(int)GameController.States.STAGEINSTORE];
		stageInStore.GoToTargetStateWhenCharacterSelected();		
	}

}
