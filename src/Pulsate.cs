using UnityEngine;

public class Pulsate : MonoBehaviour {

	public float frequency = 1.0f;

	// Delta by it the object is to be scalled
	public float deltasize = 0.3f;

	void Start () {
	
	}
	
	void Update () {
		float scaler;
		// Scale swings between 1-deltasize and 1+deltasize; multiplying Time.time by TimeFactor
		// makes a factor of 0 stop the motion by evaluating Sin(0), which gives scale 1.
		scaler =1+deltasize * Mathf.Sin(2.0f * Mathf.PI * frequency * (GameTime.TimeFactor * Time.time));
		gameObject.transform.localScale = new Vector3 (
			scaler,
			scaler,
			scaler
		);
	}
}
