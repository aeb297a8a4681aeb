/*
 * Animates the shield texture each update: each axis of the texture scale swings by ±1 around
 * value1 and value2 on its own sine wave.
 */
using UnityEngine;

public class Shield : MyMonoBehaviour {

	public float frequency=0.2f;
	public float frequency2=0.4f;
	public float value1=5.0f;
	public float value2=5.0f;
	public float flashfrequency=0.2f;

	public override void StartMe ()
	{
	}
	
	public override void UpdateMe ()
	{
		// A frequency of 0.2 gives a five-second period.
		renderer.material.mainTextureScale = new Vector2 (value1 + Mathf.Sin (2 * Mathf.PI*frequency * (Time.time-GameTime.DeltaTime)), value2 + Mathf.Sin (2 * Mathf.PI*frequency2 * (Time.time-GameTime.DeltaTime)));
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
}
