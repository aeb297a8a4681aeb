/*
 * Static input and interpolation helpers. Mobile builds read touches and other platforms read the
 * left mouse button, and the per-frame mouse delta and last GUI position are worked out in Update
 * and kept in static fields for the query methods. Vector, rect and angle easing wrap Mathf per
 * component and mostly report when the value is within reach of its target.
 */
using UnityEngine;

public class MyUtilities : MonoBehaviour {
	/// <summary>
	/// A value of zero means there is no previous sample, so the first frame of a drag reports no
	/// movement.
	/// </summary>
	private static Vector2 oldMousePosition = Vector2.zero;
    private static Vector2 mouseDeltaPosition = Vector2.zero;
	public static Vector2 lastGUIPosition = Vector2.zero;

	void Update (){
        // The delta is cleared every frame, so getDeltaPosition returns zero on any frame without
        // mouse motion.
        mouseDeltaPosition = Vector2.zero;
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetMouseButton(0))
            {
                // A press that starts exactly at pixel (0,0) is also treated as having no previous
                // sample.
                if (oldMousePosition != Vector2.zero)
                {
                    mouseDeltaPosition = (Vector2)Input.mousePosition - oldMousePosition;
                }
                oldMousePosition = Input.mousePosition;
            }
            else {
                oldMousePosition = Vector2.zero;
            }
        }
		// lastGUIPosition changes only while input is present, so after release it keeps the last
		// held position.
		if (haveInput () > 0f) {
			lastGUIPosition = MyUtilities.getTouchPositionGUI ();
			} 
	}

	/// <summary>
	/// Returns the touch count on mobile and 1 or 0 for the left mouse button elsewhere.
	/// </summary>
	public static int haveInput(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return Input.touchCount;
		}
        else if (Input.GetMouseButton(0)) { return 1; }
		return 0;
	}

	/// <summary>
	/// On mobile only the first touch is checked, and only in its Began phase.
	/// </summary>
	public static bool haveClickInput(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Began)
                return true;
		} else if (Input.GetMouseButtonDown (0)) {
			return true;
		}

		return false;
	} 

	public static bool haveClickReleaseInput(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Ended)
                return true;
		} else if (Input.GetMouseButtonUp (0)) {
			return true;
		}
		
		return false;
	} 
	
	/// <summary>
	/// GUI coordinates put the origin at the top, so y is flipped: with a screen 1080 high, a y of
	/// 100 becomes 980. The mouse branch ignores index, and on mobile an index at or past
	/// touchCount throws.
	/// </summary>
	public static Vector2 getTouchPositionGUI(int index){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				return new Vector2(Input.touches[index].position.x, Screen.height - Input.touches[index].position.y);
			}
		} else if (Input.GetMouseButton (0)) {
			return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}
		return Vector2.zero;
	}

	public static Vector2 getTouchPositionGUI(){
		return MyUtilities.getTouchPositionGUI (0);
	}

	public static Vector2 getTouchPositionScreen(int index){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				return Input.touches[index].position;
			}
		} else if (Input.GetMouseButton (0)) {
			return Input.mousePosition;
		}
		return Vector2.zero;
	}
	
	public static Vector2 getTouchPositionScreen(){
		return MyUtilities.getTouchPositionScreen (0);
	}

	/// <summary>
	/// Returns -1 when there is no input, as a sentinel, rather than a time.
	/// </summary>
	public static float getDeltaTime(int index){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				return Input.touches[index].deltaTime;
			}
		} else if (Input.GetMouseButton (0)) {
			return Time.deltaTime;
		}
		return -1f;
	}

	public static float getDeltaTime(){
		return MyUtilities.getDeltaTime (0);
	}

	public static Vector2 getDeltaPosition(int index){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				return Input.touches[index].deltaPosition;
			}
		} else if (Input.GetMouseButton (0)) {
			// Returns the delta that Update stored for this frame.
			return mouseDeltaPosition;
		}
		return Vector2.zero;
	}
	
	public static Vector2 getDeltaPosition(){
		return MyUtilities.getDeltaPosition (0);
	}

	/// <summary>
	/// Eases each axis with Mathf.SmoothStep and logs the remaining distance on every call. It
	/// returns true only when the result equals the target exactly, which in practice means t is at
	/// least 1.
	/// </summary>
	public static bool SmoothStepVector(Vector3 from, Vector3 to, float t, ref Vector3 toChange) {
		toChange.Set(Mathf.SmoothStep(from.x, to.x, t), Mathf.SmoothStep(from.y, to.y, t), Mathf.SmoothStep(from.z, to.z, t));
		print(Vector3.Distance(toChange,to));
		if (Vector3.Distance(toChange,to) == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true only on an exact match, which in practice means t is at least 1.
	/// </summary>
	public static bool LerpVector(Vector3 from, Vector3 to, float t, ref Vector3 toChange) {
		toChange = Vector3.Lerp (from,to,t);

		if (Vector3.Distance(toChange,to) == 0) {
			return true;
		}
		return false;
	}
    public static void SmoothStepVector(Vector2 from, Vector2 to, float t, ref Vector2 toChange) {
        toChange.Set(Mathf.SmoothStep(from.x, to.x, t), Mathf.SmoothStep(from.y, to.y, t));
    }

    /// <summary>
    /// Despite the name, this uses LerpAngle per axis and so takes the short way around: 350 to 10
    /// at t 0.5 gives 360, a 10-degree step rather than 170.
    /// </summary>
    public static Vector3 SmoothStepEulerAngles(Vector3 from, Vector3 to, float t) {
        return new Vector3(Mathf.LerpAngle(from.x, to.x, t), Mathf.LerpAngle(from.y, to.y, t), Mathf.LerpAngle(from.z, to.z, t));
    }


    /// <summary>
    /// The caller must keep velocity between calls for the damping to work. Done means the summed
    /// absolute difference across the axes is under 1, so an offset of 0.3 on each axis (0.9)
    /// already returns true.
    /// </summary>
    public static bool SmoothDampVector(ref Vector3 current, Vector3 to, ref Vector3 velocity, float smoothtime)
	{
		current.Set(
			Mathf.SmoothDamp(current.x, to.x, ref velocity.x, smoothtime), 
			Mathf.SmoothDamp(current.y, to.y, ref velocity.y, smoothtime),
		    Mathf.SmoothDamp(current.z, to.z, ref velocity.z, smoothtime));

		if (Mathf.Abs(current.x - to.x) + Mathf.Abs(current.y - to.y) + Mathf.Abs(current.z - to.z) < 1){
			return true;
		}
		return false;

	}
	/// <summary>
	/// Uses a separate smooth time per axis and returns the new value instead of a done flag.
	/// </summary>
	public static Vector3 SmoothDampVector(Vector3 current, Vector3 to, ref Vector3 velocity, Vector3 smoothtime)
	{
		current.Set(
			Mathf.SmoothDamp(current.x, to.x, ref velocity.x, smoothtime.x), 
			Mathf.SmoothDamp(current.y, to.y, ref velocity.y, smoothtime.y),
		    Mathf.SmoothDamp(current.z, to.z, ref velocity.z, smoothtime.z));
		return current;
	}

	/// <summary>
	/// Eases toward a moving target. When the target has not moved, v0 is zero and the result is
	/// target plus the old gap times exp(-t): with deltaTime 0.02 and speed 0.1, t is 0.2 and about
	/// 18% of the gap closes. speed and deltaTime must be non-zero.
	/// </summary>
	public static Vector3 SmoothDampVectorFollowing(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed){
		float t = Time.deltaTime / speed;
		Vector3 v0 = (targetPosition - pastTargetPosition) / t;
		Vector3 v1 = (pastPosition - pastTargetPosition) + v0;
		return targetPosition - v0 + v1*Mathf.Exp(-t);
	}

	/// <summary>
	/// Adding 360 and taking %360 wraps results into the 0 to 360 range, so -10 becomes 350. Values
	/// below -360 stay negative, because % keeps the sign.
	/// </summary>
	public static Vector3 SmoothDampVectorEuler(Vector3 current, Vector3 to, ref Vector3 velocity, float smoothtime){
		current.Set(
			(Mathf.SmoothDampAngle(current.x, to.x, ref velocity.x, smoothtime)+360)%360, 
			(Mathf.SmoothDampAngle(current.y, to.y, ref velocity.y, smoothtime)+360)%360,
		    (Mathf.SmoothDampAngle(current.z, to.z, ref velocity.z, smoothtime)+360)%360);
		return current;
	}

	public static bool SmoothDampVector(ref Vector2 current, Vector2 to, ref Vector2 velocity, float smoothtime)
	{
		// Uses the same under-1 summed-difference rule as the 3D version, over two axes.
		current.Set(Mathf.SmoothDamp(current.x, to.x, ref velocity.x, smoothtime), Mathf.SmoothDamp(current.y, to.y, ref velocity.y, smoothtime));
		
		if (Mathf.Abs(current.x - to.x) + Mathf.Abs(current.y - to.y) < 1){
			return true;
		}
		return false;
	}

	public static bool SmoothDampRect(ref Rect current, Rect to, ref Rect velocity, float smoothtime)
	{
		// Rect members are properties and cannot be passed by ref, so velocity is copied into
		// locals, damped, and then written back.
		float vx = velocity.x;
		float vy = velocity.y;
		float vh = velocity.height;
		float vw = velocity.width;
		current.Set(Mathf.SmoothDamp(current.x, to.x, ref vx, smoothtime), Mathf.SmoothDamp(current.y, to.y, ref vy, smoothtime), Mathf.SmoothDamp(current.width, to.width, ref vw, smoothtime),  Mathf.SmoothDamp(current.height, to.height, ref vh, smoothtime));
		velocity.Set (vx, vy, vw, vh);
		if (Mathf.Abs(current.x - to.x) + Mathf.Abs(current.y - to.y) + Mathf.Abs(current.width - to.width) + Mathf.Abs(current.height - to.height) < 1){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the signed angle in degrees from v1 to v2 about axis n, from -180 to 180. Example:
	/// v1 (1,0,0), v2 (0,1,0) and n (0,0,1) give +90, and flipping n gives -90.
	/// </summary>
	public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
	{  
		return Mathf.Atan2(
			Vector3.Dot(n, Vector3.Cross(v1, v2)),
			Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}	
}
