/*
 * Plays the tutorial sprite animation again whenever accumulated frame time passes five seconds,
 * then restarts counting from zero.
 */
using UnityEngine;

public class AnimationController : MyMonoBehaviour {
	public UISpriteAnimation tutorialAnimation;
	private float timer;
	private float timerLimit = 5.0f;
	public override void StartMe () {
	}
	
	public override void UpdateMe () {
		timer += Time.deltaTime;
		if (timer > timerLimit) {
			tutorialAnimation.Play();
			timer = 0;
		}
	}
	
	public override void RenderMe (float sizefactor) {
	}
}
