/*
 * Shows the wormhole transition between two states. The hovercraft moves from the wormhole's start
 * point to its loading point, and arrival triggers the transition to the static stateToGoTo.
 * Stopping then moves it to the end point while the wormhole sound fades. When the static
 * blackScreen is set, the wormhole is hidden, no sound plays, and a black full-screen label is
 * drawn instead. Other states set stateToGoTo and blackScreen before entering.
 */
using UnityEngine;
using System.Collections;

public class WormholeState : GameState
{
  public AudioSource wormholeSound;
  public WormholeObject wormholePrefab;
  WormholeObject wormhole;
  /// <summary>
  /// Destination after the wormhole; shared by all instances and set by the state that starts the
  /// transition.
  /// </summary>
  public static GameController.States stateToGoTo;
  public static bool reInitHovercraft = false;
  /// <summary>
  /// Reset to false when this state is destroyed, so each transition has to set it again.
  /// </summary>
  public static bool blackScreen;


  protected override IEnumerator InitializeMeImplementation()
  {
    yield return new WaitForSeconds(0);

    // Placed at (10000, 10000, 10000) to keep the wormhole scene apart from other content.
    wormhole = (WormholeObject)Instantiate(wormholePrefab, new Vector3(10000,10000,10000), Quaternion.identity);
  }

  public override void StartMeImplementation()
  {
    if(GameCamera.Instance.MyCamera.cullingMask != GameCamera.Instance.standardCullingMask)
    {
      GameCamera.Instance.MyCamera.cullingMask = GameCamera.Instance.standardCullingMask;
    }

    wormhole.StartMe ();
  }

  public override void RunImplementation()
  {
    if (blackScreen)
    {
      wormhole.gameObject.SetActive(false);
    } 
    else
    {
      wormholeSound.volume = 1;
      SoundManager.Instance.PlayAudio(wormholeSound);
    }

    if(!Hovercraft.hasInstance)
    {
      Hovercraft.InitHovercraft();
    }

    Hovercraft.Instance.GoToPosition(wormhole.startPosition.transform.position, Quaternion.identity);

    // Zero smoothing together with PositionImmediate moves the camera straight to its wormhole
    // position instead of easing there from its old spot.
    GameCamera.Instance.SmoothingImmediate = 0f;
    ResetRenderSettings();
    GameCamera.Instance.PositionImmediate = wormhole.cameraPosition.transform.position;

    GameCamera.Instance.LookAtGameObject = Hovercraft.Instance.gameObject;

    GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.SolidColor;
    GameCamera.Instance.MyCamera.backgroundColor = wormhole.cameraColor;
    // Adds the Wormhole layer to whatever mask is current; StartMeImplementation has already reset
    // the mask to the standard one.
    GameCamera.Instance.MyCamera.cullingMask |= 1 << LayerMask.NameToLayer("Wormhole");

    if(!wormhole.dirLightStart.gameObject.activeSelf)
    {
      wormhole.dirLightStart.gameObject.SetActive(true);
    }
    if(!wormhole.dirLightEnd.gameObject.activeSelf)
    {
      wormhole.dirLightEnd.gameObject.SetActive(true);
    }

    Character character = Character.Instance;
    character.transform.position = Hovercraft.Instance.CharacterAnchor.transform.position;
    character.transform.rotation = Hovercraft.Instance.CharacterAnchor.transform.rotation;
    character.transform.parent = Hovercraft.Instance.CharacterAnchor.transform;
    Hovercraft.Instance.character = character;

    // Eases the hovercraft toward the loading point with a 0.3 smoothing value; arriving there is
    // what ends the running phase.
    Hovercraft.Instance.GoToPositionSmooth(wormhole.loadingPosition.transform.position, Quaternion.identity, 0.3f);
  }

  public override void AtomicUpdateMe()
  {
    // Moves the hovercraft in the atomic update, which is what eventually sets reachedPosition.
    Hovercraft.Instance.UpdateMe();
  }

  public override void UpdateMe()
  {
    wormhole.UpdateMe ();

    switch(state)
    {
      case GameStateStates.STARTING:
      state = GameStateStates.STARTED;
      break;

      case GameStateStates.RUNNING:
      if(Hovercraft.Instance.reachedPosition)
      {
        // Passes blackScreen on to GoToState along with the destination.
        GoToNextState();
      }
      break;

      case GameStateStates.STOPPING:
      // Lowers the volume by 0.04 every frame, so from 1 it reaches 0 after 25 frames. The sound
      // is stopped only when the hovercraft arrives and no black screen is in use.
      wormholeSound.volume -= 0.04f;
      if(Hovercraft.Instance.reachedPosition)
      {
        if(!blackScreen)
        {
          SoundManager.Instance.StopAudio(wormholeSound);  
        }
        state = GameStateStates.STOPPED;
      }
      break;

      case GameStateStates.STOPPED:
      break;
    }
  }

  public override void RenderMe(float sizeFactor)
  {
    if (blackScreen)
    {
      GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GameController.Instance.fadingBlack);
    }
  }

  public override void StopMeImplementation ()
  {
    // Starts the move to the wormhole's end point; the STOPPING branch of UpdateMe waits for the
    // hovercraft to arrive there.
    Hovercraft.Instance.GoToPositionSmooth(wormhole.endPosition.transform.position, Quaternion.identity, 0.3f);
  }

  protected override IEnumerator DestroyMeImplementation ()
  {
    yield return new WaitForSeconds (0);
    blackScreen = false;
    Destroy (wormhole.gameObject);

  }

  protected void GoToNextState()
  {
    gameController.GoToState(stateToGoTo, blackScreen);
  }

  private void ResetRenderSettings()
  {
    // Turns off fog, sets ambient light to mid gray and removes the skybox, so the wormhole's
    // solid background color is what shows.
    RenderSettings.fog = false;
    RenderSettings.fogColor = Color.black;
    RenderSettings.ambientLight = new Color(.5f, .5f, .5f, 0);
    RenderSettings.skybox = null;
  }

}
