/*
 * Checks the startup configuration before the game begins. While RUNNING, each UpdateMe turns the
 * result of NetworkController's check into a KillSwitchStateStates value. Only ALL_GOOD goes on to
 * the intro video. Every other result except STILL_CHECKING stores an index in
 * KillSwitchController.killSwitchIndex and may call CheckUpdate. InitializeMeImplementation has to
 * finish before StartMeImplementation, which reads the instantiated objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KillSwitchState : GameState
{

	public enum KillSwitchStateStates
	{
		STILL_CHECKING = 0, // still checking...
		KILLED = 1,
		CAN_UPDATE = 2, 
		HAVE_TO_UPDATE = 3, 
        NO_REALSENSE = 4, 
		ALL_GOOD = 5, 
	} 


	KillSwitchStateStates currentstate;

	public KillSwitchStateObjects killSwitchStateObjectsPrefab;

	public KillSwitchStateObjects killSwitchStateObjects;

	private NetworkController networkController;
		

	KillSwitchController killswitchcontroller;

	protected override IEnumerator InitializeMeImplementation() 
	{
		yield return new WaitForSeconds(0);
		// Instantiated after waiting a frame; StartMeImplementation reads killSwitchController
		// from this object.
		killSwitchStateObjects = Instantiate(killSwitchStateObjectsPrefab) as KillSwitchStateObjects;
	}

	public override void StartMeImplementation()
	{
		// Starting sets Live mode, so the Test-only number key overrides below do nothing unless
		// Mode is changed to Test afterwards.
		GameController.Instance.Mode = GameController.ReleaseMode.Live;

		networkController = NetworkController.Instance;

		killswitchcontroller = killSwitchStateObjects.killSwitchController;

		currentstate = KillSwitchStateStates.STILL_CHECKING;
		killSwitchStateObjects.StartMe();

	}

		
	public override void RunImplementation()
	{

	}

	public override void UpdateMe()
	{
		// Here the transition between the states start
		if (state == GameState.GameStateStates.STARTING)
		{
			state = GameState.GameStateStates.STARTED;
		}

		if (state == GameState.GameStateStates.RUNNING)
		{
			if (networkController.finishedCheck) {
				// Checks run in priority order: missing RealSense (only in Live mode), then the
				// kill switch, then MinimumVersion above 1, then CurrentVersion above 1. For
				// example, with no kill switch, MinimumVersion 1 and CurrentVersion 1.5, the
				// result is CAN_UPDATE.
				if (InputController.Instance.InputMode == InputController.InputModes.NO_REALSENSE && GameController.Instance.Mode == GameController.ReleaseMode.Live)
				{
					currentstate = KillSwitchStateStates.NO_REALSENSE;
				}
				else if (networkController.configuration.KillSwitch)
				{
					currentstate = KillSwitchStateStates.KILLED;
				}
				else if (networkController.configuration.MinimumVersion > 1f)
				{
					currentstate = KillSwitchStateStates.HAVE_TO_UPDATE;
				}
				else if (networkController.configuration.CurrentVersion > 1f)
				{
					currentstate = KillSwitchStateStates.CAN_UPDATE;
				}
				else
				{
					currentstate = KillSwitchStateStates.ALL_GOOD;
				}
					
			} else {
				// Until the network check finishes, the result stays STILL_CHECKING, which does
				// nothing in the switch below.
				currentstate = KillSwitchStateStates.STILL_CHECKING;
			}

			// Test overrides are applied in key order, so if several keys are held, the last one
			// checked (Alpha5) wins.
			if (Input.GetKey(KeyCode.Alpha1) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
				currentstate = KillSwitchStateStates.ALL_GOOD ;
			}

			if (Input.GetKey(KeyCode.Alpha2) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
				currentstate = KillSwitchStateStates.CAN_UPDATE ;
			}

			if (Input.GetKey(KeyCode.Alpha3) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
				currentstate = KillSwitchStateStates.HAVE_TO_UPDATE ;
			}

			if (Input.GetKey(KeyCode.Alpha4) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
				currentstate = KillSwitchStateStates.KILLED ;
			}

			if (Input.GetKey(KeyCode.Alpha5) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
				currentstate = KillSwitchStateStates.NO_REALSENSE ;
			}


			// Here the actuall GameState

			killSwitchStateObjects.AllVisible(true);

			switch (currentstate)
			{
			case KillSwitchStateStates.ALL_GOOD:
					killSwitchStateObjects.AllVisible(false);

				gameController.GoToState (GameController.States.INTROVIDEO,true);
					// The index order differs from the enum values; for example, ALL_GOOD is 5 in
					// the enum but index 0.
					KillSwitchController.killSwitchIndex = 0;
					
					if (KillSwitchController.checkUpdate) {
						killswitchcontroller.CheckUpdate();
					}
					break;
				case KillSwitchStateStates.CAN_UPDATE:
					KillSwitchController.killSwitchIndex = 1;
					
					if (KillSwitchController.checkUpdate) {
						killswitchcontroller.CheckUpdate();
					}
					
					break;
				case KillSwitchStateStates.HAVE_TO_UPDATE:
					KillSwitchController.killSwitchIndex = 2;
					
					if (KillSwitchController.checkUpdate) {
						killswitchcontroller.CheckUpdate();
					}
					break;
				
				case KillSwitchStateStates.KILLED :
					KillSwitchController.killSwitchIndex = 3;
					
					if (KillSwitchController.checkUpdate) {
						killswitchcontroller.CheckUpdate();
					}
					break;

            case KillSwitchStateStates.NO_REALSENSE:
                    KillSwitchController.killSwitchIndex = 4;

                    if (KillSwitchController.checkUpdate)
                    {
                        killswitchcontroller.CheckUpdate();
                    }
                    break;
				
				case KillSwitchStateStates.STILL_CHECKING :
					break;
			}
					
		}
		// Here's the transition between the states
		if (state == GameState.GameStateStates.STOPPING)
		{
			state = GameState.GameStateStates.STOPPED;
		}

		// The objects are updated on every frame, whatever the state.
		killSwitchStateObjects.UpdateMe();
	}

	public override void StopMeImplementation()
	{
		

	}

	public override void AtomicUpdateMe()
	{
		
	}

	public override void RenderMe(float sizefactor)
	{
		killSwitchStateObjects.RenderMe(sizefactor);
	}
	
	protected override IEnumerator DestroyMeImplementation()
	{
		yield return new WaitForSeconds(0);
	
		Destroy(killSwitchStateObjects.gameObject);
	}

}
