/*
 * Moves gObj between the transforms in targets: it lerps from one to the next, pauses, then picks
 * the next pair. With loop set it cycles through them; with ForwBackw set it goes back and forth.
 * Travel time is scaled by distance and Speed.
 */
using UnityEngine;

public class RobotEnvMovement : MyMonoBehaviour {
	
	public GameObject gObj;
	
	// public float values
	public float Speed = 1.0f;
	private float lerpTime = 0.8f;
	public float rotationTime = 0.5f;
	private float startStopDist = 2f;
	
	// public Transform values
	public Transform[] targets = new Transform[3];
	
	private float perc;
	private float currentLerpTime;
	private bool newTarget = true;
	private float getDistance;
	
	private Vector3 fromPosV3;
	private Vector3 toPosV3;
	private int ArrayPos;
	private int ArrayPosNext = 1;
	
	private float startStopPos;
	
	//A or B ablauf
	public bool ForwBackw = true;
	
	public bool loop;
	
	// rotation
	private Quaternion newRotation;
	private Quaternion fromRotation;
	public float restTime = 0.5f;
	private bool moveUp = true;

	public override void StartMe ()
	{
	}

	public override void UpdateMe ()
	{
		
		//Hoch und runter gehen
		
		
		currentLerpTime += Time.deltaTime;
		
		Move(targets[ArrayPos], targets[ArrayPosNext]);
		// Once perc passes 1 plus restTime, the segment ends: the state is reset and newTarget
		// makes Move capture fresh endpoints on the next frame.
		if(perc > 1+restTime){
			currentLerpTime = 0f;
			newTarget = true;
			perc = 0f;
			
			if(loop){
			LoopGOs();
			}
			
			if(ForwBackw){
				ForwBackwGOs();
			}
			
		}
		

	}

	public override void RenderMe (float sizefactor)
	{
	}
	
	void Move(Transform fromPos, Transform toPos){
		
		if(newTarget){
			fromPosV3 = fromPos.position;
			toPosV3 = toPos.position;
			
			getDistance = Vector3.Distance(fromPosV3, toPosV3);
			
			// The point 2 units before the target; RunState is called before it and IdleState
			// after it.
			startStopPos = getDistance - startStopDist;
			
			newTarget = false;
		}
		
		// Duration grows with distance. Example: distance 20, Speed 1 gives 0.8·2 = 1.6 s to reach
		// perc 1. Lerp then holds the target while perc rises to 1.5, a further 0.8 s pause.
		perc = currentLerpTime / (lerpTime*(getDistance/10) ) * Speed;
		gObj.transform.position = Vector3.Lerp(fromPosV3,toPosV3, perc);
		
		float currentPos = getDistance*perc;
		
		if(perc > 0f && startStopPos > currentPos){
			RunState();
		} 
		
		if(startStopPos < currentPos ){
			IdleState();
		}
	}
	
	
	void IdleState(){
	}
	
	void RunState(){
	}
	
	//changes ArrayPos in a loop, setting it +1
	void LoopGOs(){
		// Example with 3 targets: the pairs go 0→1, 1→2, 2→0, 0→1, wrapping after the last index.
		ArrayPos = ArrayPosNext;
		if(ArrayPosNext>=targets.Length-1){
			ArrayPosNext = 0;
			
		}else{
			ArrayPosNext++;
		}
	}
	//setzt ArrayPos +1 oder -1
	void ForwBackwGOs(){
		
		// moveDown is always true, so moveUp alone picks the branch. With 3 targets the pairs go
		// 0→1, 1→2, 2→1, 1→0, 0→1, reversing at each end.
		bool moveDown = true;
		
		int backupPos = ArrayPosNext;
		
		if(moveUp != moveDown){
			if(ArrayPosNext<=0){
				moveUp = true;
				ArrayPosNext++;
				ArrayPos = backupPos;

			}else{
				ArrayPosNext--;
				ArrayPos = backupPos;
			}
		}
		else if(moveUp == moveDown){
			if(ArrayPosNext>=targets.Length-1){
				ArrayPosNext = ArrayPos;
				ArrayPos = backupPos;
				moveUp = false;


			}else{
				ArrayPosNext++;
				ArrayPos = backupPos;
			}
		}
		
		
	}
}
