/*
 * Moves an object along z to keep a fixed gap from the Hovercraft singleton while the warehouse
 * hovercraft drives to the exit. MovingToExit records the current z gap and starts following, and
 * ReachedExit stops it. Pit stop pause events freeze the follow while paused. With useGameCamera
 * set, the follower is the game camera: MovingToExit resets its smoothing and shake, and Update
 * moves nothing.
 */
using UnityEngine;

public class FollowGameObject : MyMonoBehaviour
{
	public bool useGameCamera;

	private bool followTarget;

	private Transform Target;

	private float zDistanceOffset;

	private Transform followerObject;

	private bool isGamePaused;

	private Vector3 smoothVelocity = Vector3.zero;

	private float smoothTime = 0.5f;

	public override void StartMe()
	{
		Debug.Log("Follow Game camera STARTME");
		if (useGameCamera)
		{
			followerObject = Singleton<GameCamera>.Instance.MyCamera.transform;
		}
		else
		{
			followerObject = base.transform;
		}
		Target = Singleton<Hovercraft>.Instance.transform;
	}

	public override void UpdateMe()
	{
	}

	public void Update()
	{
		if (followTarget && Target != null && !isGamePaused)
		{
			// Only z tracks the target, while x and y stay where the follower already is. For
			// example, a target at z 10 with an offset of 4 gives a goal z of 6.
			Vector3 targetPosition = new Vector3(followerObject.position.x, followerObject.position.y, Target.position.z - zDistanceOffset);
			if (!useGameCamera)
			{
				followerObject.position = Vector3.SmoothDamp(followerObject.position, targetPosition, ref smoothVelocity, smoothTime);
			}
		}
	}

	public override void RenderMe(float sizefactor)
	{
	}

	public void OnEnable()
	{
		WarehouseHovercraft.OnMovingToExit += MovingToExit;
		WarehouseHovercraft.OnReachedExit += ReachedExit;
		PitstopPause.PitStopPause += OnPitStopPause;
	}

	public void OnDisable()
	{
		WarehouseHovercraft.OnMovingToExit -= MovingToExit;
		WarehouseHovercraft.OnReachedExit -= ReachedExit;
		PitstopPause.PitStopPause -= OnPitStopPause;
	}

	public void MovingToExit()
	{
		if (Target == null)
		{
			// Fills followerObject and Target when this event arrives before StartMe has run.
			StartMe();
		}
		// The gap is stored as an absolute value and applied on the lower-z side of the target.
		zDistanceOffset = Mathf.Abs(Target.position.z - followerObject.position.z);
		if (useGameCamera)
		{
			Singleton<GameCamera>.Instance.SmoothingImmediate = 0.1f;
			Singleton<GameCamera>.Instance.shakeTime = 0f;
			Singleton<GameCamera>.Instance.smoothingVelocity = 0f;
		}
		Debug.Log("Following hovercraft " + base.gameObject);
		followTarget = true;
	}

	public void ReachedExit()
	{
		followTarget = false;
	}

	public void OnPitStopPause(bool isPaused)
	{
		isGamePaused = isPaused;
	}
}
