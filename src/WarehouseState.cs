/*
 * Runs the warehouse scene: builds its object managers, places the hovercraft and character, and
 * forwards every lifecycle call to each manager. Initialization collects the scene's UI cameras
 * and the WarehouseHovercraft, which later signals the exit. Running switches the game camera to
 * draw only depth-cleared content and fades a full-screen box from opaque toward clear. Stopping
 * waits until the hovercraft reports reachedExit before reporting STOPPED and restoring the
 * camera. In test mode, number keys add modules and jump to a race through the wormhole state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HighlightingSystem;

public class WarehouseState : GameState
{
  /// <summary>
  /// Not read or written by any code in this class.
  /// </summary>
  int originalCullingMask;

  public GameObject[] statePrefabs;
  List<GameObject> stateObjects;

  public SoundsHolder soundsPrefab;
  SoundsHolder sounds;

  WarehouseHovercraft warehouseHovercraft;

  /// <summary>
  /// Holds the start time until DestroyMeImplementation turns it into the elapsed seconds spent in
  /// the warehouse.
  /// </summary>
  float guaWarehouseStayTime;

  UICamera UI3DCamera;
  UICamera UI2DCamera;

  /// <summary>
  /// Alpha of the full-screen fade box: 1 fully covers the scene, easing toward 0 in UpdateMe.
  /// </summary>
  public float fadeProgress = 1f;
  public GUIStyle fadestyle = new GUIStyle();



  protected override IEnumerator InitializeMeImplementation()
  {
    guaWarehouseStayTime = Time.time;

    stateObjects = new List<GameObject>();
    foreach(GameObject prefab in statePrefabs)
    {
      // Outside OFF, every prefab slot reuses the one ObjectManager already in the scene, so the
      // list may hold the same object several times.
      if(Singleton<GameController>.Instance.developmentState != GameController.States.OFF)
      {
        stateObjects.Add(GameObject.FindObjectOfType<ObjectManager>().gameObject);
      }
      else
      {
        stateObjects.Add((GameObject)GameObject.Instantiate(prefab));
      }
    }

    foreach(GameObject customObject in stateObjects)
    {
      if(customObject.GetComponentInChildren<WarehouseHovercraft>() != null)
      {
        warehouseHovercraft = customObject.GetComponentInChildren<WarehouseHovercraft>();
      }

      // Passing true also finds cameras on inactive objects, which are then switched on. When
      // several objects hold cameras on the same layer, the last one found is kept.
      UICamera[] UiCameras = customObject.GetComponentsInChildren<UICamera>(true);

      foreach(UICamera uicamera in UiCameras)
      {
        uicamera.gameObject.SetActive(true);

        if(uicamera.gameObject.layer == 9)//UI2D
        {
          UI2DCamera = uicamera;
        }
        else if(uicamera.gameObject.layer == 10)//UI3D
        {
          UI3DCamera = uicamera;
        }
      }
    }

    foreach(GameObject customObject in stateObjects)
    {
      // Every entry in stateObjects must carry an ObjectManager; the same requirement applies to
      // each later loop that calls GetComponent<ObjectManager>().
      customObject.GetComponent<ObjectManager>().InitializeMe();
    }

    if(Singleton<GameController>.Instance.developmentState != GameController.States.OFF)
    {
      Debug.Log("Setting up character in development state");
      // Runs here only outside OFF; RunImplementation calls both methods again, and each one
      // creates objects only when no instance exists yet.
      SetUpHovercraft();
      SetUpCharacter();
    }

    yield return new WaitForSeconds(0);
  }
  public override void StartMeImplementation()
  {
    foreach(GameObject warehouseObject in stateObjects)
    {
      warehouseObject.GetComponent<ObjectManager>().StartMe();
    }

    state = GameStateStates.STARTED;
  }

  public override void RunImplementation()
  {
    SetUpHovercraft();
    SetUpCharacter();

    // Clears bit 0, so the game camera stops rendering layer 0. Because the clear is Depth only,
    // what it draws is composited over earlier cameras instead of over a background.
    GameCamera.Instance.MyCamera.cullingMask &= ~1;
    GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.Depth;
    GameCamera.Instance.MyCamera.backgroundColor = Color.black;

    if(UI2DCamera != null)
    {
      UI2DCamera.gameObject.SetActive(true);
    }

    if(UI3DCamera != null)
    {
      UI3DCamera.gameObject.SetActive(true);
    }

    RenderSettings.ambientLight = new Color(0.40f, 0.40f, 0.40f);

    foreach(GameObject warehouseObject in stateObjects)
    {
      warehouseObject.GetComponent<ObjectManager>().Run();
    }

    // Puts the hovercraft hierarchy on layer 0, the layer the game camera was just told not to
    // render.
    NGUITools.SetLayer(Hovercraft.Instance.gameObject, 0);
  }

  public override void RenderMe(float sizeFactor)
  {
    foreach(GameObject warehouseObject in stateObjects)
    {
      warehouseObject.GetComponent<ObjectManager>().RenderMe(sizeFactor);
    }

    Color col = GUI.backgroundColor;

    // Tints the box with fadeProgress as alpha and restores the previous background color
    // afterwards, so later GUI drawing is unaffected.
    GUI.backgroundColor = new Color(1, 1, 1, fadeProgress);
    GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, fadestyle);

    GUI.backgroundColor = col;
  }

  public override void AtomicUpdateMe()
  {
  }

  public override void UpdateMe()
  {
    if(fadeProgress > 0)
    {
      // Moves a fraction deltaTime of the remaining way each frame. At 60 frames per second the
      // value is multiplied by about 59/60 per frame, leaving about 0.36 after one second, so it
      // nears 0 without reaching it.
      fadeProgress = Mathf.Lerp(fadeProgress, 0, Time.deltaTime);             
    }

    if(state == GameStateStates.RUNNING)
    {
      foreach(GameObject stateObject in stateObjects)
      {
        stateObject.GetComponent<ObjectManager>().UpdateMe();
      }

      // Test-mode shortcut: key N adds the first N modules from AddModulesAndGoToRace and leaves
      // for the race.
      if(Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
      {
        if(Input.GetKeyDown (KeyCode.Alpha1))
        {
          AddModulesAndGoToRace(1);
        }

        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
          AddModulesAndGoToRace(2);
        }

        if(Input.GetKeyDown(KeyCode.Alpha3))
        {
          AddModulesAndGoToRace(3);
        }

        if(Input.GetKeyDown(KeyCode.Alpha4))
        {
          AddModulesAndGoToRace(4);
        }

        if(Input.GetKeyDown(KeyCode.Alpha5))
        {
          AddModulesAndGoToRace(5);
        }

        if(Input.GetKeyDown(KeyCode.Alpha6))
        {
          AddModulesAndGoToRace(6);
        }
      }
    }

    if(state == GameStateStates.STOPPING)
    {
      foreach(GameObject stateObject in stateObjects)
      {
        stateObject.GetComponent<ObjectManager>().UpdateMe();
      }

      // Managers keep updating while stopping so the hovercraft can drive out; the state ends only
      // once reachedExit is set.
      if(warehouseHovercraft.reachedExit == true)
      {
        state = GameStateStates.STOPPED;

        // Removes layer 11 from the camera and returns to skybox clearing; layer 0, removed in
        // RunImplementation, is not restored here.
        GameCamera.Instance.MyCamera.cullingMask &= ~(1 << 11);
        GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.Skybox;

        foreach(GameObject stateObject in stateObjects)
        {
          stateObject.GetComponent<ObjectManager>().StopCameras();
        }
      }
    }
  }

  public override void StopMeImplementation()
  {
    foreach(GameObject warehouseObject in stateObjects)
    {
      warehouseObject.GetComponent<ObjectManager>().StopMe();
    }
  }

  protected override IEnumerator DestroyMeImplementation()
  {
    // Start time subtracted from now gives seconds spent; the cast truncates, so 42.9 seconds is
    // reported as 42.
    guaWarehouseStayTime = Time.time - guaWarehouseStayTime;
    Analytics.Instance.Messages.WarehouseStay((int)guaWarehouseStayTime);

    foreach(GameObject warehouseObject in stateObjects)
    {
      GameObject.Destroy(warehouseObject);
      // Waits a frame after each destroy, spreading teardown over one frame per object.
      yield return new WaitForSeconds(0);
    }

    if(sounds != null)
    {
      Destroy(sounds.gameObject);
    }
  }

  void AddModulesAndGoToRace(int numberOfModules)
  {
    // Modules are cumulative: with 3, a level-1 booster goes back bottom-left, a shield back
    // bottom-right and a wing back top-left. Each is the first entry returned for the hovercraft's
    // home world.
    if(numberOfModules >= 1)
    {
      Module module = ModuleManager.Instance.GetModules(Hovercraft.Instance.Homeworld, ModuleManager.ModuleType.Booster, ModuleManager.Levels.LEVEL_1)[0];
      Hovercraft.Instance.AddModule(Hovercraft.ModulePositions.BACK_BOTTOM_LEFT, module);
    }
    if(numberOfModules >= 2)
    {
      Module module = ModuleManager.Instance.GetModules(Hovercraft.Instance.Homeworld, ModuleManager.ModuleType.Shield, ModuleManager.Levels.LEVEL_1)[0];
      Hovercraft.Instance.AddModule(Hovercraft.ModulePositions.BACK_BOTTOM_RIGHT, module);
    }
    if(numberOfModules >= 3)
    {
      Module module = ModuleManager.Instance.GetModules(Hovercraft.Instance.Homeworld, ModuleManager.ModuleType.Wing, ModuleManager.Levels.LEVEL_1)[0];
      Hovercraft.Instance.AddModule(Hovercraft.ModulePositions.BACK_TOP_LEFT, module);
    }
    if(numberOfModules >= 4)
    {
      Module module = ModuleManager.Instance.GetModules(Hovercraft.Instance.Homeworld, ModuleManager.ModuleType.Booster, ModuleManager.Levels.LEVEL_1)[0];
      Hovercraft.Instance.AddModule(Hovercraft.ModulePositions.BACK_TOP_RIGHT, module);
    }
    if(numberOfModules >= 5)
    {
      Module module = ModuleManager.Instance.GetModules(Hovercraft.Instance.Homeworld, ModuleManager.ModuleType.Shield, ModuleManager.Levels.LEVEL_1)[0];
      Hovercraft.Instance.AddModule(Hovercraft.ModulePositions.FRONT_LEFT, module);
    }
    if(numberOfModules >= 6)
    {
      Module module = ModuleManager.Instance.GetModules(Hovercraft.Instance.Homeworld, ModuleManager.ModuleType.Wing, ModuleManager.Levels.LEVEL_1)[0];
      Hovercraft.Instance.AddModule(Hovercraft.ModulePositions.FRONT_RIGHT, module);
    }
    // Covers the screen again and marks the exit as reached, so the STOPPING branch of UpdateMe
    // can finish without the hovercraft driving out.
    fadeProgress = 1;
    warehouseHovercraft.reachedExit = true;

    // Stores the new module layout in the selected save slot before leaving.
    SaverLoader.Instance.SelectedSlot.Hovercraft = Hovercraft.Instance.Configuration;
    SaverLoader.Instance.SelectedSlot.Save();

    GameController.Instance.GoToState(GameController.States.WORMHOLE, true);
    // WormholeState reads this only when its hovercraft reaches the loading position, which
    // happens after this assignment.
    WormholeState.stateToGoTo = GameController.States.RACE;
  }

  void SetUpHovercraft()
  {
    if(!Hovercraft.hasInstance)
    {
      // Creates an Earth hovercraft only when none exists, sets its model and parks it at the
      // origin.
      HovercraftModel hoverCraftModel = ModuleManager.Instance.GetHovercraftModel(GameController.Worlds.Earth);
      ModuleManager.Instance.GetHovercraftInstance();
      Hovercraft.Instance.HoverCraftModelObj = hoverCraftModel;
      Hovercraft.Instance.StartMe();
      Hovercraft.Instance.GoToPosition(Vector3.zero, Quaternion.identity);
    }

    // Calls initializeModules with the game controller's ModulesInitLevel whenever getModulesLeft
    // differs from the length of the Modules array.
    if(Hovercraft.Instance.getModulesLeft() != Hovercraft.Instance.Modules.Length)
    {
      Debug.Log("Initializing modules");
      Hovercraft.Instance.hoverCraftModel.initializeModules(GameController.Instance.ModulesInitLevel);
    }
  }

  void SetUpCharacter()
  {
    Character character;
    Hovercraft hovercraft = Hovercraft.Instance;

        if (!Character.hasInstance)
        {
            // First-time path: creates a male Earth character, attaches it to the hovercraft's
            // anchor and starts it. The else branch only reattaches an existing character.
            character = CharacterManager.Instance.GetCharacter(GameController.Worlds.Earth, GameController.Gender.Male);
            character.transform.position = hovercraft.CharacterAnchor.transform.position;
            character.transform.rotation = hovercraft.CharacterAnchor.transform.rotation;
            character.transform.parent = hovercraft.CharacterAnchor.transform;
            hovercraft.character = character;
            Character.Instance.StartMe();
            character.SetBonusMode(false);//This should not be called every time the state starts, but for some reason it has to be here
        }
        else
        {
            character = Character.Instance;
            character.transform.position = hovercraft.CharacterAnchor.transform.position;
            character.transform.rotation = hovercraft.CharacterAnchor.transform.rotation;
            character.transform.parent = hovercraft.CharacterAnchor.transform;
            hovercraft.character = character;
            character.SetBonusMode(false);
        }
     

    //Add the occluder if it doesn't exist
    HighlighterOccluder highlightOccluder = character.gameObject.GetComponent<HighlighterOccluder>();

    if(highlightOccluder == null)
    {
      character.gameObject.AddComponent<HighlighterOccluder>();
    }
  }
}
