/*
 * Animates a material's bump map by cycling through an array of normal map textures at a set rate.
 */
using UnityEngine;

public class NormalmapSwitcher : MonoBehaviour {
	
	public Material myMaterial;
	public Texture2D[] normalmaps;
	private float timePerFrame;
	private float currentTime;
	public int currentIndex;
	private int numberOfFrames;
	public int fps = 60;
	
	void Start () {
		numberOfFrames = normalmaps.GetLength(0);
		timePerFrame = 1.0f/fps;
		currentTime = timePerFrame;
	}
	
	void Update () {
		// Recomputed every frame, so a changed fps takes effect from the next switch.
		timePerFrame = 1.0f/fps;
		currentTime -= Time.deltaTime;
		if( currentTime <= 0 ){
			currentTime = timePerFrame;
			// Advances at most once per Update, so at 30 frames per second an fps of 60 still
			// gives 30 switches per second. An empty array makes this modulo throw.
			currentIndex = (currentIndex+1)%normalmaps.GetLength(0);
			myMaterial.SetTexture("_BumpMap", normalmaps[currentIndex]);
		}
	}
}
