/*
 * Handles a game-over menu button that leaves for nextState. OnClick plays a sound and, for a
 * race, requires both a hovercraft and a character in the selected slot. GoToMyState then rebuilds
 * the character and hovercraft singletons from that slot when heading to the race or the
 * warehouse, waiting for a frame end between destroying the old objects and creating new ones.
 * With useWormhole the wormhole state starts first and carries nextState; without it the state
 * switch happens only after the rebuild.
 */
using UnityEngine;
using System.Collections;

public class NewBackToState : MyMonoBehaviour
{
  public GameController.States nextState;
  public bool useWormhole;
  public Texture[] buttonTexture = new Texture[2];

  /// <summary>
  /// Static, so shared by every button instance; StartMe resets stateIndex to 0 each time a button
  /// starts.
  /// </summary>
  public static bool useWormholeOrNot = false;
  public static GameController.States gotoState = GameController.States.MAINMENU;
  public static int stateIndex = 0;

  public int buttonIndex;

  public override void StartMe()
  {
    stateIndex = 0;
  }

  public override void UpdateMe()
  {
  }

  public override void RenderMe(float sizeFactor)
  {
  }

  public void OnClick()
  {

    if(nextState == GameController.States.RACE)//if to go to race state, check validation
    {
      Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
      Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.START_RACE);
      // Without both a hovercraft and a character, the click does nothing beyond the sounds.
      if(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft == null || Singleton<SaverLoader>.Instance.SelectedSlot.Character == null)
      {
      }else{
        StartCoroutine(GoToMyState());
      }
    }else{
      Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);
      StartCoroutine(GoToMyState());
    }

  }
  
  public IEnumerator GoToMyState()
  {
    Singleton<GameCamera>.Instance.MyCamera.cullingMask |= 1;
    // The model is set here only when a hovercraft singleton already exists and the slot has a
    // hovercraft.
    if(Singleton<Hovercraft>.hasInstance && Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft != null)
    {
      Singleton<Hovercraft>.Instance.HoverCraftModelObj = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft);
    }

    if(useWormhole)
    {
      Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
      WormholeState.stateToGoTo = nextState;
      // The old character is removed at once with DestroyImmediate, and the coroutine waits for
      // the end of the frame before creating the replacement and reading
      // Singleton<Character>.Instance again.
      if(nextState == GameController.States.RACE)
      {
        if(Singleton<Character>.hasInstance)
        {
          DestroyImmediate(Singleton<Character>.Instance.gameObject);
        }
        yield return new WaitForEndOfFrame();
        Singleton<CharacterManager>.Instance.GetCharacter(Singleton<SaverLoader>.Instance.SelectedSlot.Character.homeworld, Singleton<SaverLoader>.Instance.SelectedSlot.Character.gender);
        // The new character is parked at (10000, 10000, 10000) on layer 0, the layer this method
        // enabled in the camera mask.
        Singleton<Character>.Instance.gameObject.transform.position = new Vector3(10000, 10000, 10000);
        NGUITools.SetLayer(Singleton<Character>.Instance.gameObject, 0);

        Debug.Log("layer" + Singleton<Character>.Instance.gameObject.layer);
        Singleton<Character>.Instance.StartMe();

        if(Singleton<Hovercraft>.hasInstance)
        {
          DestroyImmediate(Singleton<Hovercraft>.Instance.gameObject);
        }
        HovercraftModel hovercraftModel;
        if(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft != null && Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft.homeworld == Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft.homeworld)
        {
          hovercraftModel = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft);
        }else{
          hovercraftModel = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft.homeworld);
        }

        // The hovercraft is created, given its model and placed at (1000, 0, 0); its StartMe runs
        // only after another frame end.
        Singleton<ModuleManager>.Instance.GetHovercraftInstance();
        Singleton<Hovercraft>.Instance.HoverCraftModelObj = hovercraftModel;
        Singleton<Hovercraft>.Instance.GoToPosition(new Vector3(1000, 0, 0), Quaternion.identity);
        yield return new WaitForEndOfFrame();
        Singleton<Hovercraft>.Instance.StartMe();
      }
    }
    else
    {
      // On this path only the warehouse triggers a rebuild; other states switch straight away.
      if(nextState == GameController.States.WAREHOUSE)
      {
        if(Singleton<Character>.hasInstance)
        {
          DestroyImmediate(Singleton<Character>.Instance.gameObject);
        }
        yield return new WaitForEndOfFrame();
        
        Singleton<CharacterManager>.Instance.GetCharacter(Singleton<SaverLoader>.Instance.SelectedSlot.Character.homeworld, Singleton<SaverLoader>.Instance.SelectedSlot.Character.gender);
        NGUITools.SetLayer(Singleton<Character>.Instance.gameObject, 0);
        
        Debug.Log("layer" + Singleton<Character>.Instance.gameObject.layer);
        Singleton<Character>.Instance.StartMe();

        // Here the character is shifted 1000 along x from where it was created, instead of being
        // parked far away.
        Singleton<Character>.Instance.gameObject.transform.position += new Vector3(1000, 0, 0);
        
        if(Singleton<Hovercraft>.hasInstance)
        {
          DestroyImmediate(Singleton<Hovercraft>.Instance.gameObject);
        }
        HovercraftModel hovercraftModel;
        if(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft != null && Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft.homeworld == Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft.homeworld)
        {
          hovercraftModel = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft);
        }else{
          // No hovercraft selected: a new board of the character's world.
          hovercraftModel = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.SelectedSlot.Character.homeworld);
        }
        
        Singleton<ModuleManager>.Instance.GetHovercraftInstance();
        Singleton<Hovercraft>.Instance.HoverCraftModelObj = hovercraftModel;
        Singleton<Hovercraft>.Instance.GoToPosition(new Vector3(1000, 0, 0), Quaternion.identity);
        yield return new WaitForEndOfFrame();
        Singleton<Hovercraft>.Instance.StartMe();
      }
      // The state change comes after the rebuild, so for the warehouse it waits for both frame
      // ends above.
      Singleton<GameController>.Instance.GoToState(nextState, true);
    }
  }
}
