/*
 * Scores a point whenever a collider named with the prefix "Sphere" stops touching this object or
 * leaves its trigger, and shows the running total on screen.
 */
using UnityEngine;
using System;

public class TargetCounter : MonoBehaviour {
	public int Points;
	private GUIStyle _style;

	// Use this for initialization
	void Start () {
		Points = 0;
		_style = new GUIStyle ();
		_style.fontSize = 35;
		_style.fontStyle = FontStyle.Bold;
		_style.normal.textColor = Color.white;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionExit (Collision collision) { 
		// Adds one point per listed contact point with such a collider, so a single exit can score
		// more than one point.
		foreach(ContactPoint contact in collision.contacts){
			if(contact.otherCollider != null && contact.otherCollider.name!=null && contact.otherCollider.name.StartsWith ("Sphere")) {
				Points ++;
			}
		}
	}

	void OnTriggerExit (Collider other){
		if (other.gameObject.name.StartsWith ("Sphere")) {
			Points ++;
		}
	}

	void OnGUI(){
		GUILayout.Label("Points = " + Points, _style);
	}


}
