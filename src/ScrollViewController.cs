/*
 * Only logs the requested world; no sprite is changed.
 */
using UnityEngine;

public class ScrollViewController : MonoBehaviour {

	public void updateSprites(GameController.Worlds world){

		Debug.Log ("Change sprites to: " + world);
	}
}
