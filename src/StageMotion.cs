/*
 * Starts a looping iTween that rotates the object 20 turns about y.
 */
using UnityEngine;

public class StageMotion : MonoBehaviour {

	void Start () {
		iTween.RotateBy( gameObject,
		                 iTween.Hash("y", 20.0f,
		            		 		"looptype", iTween.LoopType.loop ) );
	}
}
