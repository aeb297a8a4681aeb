/*
 * Groups the loading menu's objects. StartMe, UpdateMe and RenderMe are passed on to each
 * NewLoadSlot and then to the cursor, in that order. DestroyMe removes the whole menu object.
 */
using UnityEngine;

public class LoadingMenuObjects : MyMonoBehaviour
{

    public NewLoadSlot[] slots;
    public GameObject modelHolder;
    public TextMesh[] slotTexts;

    public CursorControl cursor;

    public Camera stateCamera;

    public GameObject[] cameras = new GameObject[2];

    public override void StartMe()
    {

        // Only StartMe guards against null slots; UpdateMe and RenderMe loop over the array
        // directly, so it must be assigned before they run.
        if (slots != null)
        {
            foreach (NewLoadSlot slot in slots)
            {
                slot.StartMe();
            }
        }

        cursor.StartMe();
    }

    public override void UpdateMe()
    {

        foreach (NewLoadSlot slot in slots)
        {
            slot.UpdateMe();
        }

        cursor.UpdateMe();
    }

    public override void RenderMe(float sizeFactor)
    {

        foreach (NewLoadSlot slot in slots)
        {
            slot.RenderMe(sizeFactor);
        }

        cursor.RenderMe(sizeFactor);

    }

    public void DestroyMe()
    {
        Destroy(this.gameObject);
    }
}
