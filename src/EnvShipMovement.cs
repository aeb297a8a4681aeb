using UnityEngine;

/// <summary>
/// Moves gObj leg by leg between targets and turns it to face each leg. Needs at least two targets.
/// </summary>
public class EnvShipMovement : MyMonoBehaviour
{
	#region Fields
	public GameObject gObj;
	public Transform[] targets = new Transform[3];
	private float perc;
	private float rotPerc;
	private float lerpTime = 0.8f;
	private float currentLerpTime;
	private float getDistance;
	private Vector3 fromPosV3;
	private Vector3 toPosV3;
	private bool newTarget = true;
	private int ArrayPosNext = 1;
	private int ArrayPos;
	private float startStopPos;
	private float startStopDist = 2f;
	public float rotationTime = 0.5f;

	private Quaternion newRotation;
	private Quaternion fromRotation;

	public bool ForwBackw = true;
	public bool loop;
	public float restTime = 0.5f;
	private bool moveUp = true;
	#endregion

	#region MyMonoBehaviour implementation

	public override void StartMe(){
	}

	public override void UpdateMe(){

		currentLerpTime += Time.deltaTime;

		Move(targets[ArrayPos], targets[ArrayPosNext]);

		// Lerp clamps at 1, so gObj waits at the target while perc climbs on to 1 + restTime. The
		// pause is a share of the leg time, not seconds.
		if(perc > 1f + restTime )
		{
			currentLerpTime = 0f; //reset the time
			newTarget = true; //so it calculates new distance to travel
			perc = 0f; //reset percentage, otherwise it would go into new lerp at -x%
			rotPerc = 0f;

			// When both flags are set, both index updates run in one step.
			if(loop == true){
				//increase target array index
				LoopGOs(); //loops object between gameObjects specified	
			}
			if(ForwBackw == true)
			{
				ForwBackwGOs();
			}
		}
	}

	public override void RenderMe(float sizefactor){

	}

	#endregion

	#region Methods

	/// <summary>
	/// Leg time is lerpTime * distance / 10, a steady 12.5 units per second: 20 units take 1.6 s.
	/// </summary>
	private void Move(Transform fromPos, Transform toPos)
	{
		if( newTarget == true )
		{
			fromPosV3 = fromPos.position;
			toPosV3 = toPos.position;
			getDistance = Vector3.Distance(fromPosV3, toPosV3);
			startStopPos = getDistance - startStopDist; //distance used for walk to idle trigger
			newTarget = false;
			
			//calculate target rotation
			newRotation = Quaternion.LookRotation(toPosV3 - fromPosV3);
			fromRotation = gObj.transform.rotation;
		}
		// Slerp clamps, so the turn ends after rotationTime seconds whatever the leg length.
		rotPerc = currentLerpTime / (rotationTime);
		
		//lerp only rotation part, OR rotation and translation
		gObj.transform.rotation = Quaternion.Slerp (fromRotation, newRotation, rotPerc);
		//calculate lerp
		perc = currentLerpTime/(lerpTime*(getDistance / 10f));	
		
		//lerp movement + rotation
		gObj.transform.position = Vector3.Lerp (fromPosV3, toPosV3, perc);
		
		//calculate total distance travelled
		float getDistTravelled = getDistance * perc;
		//start walking state
		if(perc > 0 && startStopPos > getDistTravelled)
		{
			RunState();
		}
		//start idle
		if(startStopPos < getDistTravelled)
		{
			IdleState();
		}
	}

	private void IdleState()
	{
	}
	
	private void RunState()
	{
	}

	private void LoopGOs()
	{
		ArrayPos = ArrayPosNext;
		if(ArrayPosNext >= targets.Length - 1)
		{
			ArrayPosNext = 0;
		}
		else
		{
			ArrayPosNext++;
		}
	}

	/// <summary>
	/// With three targets the legs run 0 to 1, 1 to 2, 2 to 1, 1 to 0, then repeat.
	/// </summary>
	private void ForwBackwGOs()
	{
		bool direction = true;
		int ArrayCurrentTemp = ArrayPosNext;
		
		if(moveUp == false)
		{
				if(ArrayPosNext <= 0)
				{
					moveUp = true;
					ArrayPosNext++;
					ArrayPos = ArrayCurrentTemp;
				}
				else
				{
					ArrayPosNext--;
					ArrayPos = ArrayCurrentTemp;
				}
		}
		else if(moveUp == direction)
		{
			if(ArrayPosNext >= targets.Length - 1)
			{
				//we are moving to the end so start subtracting
				ArrayPosNext = ArrayPos;
				ArrayPos = ArrayCurrentTemp;
				moveUp = false;
			}
			else
			{
				ArrayPosNext++;
				ArrayPos = ArrayCurrentTemp;
			}
		}
	}


	#endregion
}
