/*
 * Makes one component act as a continue button or a back button, chosen by its GameObject tag.
 * Continue in STAGE runs GoToNextState, which replaces the racer singleton, stores its
 * configuration in the selected save slot and moves on. Continue in SHOWROOM runs
 * AcceptChassisAndContinue, which builds the hovercraft from that world's stored configuration or
 * from a fresh level-1 one. Back goes to nextState, or for first-time players to
 * nextState_FirstTimePlayer, and tears down the racer or hovercraft being left. The slot is
 * written to disk only off the first-time path. Each coroutine waits for end of frame between
 * destroying and rebuilding.
 */
using UnityEngine;
using System.Collections;

public class BackAndContinueButton : MyMonoBehaviour
{
	public GameController.States nextState;
	/// <summary>
	/// Target used instead of nextState while LoadingState.FirstTimePlayer is true; the back
	/// handler may overwrite it at runtime.
	/// </summary>
	public GameController.States nextState_FirstTimePlayer;
		
	public override void StartMe()
	{

	}
	public override void UpdateMe()
	{

	}
	public override void RenderMe(float sizeFactor)
	{

	}
	
    public void OnClick()
	{
		if (this.gameObject.tag == "ContinueButton")
		{
			SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);
			// Continue does nothing unless the shown team and the chosen racer's world, or the hoverboard, are
			// unlocked.
			if (GameController.Instance.CurrentState == GameController.States.STAGE 
				&& CharacterManager.Instance.unlockTable.worlds[SelectCharacter.selectedWorldIndex] == true
				&& CharacterManager.Instance.unlockTable.worlds[SelectCharacter.selectedCharacterIndex % 4] == true)
			{
				StartCoroutine(GoToNextState());
			}
			else if (GameController.Instance.CurrentState == GameController.States.SHOWROOM 
				&& ModuleManager.Instance.allHovercraftStatus.worlds[SelectHoverboard.selectedHoverboardIndex] == true)
			{
				StartCoroutine(AcceptChassisAndContinue());
			}
		}
		else if (this.gameObject.tag == "BackButton")
		{
			SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.BACK);
			
			if (LoadingState.FirstTimePlayer == true)
			{
				// After the slot is cleared, if all four save slots are empty, back leads to
				// MAINMENU instead of LOADING. The field keeps that new value for later clicks.
				if (nextState_FirstTimePlayer == GameController.States.LOADING)
				{
					SaverLoader.Instance.SelectedSlot.Clear();
					if(SaverLoader.Instance.AllSlots[0].IsEmpty && SaverLoader.Instance.AllSlots[1].IsEmpty && SaverLoader.Instance.AllSlots[2].IsEmpty && SaverLoader.Instance.AllSlots[3].IsEmpty)
					   {
						 nextState_FirstTimePlayer = GameController.States.MAINMENU;
					   }
					
				}
				GameController.Instance.GoToState(nextState_FirstTimePlayer, true);
				
				// GoToState only begins the switch, so CurrentState is still the state being
				// left: leaving STAGE drops the racer, leaving SHOWROOM the hovercraft.
				if (GameController.Instance.CurrentState == GameController.States.STAGE)
				{
					if (Character.hasInstance)
					{
						GameObject.Destroy(Character.Instance.gameObject);
						GameObject.Destroy(Character.Instance);
					}
					// Leaving STAGE this way also ends the first-time path, so later clicks use
					// nextState.
					LoadingState.FirstTimePlayer = false;
				}
				else if (GameController.Instance.CurrentState == GameController.States.SHOWROOM)
				{
					if (Hovercraft.hasInstance)
					{
						GameObject.Destroy(Hovercraft.Instance.gameObject);
						GameObject.Destroy(Hovercraft.Instance);
					}
				}
			}
			else
			{
				GameController.Instance.GoToState(nextState, true);
			}
		}
	}	
		
		
		
		private IEnumerator GoToNextState()
		{
			// if already has a character remove it
			if (Character.hasInstance)
			{
				// DestroyImmediate removes the old racer at once, and the frame wait lets it clear
				// before GetCharacter creates the one that Character.Instance then refers to.
				DestroyImmediate(Character.Instance.gameObject);
			}
			yield return new WaitForEndOfFrame();
		
		
			// instantiate character model and initialize it
			Character characterModel = CharacterManager.Instance.GetCharacter(SelectCharacter.selectedCharacterIndex);
	
			// Moves the new racer to layer 0 and parks it far from the origin at (10000, 0,
			// 10000).
			NGUITools.SetLayer(Character.Instance.gameObject, 0);
			Character.Instance.StartMe();
			
			Character.Instance.gameObject.transform.position = new Vector3(10000.0f,0.0f,10000.0f);
			
			// wait untill character is fully instantiated
			yield return new WaitForEndOfFrame();
		
			// save
			SaverLoader.Instance.SelectedSlot.Character = Character.Instance.Configuration;
			// On the first-time path the configuration stays only in the in-memory slot.
			if (LoadingState.FirstTimePlayer == false)
			{
				SaverLoader.Instance.SelectedSlot.Save();
			}
			
			// go to next state
			if (LoadingState.FirstTimePlayer == true)
			{
				GameController.Instance.GoToState(nextState_FirstTimePlayer, true);
			}
			else
			{
				GameController.Instance.GoToState(nextState, true);
			}
		}
		
		private IEnumerator AcceptChassisAndContinue()
	{
		Debug.Log ("moving to warehouse");
		
		// The hoverboard index doubles as a world index into the slot's HovercraftConfigurations
		// array.
		GameController.Worlds selectedWorld = (GameController.Worlds)SelectHoverboard.selectedHoverboardIndex;
		HovercraftModel model;
		
		
		// use the saved modules of this selection
		if(SaverLoader.Instance.SelectedSlot.HovercraftConfigurations[(int)selectedWorld] != null)
		{
			model = ModuleManager.Instance.GetHovercraftModel( SaverLoader.Instance.SelectedSlot.HovercraftConfigurations[(int)selectedWorld]);

		 	ModuleManager.Instance.GetHovercraftInstance();
			Hovercraft.Instance.HoverCraftModelObj = model;
			
			
		}
		// if this is the first time we initialize a hovercraft with this selection
		else
		{
				
		
		model = ModuleManager.Instance.GetHovercraftModel(selectedWorld);
	
		// add a hovercraft (which nicely sets itself as an instance too)
		ModuleManager.Instance.GetHovercraftInstance();
		Hovercraft.Instance.HoverCraftModelObj = model;
		Hovercraft.Instance.hoverCraftModel.initializeModules(ModuleManager.Levels.LEVEL_1);
		
		// save hovercraft selection
		SaverLoader.Instance.SelectedSlot.HovercraftConfigurations[(int)selectedWorld] = Hovercraft.Instance.Configuration;
		
		}
		// Placed at (1000, 0, 0) until the frame wait and StartMe, then moved to the origin.
		Hovercraft.Instance.GoToPosition(new Vector3(1000,0,0),Quaternion.identity);
		
		// wait untill hovercraft is fully instantiated
		yield return new WaitForEndOfFrame();
			
		// set visual effects
		Hovercraft.Instance.StartMe();
		Hovercraft.Instance.GoToPosition(Vector3.zero, Quaternion.identity);
		
		// save
		SaverLoader.Instance.SelectedSlot.Hovercraft = Hovercraft.Instance.Configuration;
		if (LoadingState.FirstTimePlayer == false)
			{
				SaverLoader.Instance.SelectedSlot.Save();
			}
			
		if (LoadingState.FirstTimePlayer == true)
			{
				GameController.Instance.GoToState(nextState_FirstTimePlayer, true);
			}
			else
			{
				GameController.Instance.GoToState(nextState, true);
			}
	}
		
		/// <summary>
		/// Builds the hovercraft through Hovercraft.InitHovercraft, waits a frame, then enters
		/// WORMHOLE with RACE as the wormhole's target and a hovercraft re-init flag set.
		/// </summary>
		private IEnumerator AcceptChassisAndContinue_FirstTime()
	{
		Debug.Log ("First race ever started");
		Hovercraft.InitHovercraft();
		
		yield return new WaitForEndOfFrame();
		
		GameController.Instance.GoToState(GameController.States.WORMHOLE,true);
		WormholeState.stateToGoTo = GameController.States.RACE;
		WormholeState.reInitHovercraft = true;
	}
	
	private void OnEnable ()
	{
		// The back button is visible only while the player is on the first-time path.
		if (this.gameObject.tag == "BackButton")
		{
			this.gameObject.SetActive(LoadingState.FirstTimePlayer);
		}		
	}	
}
