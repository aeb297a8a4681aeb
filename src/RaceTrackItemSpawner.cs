/*
 * Places items along the race track at a moving spawn position, taking most of them from
 * RaceTrackItemPool. StartMe configures the pool with prefabs chosen by RaceState.Level, starts
 * it, and lays an initial run of studs that are instantiated directly. spawnStuff reads the next
 * waypoint from spawnpoints and may place a stud, a booster field, and one of ramp, portal,
 * double-stud power-up, rotate debuff or obstacle. Each item copies the spawn point's transform
 * and is shifted to a lane by getRelativeLanePosition. Placing a ramp opens a bonus period, during
 * which UpdateMe adds raised bonus studs whenever the spawn position has moved far enough. Every
 * placed item is registered with the current track part and parented under one Items container.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceTrackItemSpawner : MyMonoBehaviour {
    #region EXPOSED VARS
    public enum BonusPositions{
		UPPER_RIGHT, UPPER_LEFT
	};
	/// <summary>
	/// Each O marks a slot across the track. ___ is no lane, O__, _O_ and __O are the three lanes,
	/// and OO_ and _OO sit halfway between the middle lane and a side lane, as
	/// getRelativeLanePosition's offsets show.
	/// </summary>
	public enum Lanes{
		___, O__, _O_, __O, OO_, _OO
	};
	/// <summary>
	/// Number of studs StartMe lays before regular spawning begins. Both track positions are
	/// stepped once per stud.
	/// </summary>
	public int minAmountSpawnpoints = 20;
	public RaceTrackPosition buildPosition;
	public RaceTrackPosition spawnPosition;
	public RaceTrackItem studPrefab;
	public RaceTrackItem[] obsPrefabLV1;
	public RaceTrackItem[] obsPrefabLV2;
	public RaceTrackItem[] obsPrefabLV3;
	public RaceTrackItem[] obsPrefabLV4;
	/// <summary>
	/// Filled in StartMe with the four level arrays in order, so RaceState.Level cast to int
	/// selects index 0 to 3.
	/// </summary>
	public List<RaceTrackItem[]> obsList;
	public RaceTrackItem[] wormholePrefab;
	public RaceTrackItem[] rampPrefab;
	public RaceTrackItem bonusStudPrefab;
	public RaceTrackItem powerUpDoubleStudPrefabs;
	public RaceTrackItem[] debuff_rotatePrefabs;
	public RaceTrackItem tutorialHeadprefab;
	public RaceTrackItem tutorialHandPrefab;
    public RaceTrackItem boosterFieldPrefab;
	public float personalSpeedStiff;
	public float personalSpeedtowards = 0.4f;
	public float personalSpeedAway = 0.2f;
	#endregion

	#region PRIVATE VARS
	/// <summary>
	/// Container for all placed items. It is created in StartMe and destroyed in OnDestroy.
	/// </summary>
	private GameObject items;
	public SpawnlogicStd spawnpoints;

    private RaceTrackItemPool itemPool;
	/// <summary>
	/// Spawn position of the most recently placed initial or bonus stud. UpdateMe measures the
	/// 25-unit gap for the next bonus stud from here.
	/// </summary>
	private Vector3 lastSpawnPosition;
	/// <summary>
	/// Seconds left in the current bonus period. SpawnRamp resets it to bonusTimeToAdd, so a new
	/// ramp restarts the period rather than extending it.
	/// </summary>
	private float bonusTimeToGo;
	private float bonusTimeToAdd = 30f;
	private bool isBonusTime;
	private float timeUntilNextCoinBuild;
	public float bonusstudDistance = 0.3f;
	
	public float deltatimeToWaypoint;
	#endregion
    #region UPDATE

	public override void StartMe(){
		spawnpoints.StartMe ();

		timeUntilNextCoinBuild = 0;
		// A new empty GameObject at the origin, named Items, groups the placed items in the scene.
		items = new GameObject();
		items.transform.rotation = Quaternion.identity;
		items.transform.position = Vector3.zero;
		
		items.name = "Items";

		// Resets the shared bonus-point source before any bonus stud is requested from it.
		SpawnlogicBonus.Reset();
		
		obsList = new List<RaceTrackItem[]>();
		obsList.Add(obsPrefabLV1);
		obsList.Add(obsPrefabLV2);
		obsList.Add(obsPrefabLV3);
		obsList.Add(obsPrefabLV4);
		// Integer Random.Range excludes the upper bound, so value is 3 to 9. It sets both the
		// start of the loop index and the length of each lane run below.
		int value = Random.Range (3, 10);

		itemPool = RaceTrackItemPool.Instance;
		// The same level index also picks the portal, ramp and rotate prefabs, so each of those
		// arrays needs at least Level+1 entries.
		itemPool.ObstaclePrefabs = obsList[(int)RaceState.Level];
		itemPool.PortalPrefab = wormholePrefab[(int)RaceState.Level];
		itemPool.RampPrefab = rampPrefab[(int)RaceState.Level];
		itemPool.BoosterFieldPrefab = boosterFieldPrefab;
		itemPool.StudPrefab = studPrefab;
		itemPool.BonusStudPrefab = bonusStudPrefab;
		itemPool.DoubleStudPrefab = powerUpDoubleStudPrefabs;
		itemPool.RotatePrefab = debuff_rotatePrefabs[(int)RaceState.Level];
		// Pool StartMe must come after the setters, because it instantiates from these prefabs
		// while pre-filling.
		itemPool.StartMe();
		// Runs minAmountSpawnpoints times. The lane is i/value%3+1, which is always 1 to 3. With
		// value 5: i 5–9 gives _O_, 10–14 gives __O, 15–19 gives O__, and 20–24 gives _O_ again,
		// so studs come in runs of value length.
		for (int i = value; i < minAmountSpawnpoints+value; i++) {
			buildPosition.Forcestep();
			spawnPosition.Forcestep();
			// These first studs are instantiated directly, not taken from the pool.
			RaceTrackItem nextStud = (RaceTrackItem)Instantiate(studPrefab);
			nextStud.gameObject.transform.position = spawnPosition.gameObject.transform.position;
			nextStud.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
			nextStud.gameObject.transform.Translate(new Vector3(0,0,getRelativeLanePosition((Lanes)(i/value%3+1))));

            // ParentPart and AddItem link item and track part both ways. The pool's Return methods
            // later use ParentPart to call ItemRemoved.
            nextStud.ParentPart = spawnPosition.CurrentRaceTrackPart;
			nextStud.transform.parent = items.transform;
			spawnPosition.CurrentRaceTrackPart.AddItem(nextStud);
			lastSpawnPosition = spawnPosition.gameObject.transform.position;

			nextStud.StartMe();
		}
	}
    public override void UpdateMe(){
        itemPool.UpdateMe();
        spawnpoints.UpdateMe();
//		bonustimer stuff
		if(isBonusTime){
			if(bonusTimeToGo > 0){
				bonusTimeToGo -= GameTime.DeltaTime;
				timeUntilNextCoinBuild -= GameTime.DeltaTime * GameTime.TimeFactor;
				// Bonus studs are paced by distance rather than time. A new one is placed only
				// after the spawn position has moved more than 25 units from lastSpawnPosition.
				if(Vector3.Distance(lastSpawnPosition, spawnPosition.gameObject.transform.position) > 25){
					Studinfo nextpoint = SpawnlogicBonus.GetNextPoint();
					BonusStud nextCoin = itemPool.GetBonusStud();
						nextCoin.gameObject.transform.position = spawnPosition.gameObject.transform.position;
						nextCoin.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
						// Position 0 places the stud 15 units up at the _OO offset and tags it
						// UPPERRIGHT. Any other value uses OO_ and UPPERLEFT.
						if(nextpoint.position == 0){
							nextCoin.gameObject.transform.Translate(new Vector3(0, 15,getRelativeLanePosition(Lanes._OO)));
							nextCoin.StudPosition = BonusStud.StudPositions.UPPERRIGHT;
						}else{
							nextCoin.gameObject.transform.Translate(new Vector3(0, 15,getRelativeLanePosition(Lanes.OO_)));
							nextCoin.StudPosition = BonusStud.StudPositions.UPPERLEFT;
						}

                    nextCoin.ParentPart = spawnPosition.CurrentRaceTrackPart;
						nextCoin.transform.parent = items.transform;
						spawnPosition.CurrentRaceTrackPart.AddItem(nextCoin);
					nextCoin.ActivateMe();
					lastSpawnPosition = spawnPosition.gameObject.transform.position;

					// Values 1 to 3 set Silver, Gold and Blue. A value of 0, or any other value,
					// leaves Myvalue as the item already has it.
					switch(nextpoint.value){
					case 0:
						
						break;
					case 1:
						nextCoin.Myvalue = BonusStud.CoinValues.Silver;
						break;
					case 2:
						nextCoin.Myvalue = BonusStud.CoinValues.Gold;
						break;
					case 3:
						nextCoin.Myvalue = BonusStud.CoinValues.Blue;
						break;
					}
					timeUntilNextCoinBuild = bonusstudDistance;
				}
				
			}else{
				isBonusTime = false;
			}
		}
		
	}

	/// <summary>
	/// At most one of ramp, portal, double stud, rotate debuff or obstacle is placed per waypoint,
	/// checked in that order. An obstacle is placed only when myType matches none of the others and
	/// obspos names a lane. A stud and a booster field can be added alongside any of them.
	/// </summary>
	public  void spawnStuff(){
		waypoint nextpoint =spawnpoints.getNextPoint();
		if (nextpoint.coinpos != Lanes.___) {
			SpawnStud(nextpoint);
		}
		if(nextpoint.EnergyPackPos != Lanes.___){
			SpawnBoosterField(nextpoint.EnergyPackPos);
		}
		if(nextpoint.myType == RaceTrackItem.ItemType.RAMP){
			SpawnRamp();
		}else if(nextpoint.myType == RaceTrackItem.ItemType.PORTAL){
			SpawnPortal();
		}else if(nextpoint.myType == RaceTrackItem.ItemType.POWERUP_DOUBLESTUD){
			spawnPowerup_DoubleStud();
		}else if(nextpoint.myType == RaceTrackItem.ItemType.DEBUFF_ROTATE){
			spawnDebuff_Rotate();
		}else if (nextpoint.obspos != Lanes.___) {
			SpawnObstacle(nextpoint);
		}

	}
	
	/// <summary>
	/// Same placement steps as every spawn method: copy the spawn point's position and rotation,
	/// Translate along local z by the lane offset, register with the current part, and parent under
	/// Items.
	/// </summary>
	private void SpawnStud(waypoint nextpoint){
		Stud nextStud = itemPool.GetStud();
			nextStud.gameObject.transform.position = spawnPosition.gameObject.transform.position;
			nextStud.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
			nextStud.gameObject.transform.Translate(new Vector3(0,0,getRelativeLanePosition(nextpoint.coinpos)));

        nextStud.ParentPart = spawnPosition.CurrentRaceTrackPart;
			nextStud.transform.parent = items.transform;
			spawnPosition.CurrentRaceTrackPart.AddItem(nextStud);
		nextStud.ActivateMe();

		switch(nextpoint.coinvalue){
		case 0:
			
			break;
		case 1:
			nextStud.Myvalue = Stud.CoinValues.Silver;
			break;
		case 2:
			nextStud.Myvalue = Stud.CoinValues.Gold;
			break;
		case 3:
			nextStud.Myvalue = Stud.CoinValues.Blue;
			break;
		}
	}
	private	void SpawnObstacle(waypoint nextpoint){

		Obstacle obstacle = itemPool.GetObstacle();
			obstacle.gameObject.transform.position = spawnPosition.gameObject.transform.position;
			obstacle.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
			obstacle.gameObject.transform.Translate(new Vector3(0,0,getRelativeLanePosition(nextpoint.obspos)));

        obstacle.ParentPart = spawnPosition.CurrentRaceTrackPart;
			obstacle.transform.parent = items.transform;
			// The lane offset and the spawn track point are stored on the obstacle, together with
			// its type, before ActivateMe.
			obstacle.offsetposition = new Vector3(0,0,getRelativeLanePosition(nextpoint.obspos));
			obstacle.startpoint = spawnPosition.currentPoint;
			obstacle.myType = nextpoint.obsType;
		// Sideways obstacles take their two movement lanes from the coin lane. A coin on O__ gives
		// _O_ and __O, and a coin on __O gives _O_ and O__. Any other coin lane sets no movement
		// lanes here.
		if (nextpoint.obsType == Obstacle.ObstacleType.SIDEWAYS) {

			switch(nextpoint.coinpos){
			case RaceTrackItemSpawner.Lanes.O__:
				obstacle.setSidewaysMovementLanes(Lanes._O_, Lanes.__O);
				break;
			case RaceTrackItemSpawner.Lanes.__O:
				obstacle.setSidewaysMovementLanes(Lanes._O_, Lanes.O__);
				break;
			}
			}

		spawnPosition.CurrentRaceTrackPart.AddItem(obstacle);
		// Appends the current Time.time to the object's name on each spawn.
		obstacle.gameObject.name += Time.time;
			obstacle.ActivateMe();
	}
    private void SpawnRamp()
    {
        Ramp ramp = itemPool.GetRamp();
            ramp.gameObject.transform.position = spawnPosition.gameObject.transform.position;
            ramp.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
            ramp.gameObject.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(Lanes._O_)));

        ramp.ParentPart = spawnPosition.CurrentRaceTrackPart;
            ramp.transform.parent = items.transform;
        spawnPosition.CurrentRaceTrackPart.AddItem(ramp);

        // A ramp starts or restarts the bonus period that UpdateMe uses to place bonus studs.
        bonusTimeToGo = bonusTimeToAdd;
        isBonusTime = true;
        ramp.ActivateMe();
        // Four temporary markers along the ramp's lane are passed to RotateArrows, together with
        // the up vectors of the spawn position and the previous track point. The markers are
        // destroyed right after.
        GameObject[] gosToRotate = getGameObjectsOnLane(Lanes._O_);
        ramp.RotateArrows(gosToRotate, spawnPosition.transform.up, spawnPosition.currentPoint.LastPoint.transform.up);
        DestroyGameObjects(gosToRotate);
    }

    private void SpawnPortal()
    {
        Portal portal = itemPool.GetPortal();

            portal.gameObject.transform.position = spawnPosition.gameObject.transform.position;
            portal.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
        // Portals always go on the __O lane, the most negative z offset.
        portal.gameObject.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(Lanes.__O)));

        portal.ParentPart = spawnPosition.CurrentRaceTrackPart;
            portal.transform.parent = items.transform;

        spawnPosition.CurrentRaceTrackPart.AddItem(portal);

        portal.ActivateMe();
        GameObject[] gosToRotate = getGameObjectsOnLane(Lanes.__O);
        portal.RotateArrows(gosToRotate, spawnPosition.transform.up, spawnPosition.currentPoint.LastPoint.transform.up);
        DestroyGameObjects(gosToRotate);
    }

    /// <summary>
    /// Double-stud power-ups and rotate debuffs both sit on the middle lane, and neither one
    /// touches the bonus period.
    /// </summary>
    private void spawnPowerup_DoubleStud()
    {
        RaceTrackItem powerUp = itemPool.GetDoubleStud();
        powerUp.gameObject.transform.position = spawnPosition.gameObject.transform.position;
        powerUp.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
        powerUp.gameObject.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(Lanes._O_)));

        powerUp.ParentPart = spawnPosition.CurrentRaceTrackPart;
        powerUp.transform.parent = items.transform;
        spawnPosition.CurrentRaceTrackPart.AddItem(powerUp);
        powerUp.ActivateMe();

    }

    private void spawnDebuff_Rotate()
    {
        RaceTrackItem debuff = itemPool.GetRotate();
        debuff.gameObject.transform.position = spawnPosition.gameObject.transform.position;
        debuff.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
        debuff.gameObject.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(Lanes._O_)));

        debuff.ParentPart = spawnPosition.CurrentRaceTrackPart;
        debuff.transform.parent = items.transform;
        spawnPosition.CurrentRaceTrackPart.AddItem(debuff);
        debuff.ActivateMe();
    }

    /// <summary>
    /// The booster field's lane comes from the waypoint, and its arrow markers follow that same
    /// lane.
    /// </summary>
    private void SpawnBoosterField(Lanes nLane)
    {
        BoosterField nextBoosterField = itemPool.GetBoosterField();
        nextBoosterField.gameObject.transform.position = spawnPosition.gameObject.transform.position;
        nextBoosterField.gameObject.transform.rotation = spawnPosition.gameObject.transform.rotation;
        nextBoosterField.gameObject.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(nLane)));

        nextBoosterField.ParentPart = spawnPosition.CurrentRaceTrackPart;
        nextBoosterField.transform.parent = items.transform;
        spawnPosition.CurrentRaceTrackPart.AddItem(nextBoosterField);

        nextBoosterField.ActivateMe();
        GameObject[] gosToRotate = getGameObjectsOnLane(nLane);
        nextBoosterField.RotateArrows(gosToRotate, spawnPosition.transform.up, spawnPosition.currentPoint.LastPoint.transform.up);
        DestroyGameObjects(gosToRotate);
    }



    /// <summary>
    /// Builds new GameObjects at the next, current, previous and before-previous track points, each
    /// shifted by the lane offset. The caller is responsible for destroying them.
    /// </summary>
    private GameObject[] getGameObjectsOnLane(Lanes lane)
    {
        GameObject next = new GameObject();
        next.transform.position = spawnPosition.currentPoint.NextPoint.gameObject.transform.position;
        next.transform.rotation = spawnPosition.currentPoint.NextPoint.transform.rotation;
        next.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(lane)));
        GameObject current = new GameObject();
        current.transform.position = spawnPosition.currentPoint.transform.position;
        current.transform.rotation = spawnPosition.currentPoint.transform.rotation;
        current.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(lane)));
        GameObject last = new GameObject();
        last.transform.position = spawnPosition.currentPoint.LastPoint.transform.position;
        last.transform.rotation = spawnPosition.currentPoint.LastPoint.transform.rotation;
        last.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(lane)));
        GameObject beforeLast = new GameObject();
        beforeLast.transform.position = spawnPosition.currentPoint.LastPoint.LastPoint.transform.position;
        beforeLast.transform.rotation = spawnPosition.currentPoint.LastPoint.transform.rotation;
        beforeLast.transform.Translate(new Vector3(0, 0, getRelativeLanePosition(lane)));

        return new GameObject[] {next, current, last, beforeLast };
    }
    /// <summary>
    /// Unity's Destroy removes the objects at the end of the current frame, not immediately.
    /// </summary>
    private void DestroyGameObjects(GameObject[] gos)
    {
        foreach(GameObject go in gos)
        {
            Destroy(go);
        }
    }
	public override void RenderMe(float sizefactor){
		
	}
	
	#endregion
    
	/// <summary>
	/// Offsets are fractions of half the track width and depend on the RaceTrack singleton
	/// existing. With Width 12: O__ gives 4, OO_ 2, _O_ 0, _OO -2 and __O -4. ___ gives 0.
	/// </summary>
	public static float getRelativeLanePosition(Lanes lane){
		switch(lane){
		case Lanes.O__:
			return (Singleton<RaceTrack>.Instance.Width/2f) * 2/3;
		case Lanes.OO_:
			
			return (Singleton<RaceTrack>.Instance.Width/2f) * 1/3;
		case Lanes._O_:
			
			return 0;
		case Lanes._OO:
			return -(Singleton<RaceTrack>.Instance.Width/2f) * 1/3;
		case Lanes.__O:
			return -(Singleton<RaceTrack>.Instance.Width/2f) * 2/3;
		}
		return 0;
	}

	
	/// <summary>
	/// Destroying the container also destroys every item still parented under it. Items already
	/// returned sit under the pool instead.
	/// </summary>
	void OnDestroy() {
		if(items != null)
			Destroy(items);
	}
}
