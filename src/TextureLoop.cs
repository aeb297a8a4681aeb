/*
 * Scrolls a material's texture: each LateUpdate adds uvAnimationRate times frame time to an
 * offset, applied only while the renderer is enabled.
 */
using UnityEngine;

public class TextureLoop : MonoBehaviour {
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	Vector2 uvOffset = Vector2.zero;
	void LateUpdate() 
	{
		// The offset keeps growing while the renderer is disabled; at a rate of (1, 0), one second
		// adds 1 to x.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		if( renderer.enabled )
		{	
			renderer.materials[materialIndex].SetTextureOffset( textureName, uvOffset );
		}
	}
}
