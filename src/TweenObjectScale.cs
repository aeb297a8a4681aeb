/*
 * Pulses an object's scale between its current scale and scaleFactor times that scale, each leg
 * lasting duration seconds. StopTweenScale halts the coroutines and eases the object back to the
 * recorded scale over one second.
 */
using UnityEngine;
using System.Collections;

public class TweenObjectScale : MyMonoBehaviour {

	Vector3 originalScale;
	public float duration = 1.0f;
	public float scaleFactor = 1.5f;
	
	public override void StartMe () {
	}
	
	public override void UpdateMe () {
	}
	
	public override void RenderMe (float sizefactor) {
	}

	public void StartTweenScale() {

		Vector3 scaleFrom = gameObject.transform.localScale;
		originalScale = scaleFrom;
		Vector3 scaleTo = scaleFrom * scaleFactor;
		
		StartCoroutine (StartTweenScaleCoroutine(scaleFrom, scaleTo));
	}

	public void StopTweenScale() {

		StopAllCoroutines();
		iTween.ScaleTo(gameObject, originalScale, 1.0f);
	}

	IEnumerator StartTweenScaleCoroutine(Vector3 scaleFrom, Vector3 scaleTo){

		float currTime = 0;

		while (currTime < duration) {

			// With a scale of 1, a factor of 1.5 and a duration of 1, half a second in gives 1.25.
			Vector3 newScale = Vector3.Lerp(scaleFrom, scaleTo, currTime/duration);
			this.transform.localScale = newScale;
			currTime += Time.deltaTime;
			yield return null;
		}

		StartCoroutine (StartTweenScaleCoroutine(scaleTo, scaleFrom));
	}

	void OnClick() {

		StopTweenScale();
	}
}
