using UnityEngine;
using System.Collections;

public class RaceTrack : Singleton<RaceTrack>
{
	public RaceTrackPath raceTrackPath;
	
	
	private WorldAssetHolder assets;
	

	// add pefab for pause gui
	public GameObject pauseGUI;


	//prefab to replace ui
	public PauseMenuButtonController pause;

	//add the prefab of the game over gui here
	public GameObject gameOverGUI;


	//Tutorial hand prefab to instantiate later on
	public TutorialNgui tutorialHandPrefab;

	public CameraHelpOperator headTrackingHelp;
	public GameObject headLost;
	//set in the prefeb of racetrack
	public SettingsMenuButtonController settings;

	//private tutorial which will be referenced to unstatiated tutorial
	private TutorialNgui tutorialHand;
	
	
	public TutorialNgui tutorialHeadprefab;
	private TutorialNgui tutorialHead;
	/// <summary>
	/// this is a debug thing to be set in inspector
	/// </summary>
	public RaceTrackPosition[] thingsToStopForDebgingwithD;

	private bool callVideo;
	private RaceState raceState;

	public override void StartMe()
	{
		// Track width in world units, fixed at 40 on start.
		Width = 40;
		GameTime.TimeFactor = 1;		
		
		// Speed should be set for the game somewhere here
		raceTrackPath.Speed = 2;

		this.raceState = (RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE];


		raceTrackPath.StartMe ();
		settings.StartMe();
	}
	
	public float Width { get; private set; }
	
	public override void UpdateMe()
	{
		raceTrackPath.UpdateMe ();

		//show the pause gui while the game is paused
		if (GameTime.TimeFactor != 0) {
			// Skipped while time is frozen at 0, so the head-lost freeze never raises the pause
			// menu.
			pauseGUI.SetActive (GameTime.Paused);
		}
		
		//debug: make single objects stop

		if(Input.GetKeyDown(KeyCode.D)&&Singleton<GameController>.Instance.Mode==GameController.ReleaseMode.Test&&thingsToStopForDebgingwithD!=null&&thingsToStopForDebgingwithD.Length>0){
			//negate
			if(thingsToStopForDebgingwithD[0].PersonalSpeed==0){
				foreach(var raceTrackPosition in thingsToStopForDebgingwithD){
					raceTrackPosition.PersonalSpeed = 1;
				}
			}else{
				foreach(var raceTrackPosition in thingsToStopForDebgingwithD){
					raceTrackPosition.PersonalSpeed = 0;
				}
			}
		}


		// Head tracking loss is ignored during the explosion ending so the crash sequence can
		// finish.
		if(!Singleton<InputController>.Instance.isHeadTracking && this.raceState.currentRaceType != RaceState.RaceTypes.ENDING_EPIC_EXPLOSION){
			if(!GameTime.Paused && !pauseGUI.activeSelf){
							
					//we terminted when the headlost is not active and there are no reference issues
					if(!callVideo && headLost != null && !headLost.activeSelf){
						//start the timer for the video
						StartCoroutine(VideoEnabler());
						headLost.SetActive(true);

						GameTime.TimeFactor = 0;
					}else if(headTrackingHelp.gameObject.activeSelf && callVideo){
						//the video is showing
						headLost.SetActive(false);

						GameTime.TimeFactor = 0;
					}
					
					//in between times the video is showing and tracking state is inactive
					if(callVideo && headTrackingHelp!=null && !headTrackingHelp.gameObject.activeSelf){
						headTrackingHelp.gameObject.SetActive(true);
					}

						
				}
		}

		else if(!callVideo && headLost!=null && headLost.activeSelf){
			// Tracking came back before the video: resume at normal speed.
			Resume(1);
		}else if(callVideo && headTrackingHelp!=null && headTrackingHelp.playerFound && headTrackingHelp.gameObject.activeSelf){
			Resume(1);
		}


		//pause behaviour for the tutorial
		if(GameTime.Paused && tutorialHead==null && tutorialHand==null){
			// A paused game with no tutorial is resumed here at once, so the pause path for the
			// tutorials is only reachable while one exists.
			Resume(1);
		}else if(GameTime.Paused){
			//if the tutorial isn't null
			if (tutorialHead != null) {
				tutorialHead.GetComponent<TutorialNgui>().Stop();
				//these two things can occur
				Resume(.01f);
			}
			
			if (tutorialHand != null) {
				tutorialHand.GetComponent<TutorialNgui>().Stop();
				//these two things can occur
				Resume(.01f);
			}
		}else if(tutorialHead!=null && !tutorialHead.running){
			tutorialHead.StartMe();
		}else if(tutorialHand != null && !tutorialHand.running){
			tutorialHand.StartMe();
		}

		
		//Tutorial instatiate
		if (Singleton<InputController>.Instance.isHeadTracking) {
			RaceState raceState = (RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE];
			

			//we rechekc if game is started
			if(raceState.state == GameState.GameStateStates.RUNNING){
			
			//And if we have first time plawyer and the tutorial has not been seen
			if (Statistics.Get (Statistics.StatisticsEntry.TutorialOne)<1 && LoadingState.FirstTimePlayer){
					//instatiate the tutorial
					tutorialHead = (TutorialNgui)Object.Instantiate (tutorialHeadprefab);
					//start it
					tutorialHead.StartMe ();
					
					//set to 1? Ie seen
					Statistics.Set (Statistics.StatisticsEntry.TutorialOne,1);
			}
			
			
			//Tutorial instatiate second one ramp
			if (Statistics.Get (Statistics.StatisticsEntry.RampTaken)==1 && Statistics.Get (Statistics.StatisticsEntry.TutorialTwo)<=0 && LoadingState.FirstTimePlayer) {
				//instatiate the tutorial
				tutorialHand = (TutorialNgui)Object.Instantiate (tutorialHandPrefab);
				//start it
				tutorialHand.StartMe ();
				//set to seen?
				Statistics.Set (Statistics.StatisticsEntry.TutorialTwo,1);
				
			}
			}
		}




		if (settings != null) {
		  if(settings.startScroll){
			settings.UpdateMe();
		  }
		}

		if (tutorialHead !=null) {
			tutorialHead.UpdateMe();
		}

		if (tutorialHand !=null) {
			tutorialHand.UpdateMe();
		}
	}

	public void Resume(float timeFactor){
		GameTime.TimeFactor = timeFactor;
		headLost.SetActive(false);
		headTrackingHelp.gameObject.SetActive(false);
		callVideo = false;
		
		// Also cancels a pending VideoEnabler, so an old 10 s timer cannot switch to the video
		// after resuming.
		StopAllCoroutines();
	}
	
	public void EnableVideo(){
		callVideo = true;
	}

	private IEnumerator VideoEnabler(){
		// After 10 s without tracking, playerFound is cleared so the video stays until the help
		// operator finds the player again.
		yield return new WaitForSeconds(10.0f);
		
		headTrackingHelp.playerFound = false;
		callVideo = true;
	}


	public override void RenderMe(float sizefactor)
	{
		raceTrackPath.RenderMe (sizefactor);
		//render tutorial
		if(tutorialHead!=null && !GameTime.Paused){
			tutorialHead.RenderMe(sizefactor);
		}
		if (tutorialHand != null && !GameTime.Paused) {
			tutorialHand.RenderMe(sizefactor);
		}
	}
		
	public void activateGameOverGUI(){
		gameOverGUI.SetActive(true);

	}
	public void deactivateGameOverGUI(){
		gameOverGUI.SetActive(false);
	}
	


}
