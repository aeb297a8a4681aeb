/*
 * Colors this object's material each frame from a gradient, based on how far the object is from
 * target.
 */
using UnityEngine;

public class GradientDistance : MonoBehaviour {
	
	public Gradient gradient;
	
	public Transform target;
	
	public float MinDist;
	public float MaxDist = 1f;
	
	void Start () {
	}
	
	void Update () {
		var dist = Vector3.Distance (this.transform.position, target.position);
		// Maps the distance onto the gradient range. For example, with MinDist 0, MaxDist 1 and a
		// distance of 0.25, the gradient is sampled at 0.25.
		var lerpFactor = (dist-MinDist)/(MaxDist-MinDist);
		var color = gradient.Evaluate(lerpFactor);
		renderer.material.color = color; 
		
	}
	
	//getter	
	public Color Color { 
		get {return renderer.material.color;} 
	}
}
