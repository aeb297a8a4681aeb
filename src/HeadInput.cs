/*
 * Picks which of four head markers is the user's face, and reports its position, its distance and
 * an estimated eye spacing on screen. StartMe must run before UpdateMe, because UpdateMe compares
 * each marker with the position it stored on the previous call. UpdateMe sets currentFaceIndex,
 * which every position getter reads; when there is no face, the getters return zero instead. A
 * lost face is still reported for two more calls before tracking drops.
 */
using UnityEngine;


public class HeadInput : MyMonoBehaviour
{

    /// <summary>
    /// Array with head fixed positions.
    /// </summary>
    public GameObject[] headPositions;

    /// <summary>
    /// Positions from the previous UpdateMe, one per marker; the loop reads and rewrites all four
    /// on each call.
    /// </summary>
    private Vector3[] lastPositions;
	public bool isTracking;
    /// <summary>
    /// Grace counter; UpdateMe resets it to 3 on every good frame. It starts at 0, so before the
    /// first detection no head is reported.
    /// </summary>
    private int framesLost = 0;
    /// <summary>
    /// Index into headPositions of the chosen face, or -1 when there is none; only UpdateMe sets
    /// it.
    /// </summary>
    private int currentFaceIndex = -1;

    /// <summary>
    /// Camera of render
    /// </summary>
    public Camera projectionCamera;

    #region properties

    /// <summary>
    /// Returns true if head is detected
    /// </summary>
    public bool IsHeadDetected
    {
        get
        {
            return isTracking;
        }
    }

    /// <summary>
    /// Returns the face Viewport position.
    /// </summary>
    public Vector3 FaceViewportPosition
    {
        get
        {
			if (currentFaceIndex >= 0)
			{
				// The x coordinate is negated before projecting, so the face appears mirrored on
				// screen; Distance uses the unmirrored position.
				return projectionCamera.WorldToViewportPoint (new Vector3(-headPositions [currentFaceIndex].transform.position.x, 
			                                                                        headPositions [currentFaceIndex].transform.position.y, 
			                                                                        headPositions [currentFaceIndex].transform.position.z));
			}
			return Vector3.zero;
        }
    }

    public Vector3 FaceScreenPosition
    {
        get
        {
			if (currentFaceIndex >= 0)
			{
				return projectionCamera.WorldToScreenPoint(new Vector3(-headPositions [currentFaceIndex].transform.position.x, 
			                                                                         headPositions [currentFaceIndex].transform.position.y,
			                                                                         headPositions [currentFaceIndex].transform.position.z));            
			}
			return Vector3.zero;
        }
    }

    public float Distance
    {
        get
        {
			if(currentFaceIndex >= 0)
			{
	            return Mathf.Abs(Vector3.Distance(projectionCamera.transform.position, headPositions[currentFaceIndex].transform.position));
			}
			return 0f;
        }
    }

    /// <summary>
    /// Returns the current distance between eyes in screen.(ViewPort)
    /// </summary>
    public float EyeDistanceOnScreen
    {
        get
        {
			if(currentFaceIndex >= 0)
			{
				// Maps distance onto 100 down to 5, so closer faces give larger values: at
				// distance 50, t is 0.5 and the result is 52.5; at 100 or more the result stays 5.
				return Mathf.Lerp(100,5,Mathf.Clamp(Distance,1,100)/100);
			}
			return 0f;
        }
    }

    /// <summary>
    /// Virtual field of view in virtual space
    /// </summary>
    public float VirtualFieldOfView
    {
        get
        {
            return projectionCamera.fieldOfView;
        }

        set
        {
            projectionCamera.fieldOfView = value;
        }
    }


    #endregion

    #region MyMonoBehaviour implementation

    public override void StartMe ()
	{
        lastPositions = new Vector3[4] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
    }

	public override void UpdateMe ()
	{
        float minDistance = float.PositiveInfinity;
        isTracking = false;
        float distanceFromLastPosition;
        float distanceFromCamera = float.PositiveInfinity;

        // The bound is fixed at 4, so headPositions needs at least four entries, whatever its
        // length.
        for (int i = 0; i < 4; i++)
        {
            distanceFromLastPosition = Mathf.Abs(Vector3.Distance(headPositions[i].transform.position, lastPositions[i]));
            distanceFromCamera = Mathf.Abs(Vector3.Distance(headPositions[i].transform.position, projectionCamera.transform.position));
          
            // A marker counts only if it moved since the last call but by less than 10, lies
            // farther than 10 from the camera, and is nearer than any earlier match; a marker that
            // did not move at all is rejected.
            if (distanceFromLastPosition > 0 && 
                distanceFromLastPosition < 10 && 
                distanceFromCamera > 10 && 
                distanceFromCamera < minDistance)
            {
                isTracking = true;
                minDistance = distanceFromCamera;
                currentFaceIndex = i;
                framesLost = 3;
            }

            lastPositions[i] = headPositions[i].transform.position;
        }

        if (!isTracking)
        {
            // After a good call sets framesLost to 3, the first miss leaves 2 and the second
            // leaves 1, both still tracking with the old index; the third miss reaches 0 and
            // clears the face.
            framesLost--;
            isTracking = true;

            if (framesLost <= 0)
            {
                isTracking = false;
                currentFaceIndex = -1;
            }
        }
	}

	public override void RenderMe (float sizefactor)
	{
	}

    #endregion
}
