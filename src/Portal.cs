/*
 * A wormhole for ground and booster races. When the hovercraft enters it, it unpauses game time,
 * reports the hit, sends the race to the pit stop at PositionToGoTo and counts the use in
 * Statistics. RotateArrows lays its active arrow children along a path through ArrowPlacement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Portal : RaceTrackItem 
{
    public GameObject PositionToGoTo;

    public Transform arrowPlane;

    private RaceTrackItemPool pool;

    private RaceState raceState;

    public override void StartMe()
    {
        Type = ItemType.PORTAL;
        pool = Singleton<RaceTrackItemPool>.Instance;
        raceState = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;
    }

    public override void ActivateMe(){
        return;
    }

    public override void DeactivateMe()
    {
    
    }

    protected override void OnTriggerEnter(Collider other)
    {   
        // The race type is checked before the tag, so in other race types no collider has any
        // effect.
        if(raceState.currentRaceType == RaceState.RaceTypes.RACE_GROUND || raceState.currentRaceType == RaceState.RaceTypes.RACE_BOOSTER)
        {
            if(other.tag.Equals("Hovercraft")){
                // Game time is unpaused before the jump. The portal stays in place; only
                // DestroyMeNow returns it to the pool.
                GameTime.Paused = false;
                Singleton<Hovercraft>.Instance.HitItem(this);
                raceState.GoToPitStop(PositionToGoTo);
                Statistics.Increase(Statistics.StatisticsEntry.WormholeUsed);
            
            }
        }
    }

    public override void DestroyMeNow()
    {
        StartCoroutine(this.DestroyMefast());
    }

    public IEnumerator DestroyMefast()
    {
        yield return new WaitForSeconds(0f);
        pool.ReturnPortal(this);
    }
    public void RotateArrows(GameObject[] vecs, Vector3 currentUp, Vector3 lastUp) {
        List<Transform> localArrowPlanes = new List<Transform> ();
        foreach(Transform child in arrowPlane){
            if(child.gameObject.activeSelf){
                localArrowPlanes.Add(child);
            }
        }
        ArrowPlacement.ReplaceArrows (vecs, localArrowPlanes, this.gameObject.transform.rotation, currentUp, lastUp);
    }
}
