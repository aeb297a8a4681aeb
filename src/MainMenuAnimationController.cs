/*
 * Steps a sprite through a list of frame names, one every changeEvery seconds. It then resets to
 * the first frame, mirrors the sprite horizontally and starts again, so each pass faces the
 * opposite way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuAnimationController : MyMonoBehaviour
{
	public UISprite headSprite;
	public string[] frames;
	public float changeEvery;
	float count;

	public int myIndex;
	private float totalTime;

	public override void StartMe()
	{
	}

	public override void UpdateMe()
	{
	}

	public override void RenderMe(float sizefactor)
	{
	}

	void OnEnable()
	{
		// Length of one pass; for example, 4 frames at 0.25 s gives 1 s.
		totalTime = changeEvery * frames.Length;
		headSprite = GetComponent<UISprite>();
		StartCoroutine(Cycle());
	}

	void OnDisable()
	{
		StopAllCoroutines();
		headSprite.spriteName = frames[0];
	}

	IEnumerator Cycle()
	{
		var t = 0f;

		myIndex = 0;

		while (t < totalTime)
		{
			t += Time.deltaTime;
			count += Time.deltaTime;
			if (count > changeEvery)
			{
				count = 0;
				myIndex += 1;
				// myIndex can run past the last frame near the end of a pass; this guard keeps the
				// last frame shown instead of indexing out of range.
				if (myIndex <= frames.Length - 1)
					headSprite.spriteName = frames[myIndex];
			}
			yield return 0;
		}

		headSprite.spriteName = frames[0];
		if (headSprite.transform.localScale.x > 0)
		{
			headSprite.transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			headSprite.transform.localScale = new Vector3(1, 1, 1);
		}
		// Restarting from the coroutine's own end makes it loop until OnDisable stops all
		// coroutines.
		StartCoroutine(Cycle());
	}

}
