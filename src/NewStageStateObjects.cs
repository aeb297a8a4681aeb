/*
 * Groups the SelectCharacter slots and the cursor of the character stage, forwarding StartMe,
 * UpdateMe and RenderMe to each slot in array order and then to the cursor. DestroyMe removes the
 * whole object.
 */
using System;
using UnityEngine;

public class NewStageStateObjects : MyMonoBehaviour
{
    public override void StartMe()
    {
        if (this.slots != null)
        {
            foreach (SelectCharacter selectCharacter in this.slots)
            {
                selectCharacter.StartMe();
            }
        }
        this.cursor.StartMe();
    }

    public override void UpdateMe()
    {
        foreach (SelectCharacter selectCharacter in this.slots)
        {
            selectCharacter.UpdateMe();
        }
        this.cursor.UpdateMe();
    }

    public override void RenderMe(float sizeFactor)
    {
        foreach (SelectCharacter selectCharacter in this.slots)
        {
            selectCharacter.RenderMe(sizeFactor);
        }
        this.cursor.RenderMe(sizeFactor);
    }

    public void DestroyMe()
    {
        // Unity defers Destroy until the end of the current frame.
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public SelectCharacter[] slots;
    public GameObject[] modelHolders;
    public CursorControl cursor;
    public Camera stateCamera;
}
