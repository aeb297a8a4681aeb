/*
 * From Awake, switches off the UICamera on this object for timeToKeepBlockerActive seconds so it
 * handles no UI events, then turns it back on from a coroutine.
 */
using System.Collections;
using UnityEngine;

public class InteractionBlock : MonoBehaviour
{
	public float timeToKeepBlockerActive = 2f;

	private void Awake()
	{
		DisableEventsForDuration(timeToKeepBlockerActive);
	}

	public void DisableEventsForDuration(float time)
	{
		UICamera cam = GetComponent<UICamera>();
		if (cam != null)
		{
			cam.enabled = false;
		}
		StartCoroutine(DisableEventsForDurationCoroutine(time));
	}

	private IEnumerator DisableEventsForDurationCoroutine(float time)
	{
		// WaitForSeconds counts scaled time, so a timeScale of 0 holds the block indefinitely.
		yield return new WaitForSeconds(time);
		UICamera cam = GetComponent<UICamera>();
		if (cam != null)
		{
			cam.enabled = true;
		}
	}
}
