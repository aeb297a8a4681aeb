/*
 * While glowing, pulses a shader float on the crate renderer's second material between 0 and 1.5,
 * and resets it to 0 when the glow stops.
 */
using UnityEngine;

public class WarehouseCrate : MonoBehaviour {

	public GameObject crate = null;

	private bool isGlowing = false;
	private Color inactiveColor;
	private Color activeColor;
	private Material crateInteriorMaterial = null;
	
	private float lerp_value = 0.0f;
	private float SpeedFactor = 1.0f;
	
	// Use this for initialization
	void Start () {
		crateInteriorMaterial = crate.renderer.materials[1];
	}
	
	// Update is called once per frame
	void Update () {
		if (isGlowing) {
			// At SpeedFactor 1, the value climbs from 0 to 1.5 over 1.5 s, then falls back over
			// the next 1.5 s.
			lerp_value = Mathf.PingPong(Time.time / SpeedFactor, 1.5f);
			crateInteriorMaterial.SetFloat ("_lerp_value", lerp_value);
		}
	}
	
	void OnGUI() {
	}
	
	public void StartGlow() {
		isGlowing = true;
	}
	
	public void StopGlow() {
		isGlowing = false;
		crateInteriorMaterial.SetFloat ("_lerp_value", 0.0f);
	}
}
