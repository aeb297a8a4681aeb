/*
 * A pooled ramp item. Only in ground and booster races does a hovercraft entering its trigger
 * count the ramp as taken; it then plays the sound, starts bonus time, records the statistic and
 * reports the hit. A ramp removed while not taken counts as a missed bonus before it returns to
 * the pool. RotateArrows hands the active arrow children to ArrowPlacement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ramp : RaceTrackItem {

	public AudioSource rampSound;
	public bool RampTaken { get; private set;}
	public Transform arrowPlane;
	private RaceTrackItemPool pool;

	private static RaceState raceState;
	/// <summary>
	/// Looked up lazily once and cached in a static field shared by all ramps.
	/// </summary>
	private static RaceState GetRaceState{
		get{
			if(raceState == null)
				raceState = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;

			return raceState;
		}
	}

	public override void StartMe ()
	{
		Type = ItemType.RAMP;
		pool = Singleton<RaceTrackItemPool>.Instance;
	}

	public override void ActivateMe ()
	{
		// Reset on reuse, so that a taken flag left from the previous use does not suppress the
		// missed-bonus count.
		RampTaken = false;
	}

	public override void DeactivateMe ()
	{

	}

	protected override void OnTriggerEnter (Collider other)
	{
		if (other.tag != "Hovercraft") {
			return;
		}

		if (GetRaceState.currentRaceType == RaceState.RaceTypes.RACE_GROUND || GetRaceState.currentRaceType == RaceState.RaceTypes.RACE_BOOSTER) {
			RampTaken = true;
			Singleton<SoundManager>.Instance.PlayAudio (rampSound);
			GetRaceState.StartBonusTime ();
			Statistics.Increase (Statistics.StatisticsEntry.RampTaken);

			Singleton<Hovercraft>.Instance.HitItem (this);
		}
	}
	
	public override void DestroyMeNow(){
		StartCoroutine(DestroyMefast());
	}
	
	public IEnumerator DestroyMefast(){
		if(!RampTaken) 
			GetRaceState.IncreaseMissedBonus();
		yield return new WaitForSeconds(0f);
		pool.ReturnRamp(this);
	}

	public void RotateArrows(GameObject[] vecs, Vector3 currentUp, Vector3 lastUp){

		List<Transform> arrows = new List<Transform>();

		// Enumerating a Transform visits its direct children; inactive arrows are left out.
		foreach (Transform arrow in arrowPlane) {
			if(arrow.gameObject.activeSelf)
				arrows.Add(arrow);
		}

		ArrowPlacement.ReplaceArrows(vecs, arrows, this.gameObject.transform.rotation, currentUp, lastUp);
	}
}
