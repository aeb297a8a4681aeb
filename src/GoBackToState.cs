/*
 * Sends the player to nextState, directly or through the wormhole state, either on click or from
 * FinishedLoading.
 */
using UnityEngine;

public class GoBackToState : ButtonProgress
{
  public GameController.States nextState;
  public bool useWormhole;

  public override void FinishedLoading()
  {
    GoToMyState();
  }

  void OnClick()
  {
    GoToMyState();
  }

  public void GoToMyState()
  {
    // OR-ing in 1 turns on layer 0 in the game camera's culling mask before the switch.
    Singleton<GameCamera>.Instance.MyCamera.cullingMask |= 1;
    Singleton<Hovercraft>.Instance.HoverCraftModelObj = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.SelectedSlot.Hovercraft);

    if(useWormhole)
    {
      Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
      WormholeState.stateToGoTo = nextState;
    }
    else
      Singleton<GameController>.Instance.GoToState(nextState, true);
  }
}
