/*
 * A save-slot button built on ButtonProgress, which works in two roles chosen by its tag. A slot
 * object shows that slot's stats in the "StatsHeader" and "StatsBody" text meshes and records the
 * slot in the static selectedslot, here and in NewLoadSlot. An object tagged "Button" confirms:
 * FinishedLoading selects the recorded slot in SaverLoader, makes the intro unskippable when that
 * slot is empty, and goes to the intro video. A slot click must come before the confirm, because
 * the confirm reads only the static field.
 */
using UnityEngine;

public class LoadSlot : ButtonProgress
{
    private float hoverStartTime = 0;
    public float hoverDuration = 3.0f;

    public LoadingState.PlayerInfo myslot = new LoadingState.PlayerInfo();
    public int studs;
    public int highscore;
    public SaveSlot.SaveSlots slot;

    public GameController.States nextState;
    public bool useWormhole;

    /// <summary>
    /// Static, so it is shared by all LoadSlot instances; the confirm button reads what a slot
    /// button stored.
    /// </summary>
    public static SaveSlot.SaveSlots selectedslot;

    public void OnClick()
    {
        if (this.gameObject.tag == "Button")
        {
            FinishedLoading();
        }
        else
        {
            TextMesh statsHeader = (TextMesh)
                GameObject.Find("StatsHeader").GetComponent(typeof(TextMesh));
            // Shown 1-based, so enum value 0 displays "Slot 1".
            statsHeader.text = "Slot " + ((int)slot + 1);
            TextMesh statsBody = (TextMesh)
                GameObject.Find("StatsBody").GetComponent(typeof(TextMesh));
            statsBody.text = "studs:" + studs + "\nHighscore: " + highscore;
            selectedslot = slot;
            NewLoadSlot.selectedslot = slot;
            Debug.Log(selectedslot);
        }
    }

    public void GoToMyState()
    {
        // ORs in bit 0 so that the camera renders layer 0 (Default) again, leaving the other
        // layers as they were.
        Singleton<GameCamera>.Instance.MyCamera.cullingMask = Singleton<GameCamera>.Instance.MyCamera.cullingMask | (1 << 0);
        if (useWormhole)
        {
            // Enters the wormhole first and stores nextState as its destination.
            Singleton<GameController>.Instance.GoToState(GameController.States.WORMHOLE, true);
            WormholeState.stateToGoTo = nextState;
        }
        else
        {
            Singleton<GameController>.Instance.GoToState(nextState, true);
        }
    }
    public override void FinishedLoading()
    {
        Singleton<SaverLoader>.Instance.SelectSlot(selectedslot);
        // An empty slot means a new game, so the intro state, found by its index in the states
        // array, is made unskippable before it is entered.
        if (Singleton<SaverLoader>.Instance.SelectedSlot.IsEmpty)
        {
            ((IntroVideoState) Singleton<GameController>.Instance.states[(int)GameController.States.INTROVIDEO]).SetUnskippable(true);
        }
        Singleton<GameController>.Instance.GoToState(GameController.States.INTROVIDEO, true);
    }

    public override void OnEnter(){}
}
