/*
 * A walker that moves along the linked RaceTrackPoint chain, forward or backward by the sign of
 * personalSpeed. Its rate is the track's global Speed times |personalSpeed|. Progress toward the
 * neighbouring point is kept as a fraction; each frame the walker advances it, steps to new points
 * as it passes 1, and lerps position and rotation between the two points. Optional callbacks
 * report reaching the chain's end, each waypoint change, and, one frame later, crossing into a new
 * part. StartMe must be called with a point before UpdateMe.
 */
using UnityEngine;
using System.Collections;

public class RaceTrackPosition : SmoothedGameObject {

	private Vector3 currentPosition = Vector3.zero;
	private Quaternion currentRotation = Quaternion.identity;
	public RaceTrackPoint currentPoint;
	/// <summary>
	/// Fraction of the way from currentPoint toward its neighbour in the walking direction; the
	/// interpolation below uses it as t.
	/// </summary>
	private float currentRelativePosition;
	public float personalSpeed = 1.0f;

	public RaceTrackPart CurrentRaceTrackPart;
	
	public delegate void reachedEndOfPath();
	public delegate void changedParent(RaceTrackPart lastPart, RaceTrackPart currentPart);
	public delegate void changedWaypoint();
	
	public reachedEndOfPath ReachedEndOfPathFkt;
	public changedParent ChangedParentFkt;
	public changedWaypoint ChangedWaypointFkt;
	
	RaceState raceState;


	public void StartMe(RaceTrackPoint point, float relativePosition){
		
		base.StartMe();
		currentPoint = point;
		gameObject.transform.rotation = point.transform.rotation;
		gameObject.transform.position = point.transform.position;
		this.setToParent();
		// The starting fraction; for example, the camera walker starts at 0.5.
		currentRelativePosition = relativePosition;
		CurrentRaceTrackPart = currentPoint.Parentpart;
		this.Smoothing = 0.25f;

		raceState = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;
		

	}

	public override void UpdateMe (){
		if(currentPoint == null) return;

		// Example: DeltaTime 0.02, Speed 10, personalSpeed -1 adds 0.2 per frame. The increment
		// never goes negative because of Abs; the direction is decided separately.
		currentRelativePosition += GameTime.DeltaTime*Singleton<RaceTrack>.Instance.raceTrackPath.Speed*Mathf.Abs(personalSpeed);

		// At the end of the chain the callback fires every frame and the walker does not move, but
		// the fraction keeps growing. Once the chain is extended, the loop below catches up by
		// several points.
		if(personalSpeed > 0f && currentPoint.NextPoint == null) {
			if(ReachedEndOfPathFkt != null)
				ReachedEndOfPathFkt();
			return;
		}
		else if(personalSpeed < 0f && currentPoint.LastPoint == null) {
			if(ReachedEndOfPathFkt != null)
				ReachedEndOfPathFkt();
			return;
		}
		
		// A loop, not a single if, so a large frame step of, say, 2.3 moves two points ahead and
		// leaves 0.3. It stops at the end of the chain, which the check below then reports.
		while(currentRelativePosition >= 1 && (personalSpeed > 0f ? currentPoint.NextPoint : currentPoint.LastPoint) != null){
			if(personalSpeed > 0f) {
				currentPoint = currentPoint.NextPoint;
			}
			else{ 
				currentPoint = currentPoint.LastPoint;
			}
			if(ChangedWaypointFkt != null)
				ChangedWaypointFkt();
			
			currentRelativePosition--;

			// The part change is reported through a coroutine so that the callback runs a frame
			// later with the old part; nothing is reported while no part has been recorded yet.
			if(CurrentRaceTrackPart != null && currentPoint.Parentpart != CurrentRaceTrackPart){
				StartCoroutine(changeParent(CurrentRaceTrackPart));
			}
			
			CurrentRaceTrackPart = currentPoint.Parentpart;

		}
		
		// The loop may have stopped on the last point, where there is no neighbour to interpolate
		// toward.
		if(personalSpeed > 0f && currentPoint.NextPoint == null) {
			if(ReachedEndOfPathFkt != null)
				ReachedEndOfPathFkt();
			return;
		}
		else if(personalSpeed < 0f && currentPoint.LastPoint == null) {
			if(ReachedEndOfPathFkt != null)
				ReachedEndOfPathFkt();
			return;
		}
		
		if(personalSpeed > 0f){
			currentPosition = Vector3.Lerp(currentPoint.gameObject.transform.position , currentPoint.NextPoint.gameObject.transform.position, currentRelativePosition );
			currentRotation = Quaternion.Lerp(currentPoint.gameObject.transform.rotation , currentPoint.NextPoint.gameObject.transform.rotation, currentRelativePosition );
		}
		else{
			// Backward walkers interpolate toward LastPoint using the same growing fraction.
			currentPosition = Vector3.Lerp(currentPoint.gameObject.transform.position , currentPoint.LastPoint.gameObject.transform.position, currentRelativePosition );
			currentRotation = Quaternion.Lerp(currentPoint.gameObject.transform.rotation , currentPoint.LastPoint.gameObject.transform.rotation, currentRelativePosition );
		}
		
		gameObject.transform.rotation = currentRotation;
		gameObject.transform.position = currentPosition;
		
		base.UpdateMe();
	}
	
	/// <summary>
	/// Jumps one point forward without changing the fraction or firing callbacks. If that lands on
	/// the last point, it asks the path to append a part directly, so that NextPoint exists for the
	/// lerp.
	/// </summary>
	public void Forcestep(){
		
		
		currentPoint = currentPoint.NextPoint;
		if(currentPoint.NextPoint == null)
			Singleton<RaceTrack>.Instance.raceTrackPath.BuildPointReachedEnd();
		
		currentPosition = Vector3.Lerp(currentPoint.gameObject.transform.position , currentPoint.NextPoint.gameObject.transform.position, currentRelativePosition );
		currentRotation = Quaternion.Lerp(currentPoint.gameObject.transform.rotation , currentPoint.NextPoint.gameObject.transform.rotation, currentRelativePosition );
		gameObject.transform.rotation = currentRotation;
		gameObject.transform.position = currentPosition;
		
		CurrentRaceTrackPart = currentPoint.Parentpart;
		
		base.UpdateMe();
	}
	public void ForcestepHalfAStep(){
		
		
		
		// Places the walker midway between currentPoint and its next point; this always goes
		// forward, whatever the sign of personalSpeed.
		currentRelativePosition = 0.5f;
		currentPosition = Vector3.Lerp(currentPoint.gameObject.transform.position , currentPoint.NextPoint.gameObject.transform.position, currentRelativePosition );
		currentRotation = Quaternion.Lerp(currentPoint.gameObject.transform.rotation , currentPoint.NextPoint.gameObject.transform.rotation, currentRelativePosition );
		gameObject.transform.rotation = currentRotation;
		gameObject.transform.position = currentPosition;
		
		CurrentRaceTrackPart = currentPoint.Parentpart;
		
		base.UpdateMe();
	}
	
	public IEnumerator changeParent(RaceTrackPart lastPart){
		// Waiting one frame; the new part is read from currentPoint when the callback runs, not
		// when the step happened.
		yield return null;
		if(ChangedParentFkt != null)
			ChangedParentFkt(lastPart, currentPoint.Parentpart);		
		
	}
	

	public float PersonalSpeed{
		get { 
			return  personalSpeed; 
		}
		
		set { 
			this.personalSpeed = value; 
		}
	}
}
