using UnityEngine;

/// <summary>
/// Exposes hand state as plain GameObjects: a hand counts as tracked or grabbing while its marker
/// object is active, so whatever toggles those objects drives this class.
/// </summary>
public class HandsInput : MyMonoBehaviour
{
    // Hand positions. 
    public GameObject rightHandPosition;
    public GameObject leftHandPosition;
    // Track for controller. Is this hand valid?
    public GameObject rightHandTracking;
    public GameObject leftHandTracking;
    // Grabbing state. It could be validate, but maybe is really hard to recognize the Gestures for Real Sense.
    public GameObject rightHandGrabbing;
    public GameObject leftHandGrabbing;

    public Camera projectionCamera;

    /// <summary>
    /// Returns true if the left hand is being tracked.
    /// </summary>
    public bool IsLeftHandTracked
    {
        get
        {
            return leftHandTracking.activeSelf;
        }
    }

    /// <summary>
    /// Returns true if the right hand is being tracked.
    /// </summary>
	public bool IsRightHandTracked
	{
		get
		{
            return rightHandTracking.activeSelf;
		}
	}

    /// <summary>
    /// Returns the left hand position in the scene viewport.
    /// </summary>
    public Vector3 LeftHandViewPortPosition
    {
        get
        {
            // Viewport coordinates run from 0 to 1 across the camera view; z is the distance in
            // front of the camera.
            return projectionCamera.WorldToViewportPoint(leftHandPosition.transform.position);
        }
    }

    /// <summary>
    /// Returns the right hand position in the scene viewport.
    /// </summary>
    public Vector3 RightHandViewPortPosition
    {
        get
        {
            return projectionCamera.WorldToViewportPoint(rightHandPosition.transform.position);
        }
    }

    /// <summary>
    /// Return true if the left hand is grabbing. False when the hand isn't being tracked.
    /// </summary>
    public bool LeftHandGrabbing
    {
        get
        {
            // Grabbing is only trusted while the hand is tracked, so a stale grab flag from a lost
            // hand is never reported.
            if(IsLeftHandTracked)
                return leftHandGrabbing.activeSelf;
            else{
				// This getter has a side effect: reading it clears the grab marker of an untracked
				// hand, so it stays off when tracking comes back.
				leftHandGrabbing.SetActive(false);
				return false;
			}
        }
    }

    /// <summary>
    /// Return true if the right hand is grabbing. False when the hand isn't being tracked.
    /// </summary>
    public bool RightHandGrabbing
    {
        get
        {
            if (IsRightHandTracked)
                return rightHandGrabbing.activeSelf;
            else{
                // Same side effect as the left hand: reading this clears the grab marker while the
                // hand is lost.
                rightHandGrabbing.SetActive(false);
				return false;
			}
        }
    }

    /// <summary>
    /// Right hand position in screen
    /// </summary>
    public Vector3 RightHandScreenPosition
    {
        get
        {
            // Screen coordinates are in pixels with the origin at the bottom left, unlike the 0..1
            // viewport values above.
            return projectionCamera.WorldToScreenPoint(rightHandPosition.transform.position);
        }
    }

    /// <summary>
    /// Left hand position in screen
    /// </summary>
    public Vector3 LeftHandScreenPosition
    {
        get
        {
            return projectionCamera.WorldToScreenPoint(leftHandPosition.transform.position);
        }
    }

    #region MyMonoBehaviour implementation

    public override void StartMe ()
	{
	}

	public override void UpdateMe ()
	{
    }

    public override void RenderMe (float sizefactor)
	{
	}

    #endregion

    private void OnDestroy()
    {
    }
}
