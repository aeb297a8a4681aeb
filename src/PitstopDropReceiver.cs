/*
 * Scales a pit stop drop target with NGUI's TweenScale in response to the UI camera's hover,
 * press, select and drag events. A drop is handed to PitstopParts as a choice for this object's
 * module slot. Start caches the tween target's rest scale once, and each scaling handler calls
 * Start first in case these events arrive before Unity's Start. Each tween runs over duration
 * seconds toward the rest scale multiplied by hover, by pressed, or by 1.
 */
using UnityEngine;

public class PitstopDropReceiver : MonoBehaviour
{
	public Hovercraft.ModulePositions modulePosition;

	public PitstopParts pitstopParts;

	/// <summary>
	/// Multipliers of the rest scale. For example, a rest scale of 2 with hover 1.1 tweens to 2.2.
	/// </summary>
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);

	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

	public float duration = 2f;

	public Transform tweenTarget;

	private Vector3 mScale;

	private bool mStarted;

	private void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null)
			{
				tweenTarget = base.transform;
			}
			mScale = tweenTarget.localScale;
		}
	}

	/// <summary>
	/// On re-enable, the scale is set from whether the pointer is over the object at that moment.
	/// </summary>
	private void OnEnable()
	{
		if (mStarted)
		{
			OnHover(UICamera.IsHighlighted(base.gameObject));
		}
	}

	private void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			// A disable snaps any tween to the rest scale and stops it, so the next enable starts
			// from rest.
			TweenScale tweenScale = tweenTarget.GetComponent<TweenScale>();
			if (tweenScale != null)
			{
				tweenScale.value = mScale;
				tweenScale.enabled = false;
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		if (base.enabled)
		{
			if (!mStarted)
			{
				Start();
			}
			// On release, the scale goes to the hover size if the pointer is still over the
			// object, and to the rest size otherwise.
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : (UICamera.IsHighlighted(base.gameObject) ? Vector3.Scale(mScale, hover) : mScale)).method = UITweener.Method.EaseInOut;
			UnityEngine.MonoBehaviour.print("DragDropReceiver OnPress " + isPressed + " ," + base.gameObject.name);
		}
	}

	private void OnDragOver()
	{
		if (base.enabled)
		{
			if (!mStarted)
			{
				Start();
			}
			TweenScale.Begin(tweenTarget.gameObject, duration, Vector3.Scale(mScale, hover)).method = UITweener.Method.EaseInOut;
		}
	}

	private void OnDragOut()
	{
		if (base.enabled)
		{
			if (!mStarted)
			{
				Start();
			}
			TweenScale.Begin(tweenTarget.gameObject, duration, mScale).method = UITweener.Method.EaseInOut;
		}
	}

	private void OnDrop()
	{
		// A drop selects index 0 for this slot.
		pitstopParts.SelectPart(modulePosition, 0);
		UnityEngine.MonoBehaviour.print("OnDrop " + base.gameObject.name);
	}

	private void OnHover(bool isOver)
	{
		if (base.enabled)
		{
			if (!mStarted)
			{
				Start();
			}
			TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
		}
	}

	private void OnSelect(bool isSelected)
	{
		// A selection shows the hover scale only under the controller scheme, while a deselection
		// returns the scale to rest under every scheme.
		if (base.enabled && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		{
			OnHover(isSelected);
		}
	}
}
