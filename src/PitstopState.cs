/*
 * Runs the pit-stop scene as a game state: it builds its scene objects, makes sure a hovercraft
 * exists and passes each lifecycle call to every object's ObjectManager.
 * InitializeMeImplementation fills stateObjects, and the run, update, render, stop and destroy
 * methods all loop over that list. UpdateMe moves the state from STARTING to STARTED, forwards
 * updates while RUNNING, and while STOPPING waits for the warehouse hovercraft to reach the exit
 * before setting STOPPED. DestroyMeImplementation reports the time spent in the state to analytics
 * and then destroys what it created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HighlightingSystem;

public class PitstopState : GameState
{
	/// <summary>
	/// World used to choose the hovercraft model when no hovercraft exists yet.
	/// </summary>
	public static GameController.Worlds developmentWorld = GameController.Worlds.Earth;

	public GameObject[] statePrefabs;
	public GameObject hovercraftPrefab;
	public SoundsHolder soundsPrefab;

	/// <summary>
	/// Holds Time.time at initialization; DestroyMeImplementation replaces it with the elapsed
	/// seconds.
	/// </summary>
	float guaPitStopStayTime;

	List<GameObject> stateObjects;

	Hud hud;
	SoundsHolder sounds;
	WarehouseHovercraft warehouseHovercraft;
	UICamera UI3DCamera;
	UICamera UI2DCamera;
 	float timeRemaining = 60f; // 1 minute

	protected override IEnumerator InitializeMeImplementation ()
	{
		guaPitStopStayTime = Time.time;
		stateObjects = new List<GameObject> ();

		foreach (GameObject prefab in statePrefabs) {
			// In development mode every prefab entry adds the same ObjectManager object already in
			// the scene, so the list holds one duplicate per prefab and the scene must contain an
			// ObjectManager.
			if (Singleton<GameController>.Instance.developmentState != GameController.States.OFF) {
				stateObjects.Add(FindObjectOfType<ObjectManager>().gameObject);
			} else {
				stateObjects.Add ((GameObject)GameObject.Instantiate (prefab));
			}
		}

		// Each entry needs an ObjectManager on its root; if several hold a WarehouseHovercraft,
		// the last one found is kept for the exit check in UpdateMe.
		foreach (GameObject customObject in stateObjects) {
			customObject.GetComponent<ObjectManager> ().InitializeMe ();

			if (customObject.GetComponentInChildren<WarehouseHovercraft>()) {
				warehouseHovercraft = customObject.GetComponentInChildren<WarehouseHovercraft>();
			}
		}

		sounds = (SoundsHolder)GameObject.Instantiate (soundsPrefab);       

		// Relies on the instantiated prefab becoming the Hovercraft singleton, because the next
		// lines read Singleton<Hovercraft>.Instance; the model is assigned before StartMe.
		if (!Singleton<Hovercraft>.hasInstance) {
			GameObject.Instantiate (hovercraftPrefab);

			HovercraftModel model = Singleton<ModuleManager>.Instance.GetHovercraftModel(PitstopState.developmentWorld);
			Singleton<ModuleManager>.Instance.GetHovercraftInstance();
			Singleton<Hovercraft>.Instance.HoverCraftModelObj = model;
			Singleton<Hovercraft>.Instance.StartMe();
			Singleton<Hovercraft>.Instance.GoToPosition(Vector3.zero, Quaternion.identity);
			yield return new WaitForSeconds(0);
		}

		// Runs for both a new and an existing hovercraft, turning off smoke at index 0 and the jet
		// beams.
		Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(0, FireSparkSmokeController.FxSystem.Smoke, false);
		Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateJetBeams(false);

		// Development mode fits the first level-1 booster, shield and wing of the homeworld; an
		// empty module list makes the [0] index throw.
		if (Singleton<GameController>.Instance.developmentState != GameController.States.OFF) {
            Module moduleToAdd = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld,ModuleManager.ModuleType.Booster,ModuleManager.Levels.LEVEL_1)[0];
            moduleToAdd.StartMe();
            Singleton<Hovercraft>.Instance.AddModule(Hovercraft.ModulePositions.BACK_BOTTOM_LEFT, moduleToAdd);

            moduleToAdd = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld,ModuleManager.ModuleType.Shield,ModuleManager.Levels.LEVEL_1)[0];
            moduleToAdd.StartMe();
            Singleton<Hovercraft>.Instance.AddModule(Hovercraft.ModulePositions.BACK_TOP_RIGHT, moduleToAdd);

            moduleToAdd = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld,ModuleManager.ModuleType.Wing,ModuleManager.Levels.LEVEL_1)[0];
            moduleToAdd.StartMe();
            Singleton<Hovercraft>.Instance.AddModule(Hovercraft.ModulePositions.FRONT_LEFT, moduleToAdd);
				
			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(0, FireSparkSmokeController.FxSystem.Sparks, true);
			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(0, FireSparkSmokeController.FxSystem.Fire, true);

			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(3, FireSparkSmokeController.FxSystem.Sparks, true);
			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(3, FireSparkSmokeController.FxSystem.Fire, true);
			
			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(5, FireSparkSmokeController.FxSystem.Sparks, true);
			Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFX(5, FireSparkSmokeController.FxSystem.Fire, true);
		}

		// The occluder is added only when missing, so entering the state again does not stack
		// copies.
		if (Singleton<Character>.hasInstance) {
			HighlighterOccluder highlighterOccluder = Singleton<Character>.Instance.GetComponent<HighlighterOccluder>();
			
			if (highlighterOccluder == null) {
				Singleton<Character>.Instance.gameObject.AddComponent<HighlighterOccluder>();
			}
		}
		yield return new WaitForSeconds(0);
	}

	public override void StartMeImplementation ()
	{

	}

	public override void RunImplementation ()
	{
		foreach (GameObject stateObject in stateObjects) {
			stateObject.GetComponent<ObjectManager> ().StartMe ();
		}

		RenderSettings.ambientLight = new Color(0.2f,0.2f,0.2f);

		// Clears bit 0, the Default layer, so a mask of 1111 becomes 1110; UpdateMe sets the bit
		// again once stopping finishes.
		Singleton<GameCamera>.Instance.MyCamera.cullingMask &= ~(1 << 0); // render off default layer
		Singleton<GameCamera>.Instance.MyCamera.clearFlags = CameraClearFlags.Depth;

		Singleton<Hovercraft>.Instance.GoToPosition (Vector3.zero, Quaternion.identity);
		Singleton<Hovercraft>.Instance.UpdateMe ();

		foreach (GameObject stateObject in stateObjects) {
			stateObject.GetComponent<ObjectManager> ().Run ();
		}

		Singleton<SoundManager>.Instance.PlayAudio (sounds, 0);

		if(Singleton<Character>.hasInstance){
			Singleton<Character>.Instance.Idle();

			Singleton<Character>.Instance.ActivateFaceLight(true);

			Singleton<Character>.Instance.SetDefaultMimic();
		}

		foreach (GameObject stateObject in stateObjects) {
			UICamera[] UICameras = stateObject.GetComponentsInChildren<UICamera>(true);
            
			// The true argument includes inactive cameras; the last camera found on each UI layer
			// is the one kept.
			foreach (UICamera UICamera in UICameras) {		
					UICamera.gameObject.SetActive(true);

                    if (UICamera.gameObject.layer == LayerMask.NameToLayer("UI2D")) {
						UI2DCamera = UICamera;
                    } else if (UICamera.gameObject.layer == LayerMask.NameToLayer("UI3D")) {
						UI3DCamera = UICamera;
                    }
			}
		}		
	}

	public override void AtomicUpdateMe ()
	{

	}

	public override void UpdateMe ()
	{
		// RUNNING is set outside this class; this method only moves STARTING to STARTED.
		if (state == GameStateStates.STARTING) {
			state = GameStateStates.STARTED;
		} 

		if (state == GameStateStates.RUNNING) {
			foreach (GameObject stateObject in stateObjects) {
				stateObject.GetComponent<ObjectManager> ().UpdateMe ();
			}
		}
		
		// The hovercraft keeps updating every frame until warehouseHovercraft reports the exit,
		// which needs a WarehouseHovercraft to have been found during initialization.
		if (state == GameStateStates.STOPPING) {
			if (warehouseHovercraft.reachedExit) {
				Singleton<SoundManager>.Instance.StopAudio (sounds, 0);
				state = GameStateStates.STOPPED;

				foreach (GameObject stateObject in stateObjects) {
					stateObject.GetComponent<ObjectManager> ().StopCameras ();
				}

				Singleton<GameCamera>.Instance.MyCamera.cullingMask |= 1 << 0;
			}

			Singleton<Hovercraft>.Instance.UpdateMe ();
		
		}			
	}
	
	public override void RenderMe (float sizeFactor)
	{
		foreach (GameObject stateObject in stateObjects) {
			stateObject.GetComponent<ObjectManager> ().RenderMe (sizeFactor);
		}
	}
	
	public override void StopMeImplementation ()
	{
		foreach (GameObject stateObject in stateObjects) {
			stateObject.GetComponent<ObjectManager> ().StopMe ();
		}
	}

	protected override IEnumerator DestroyMeImplementation ()
	{
		// The elapsed time is cut to whole seconds, so 42.9 is sent as 42.
		guaPitStopStayTime = Time.time - guaPitStopStayTime;
		Singleton<Analytics>.Instance.Messages.PitStopStay((int)guaPitStopStayTime);


		// Yields after each Destroy so the objects are removed over several frames; in development
		// mode every entry is the same scene object.
		foreach (GameObject warehouseObject in stateObjects) {
			Destroy (warehouseObject);
			yield return new WaitForSeconds (0f);
		} 

		// Guards against destroy running when initialization never created the sounds object.
		if (sounds != null) {
			Destroy (sounds.gameObject);
		}


	}
}
