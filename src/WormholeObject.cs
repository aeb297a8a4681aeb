/*
 * Animates a wormhole scene. StartMe collects every EnvRotation and EnvMovement in the scene,
 * starts them and keeps them in lists. UpdateMe scrolls two tunnel textures, flips a three-frame
 * lightning texture and updates the collected objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class WormholeObject : MyMonoBehaviour
{
	public int framesPerSecond = 10;
	
	public GameObject startPosition;
	public GameObject loadingPosition;
	public GameObject endPosition;
	public GameObject cameraPosition;
	
	public Material innerMaterial;
	public Material outerMaterial;
	
	public Light dirLightStart;
	public Light dirLightEnd;
	public Color cameraColor;

	public Material lightningMaterial;
	public Texture[] lightningFrames;
	
	private List<EnvRotation> envRotationObjects;
	private List<EnvMovement> envMoveObjects;
	
	public override void StartMe()
	{
		// The lists are reused across StartMe calls, so a restart replaces the old set instead of
		// adding duplicates.
		if(envRotationObjects == null)
		{
			envRotationObjects = new List<EnvRotation>();
		}
		else {
			envRotationObjects.Clear();
		}
		
		if(envMoveObjects == null)
		{
			envMoveObjects = new List<EnvMovement>();
		}
		else {
			envMoveObjects.Clear();
		}
		
		foreach(EnvRotation env in FindObjectsOfType(typeof(EnvRotation)))
		{
			env.StartMe();
			envRotationObjects.Add(env);
		}
		
		foreach (EnvMovement moveObject in FindObjectsOfType(typeof(EnvMovement))) 
		{
			moveObject.StartMe();
			envMoveObjects.Add(moveObject);
		}
	}
	
	public override void UpdateMe()
	{
		ProgressWormholeActions();
	}
	
	public override void RenderMe(float sizefactor){
	}
	
	private void ProgressWormholeActions()
	{
		// Both textures move along v by deltaTime per frame but drift along u in opposite
		// directions at a tenth of that rate.
		this.innerMaterial.SetTextureOffset("_MainTex", innerMaterial.GetTextureOffset("_MainTex")+(new Vector2(Time.deltaTime/10,Time.deltaTime)));
		this.outerMaterial.SetTextureOffset("_MainTex", outerMaterial.GetTextureOffset("_MainTex")+(new Vector2(Time.deltaTime/-10,Time.deltaTime)));
		
		// Any missing lightning setup returns early, which also skips updating the collected
		// rotation and movement objects.
		if (lightningMaterial == null)
			return;
		if (lightningFrames == null)
			return;
		if (lightningFrames.Length != 3)
			return;
		
		for (int t = 0; t < 3; t++)
		{
			if (lightningFrames[t] == null)
				return;
		}
		
		// At 10 frames per second, a time of 1.25 gives 12.5 % 3 = 0.5, so frame 0, and a time of
		// 1.35 gives 1.5, so frame 1.
		int frame = (int)(Time.time*framesPerSecond%lightningFrames.Length);
		
		lightningMaterial.mainTexture = lightningFrames[frame];
		
		foreach(EnvRotation rot in envRotationObjects)
		{
			rot.UpdateMe();
		}
		
		
		
		foreach(EnvMovement movObj in envMoveObjects)
		{
			movObj.UpdateMe();
		}
		
	}
	

}
