/*
 * While StartLoading has set the hover flag, each frame issues an iTween move toward three units
 * below the starting z over 200 seconds; StopLoading clears the flag, stops tweening and restores
 * the start position.
 */
using UnityEngine;

public class ShowroomSelectionLoadingIndicator : MonoBehaviour {

	bool isHovering;
	Vector3 initialPosition;
	// Use this for initialization
	void Start () {
		initialPosition = gameObject.transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isHovering)
		{
			iTween.MoveTo(gameObject, iTween.Hash("z", initialPosition.z-3f, "time", 200));
		}
	}

	void StopLoading ()
	{
		Debug.Log ("stop hovering called");
		isHovering = false;
		iTween.Stop ();
		this.gameObject.transform.position = initialPosition;
	}

	void StartLoading ()
	{
		isHovering = true;
	}
}
