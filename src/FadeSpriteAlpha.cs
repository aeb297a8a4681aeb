/*
 * Fades this object's alpha to zero over the given duration whenever WarehouseHovercraft raises
 * OnFadeAlpha, and listens only while enabled.
 */
using UnityEngine;

public class FadeSpriteAlpha : MyMonoBehaviour {

	public override void StartMe ()
	{
	}

	public override void UpdateMe ()
	{
	}

	public override void RenderMe (float sizefactor)
	{
	}
	
	void OnEnable() {
		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable() {
		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}
	
	private void FadeAlpha(float fadeDuration) {
		TweenAlpha.Begin(this.gameObject, fadeDuration, 0.0f);
	}
}
