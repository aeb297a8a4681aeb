/*
 * Groups the NewCharacterSelected slots and the cursor of the character stage, forwarding StartMe,
 * UpdateMe and RenderMe to each slot in array order and then to the cursor. Its other fields, such
 * as genderOrder, cameras and locks, are not used by its own methods. DestroyMe removes the whole
 * object.
 */
using System;
using UnityEngine;

public class StageStateObjects : MyMonoBehaviour
{
    public override void StartMe()
    {
        if (this.slots != null)
        {
            foreach (NewCharacterSelected newCharacterSelected in this.slots)
            {
                newCharacterSelected.StartMe();
            }
        }
        // The cursor is started even when slots is null.
        this.cursor.StartMe();
    }

    public override void UpdateMe()
    {
        foreach (NewCharacterSelected newCharacterSelected in this.slots)
        {
            newCharacterSelected.UpdateMe();
        }
        this.cursor.UpdateMe();
    }

    public override void RenderMe(float sizeFactor)
    {
        foreach (NewCharacterSelected newCharacterSelected in this.slots)
        {
            newCharacterSelected.RenderMe(sizeFactor);
        }
        this.cursor.RenderMe(sizeFactor);
    }

    public void DestroyMe()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public NewCharacterSelected[] slots;
    public GameController.Gender[] genderOrder;
    public GameObject[] modelHolders;
    public CursorControl cursor;
    public Camera stateCamera;
    public GameObject[] cameras;
    public Color[] cameraBackgroundColor = new Color[3];
    public GameObject[] locks = new GameObject[3];
}
