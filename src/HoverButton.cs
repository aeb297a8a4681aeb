/*
 * Fires a message after the cursor has rested on this object for hoverDuration real-time seconds,
 * and scales the object up while it is hovered. CursorControl's enter and exit events start and
 * stop the hover. Update turns elapsed time into completion and mirrors it onto an optional Hover
 * component. Once completion passes 1, it sends message to messageTarget, or to this object when
 * there is none.
 */
using UnityEngine;

public class HoverButton : MonoBehaviour
{
	/// <summary>
	/// Fraction of hoverDuration elapsed in the current hover, set to 0 when not hovering. It can
	/// exceed 1.
	/// </summary>
	public float completion;

	public GameObject messageTarget;

	public GameObject hoverObject;

	public bool repeatHovers;

	private float repeatPretime;

	public string message = "OnHoverButtonDidComplete";

	public float hoverDuration = 2f;

	private float hoverStartTime;

	private bool isHovering;

	private Vector3 origScale;

	public float hoverScaleFactor = 1.2f;

	public float hoverScaleDuration = 1f;

	private bool isNewHover = true;

	private void Start()
	{
	}

	private void OnEnable()
	{
		// The rest scale is re-read at each enable, and hover scaling multiplies it.
		origScale = base.gameObject.transform.localScale;
		CursorControl.OnCursorEnter += OnCursorHoverEnter;
		CursorControl.OnCursorExit += OnCursorHoverExit;
	}

	private void OnDisable()
	{
		CursorControl.OnCursorEnter -= OnCursorHoverEnter;
		CursorControl.OnCursorExit -= OnCursorHoverExit;
		// A button disabled while hovered goes back to its rest scale, which the next enable takes.
		iTween.Stop(base.gameObject);
		base.gameObject.transform.localScale = origScale;
	}

	private void OnCursorHoverEnter(GameObject hitObject)
	{
		if (hitObject == base.gameObject)
		{
			// realtimeSinceStartup keeps the timer running even when timeScale is 0.
			hoverStartTime = Time.realtimeSinceStartup;
			isNewHover = true;
			isHovering = true;
			iTween.ScaleTo(base.gameObject, iTween.Hash("scale", hoverScaleFactor * origScale, "time", hoverScaleDuration, "easetype", iTween.EaseType.easeOutQuad));
		}
	}

	private void OnCursorHoverExit(GameObject hitObject)
	{
		if (hitObject == base.gameObject)
		{
			isHovering = false;
			// Stops the grow tween first so the shrink tween does not compete with it.
			iTween.Stop(base.gameObject);
			iTween.ScaleTo(base.gameObject, iTween.Hash("scale", origScale, "time", hoverScaleDuration, "easetype", iTween.EaseType.easeOutQuad));
		}
	}

	private void Update()
	{
		if (isHovering)
		{
			completion = (Time.realtimeSinceStartup - hoverStartTime) / hoverDuration;
			if (hoverObject != null)
			{
				hoverObject.GetComponent<Hover>().completion = completion;
			}
			// Continues only once completion passes 1 and this hover has not already fired.
			if (!(completion > 1f) || !isNewHover)
			{
				return;
			}
			// Repeating hovers restart the timer instead of marking the hover used. With
			// hoverDuration 2 and repeatPretime 0, the message fires about every 2 seconds.
			if (repeatHovers)
			{
				hoverStartTime = Time.realtimeSinceStartup - repeatPretime;
			}
			else
			{
				isNewHover = false;
			}
			if (messageTarget != null)
			{
				messageTarget.SendMessage(message);
			}
			else
			{
				base.gameObject.SendMessage(message);
			}
		}
		else
		{
			completion = 0f;
		}
	}
}
