/*
 * Forwards start, update and render calls to each slot and then to the cursor. StartMe skips the
 * slots when the array is null, and DestroyMe removes the whole GameObject.
 */
using UnityEngine;

public class StageInStoreStateObjects : MyMonoBehaviour
{
	public NewCharacterSelectedInStore[] slots;
	public GameObject[] modelHolders;
	public CursorControl cursor;
	public Camera stateCamera;

	public override void StartMe()
	{
		if (slots != null)
		{
			foreach (var slot in slots)
			{
				slot.StartMe();
			}
		}
		
		cursor.StartMe();
				
	}	
	public override void UpdateMe()
	{
		foreach (var slot in slots)
		{
			slot.UpdateMe();
		}
		
		cursor.UpdateMe();
	}
	public override void RenderMe(float sizeFactor)
	{
		foreach (var slot in slots)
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
