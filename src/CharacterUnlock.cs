/*
 * Adds an empty OnClick to ButtonProgress, so a click does nothing here.
 */
using UnityEngine;

public class CharacterUnlock : ButtonProgress
{
	public void OnClick()
	{	
	
	}
}
