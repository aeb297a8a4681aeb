using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One slot of the generated track: coin lane and value, obstacle lane and type, item kind, and an
/// energy pack lane that defaults to Lanes.___.
/// </summary>
public struct waypoint
{
    public RaceTrackItemSpawner.Lanes coinpos;
    public int coinvalue;
    public RaceTrackItemSpawner.Lanes obspos;
    public Obstacle.ObstacleType obsType;
    public RaceTrackItem.ItemType myType;
    public RaceTrackItemSpawner.Lanes EnergyPackPos;

    public waypoint(RaceTrackItemSpawner.Lanes nCoinpos, int nCoinValue, RaceTrackItemSpawner.Lanes nObsPos, Obstacle.ObstacleType nObsType, RaceTrackItem.ItemType nType, RaceTrackItemSpawner.Lanes nEnergyPackPos = RaceTrackItemSpawner.Lanes.___)
    {
        coinpos = nCoinpos;
        coinvalue = nCoinValue;
        obspos = nObsPos;
        obsType = nObsType;
        myType = nType;
        EnergyPackPos = nEnergyPackPos;
    }
}

/// <summary>
/// Builds the track ahead as a queue of waypoints, topping it up one node at a time; spacing
/// counters grow per node and reset when their item is placed.
/// </summary>
public class SpawnlogicStd : MyMonoBehaviour
{
    private RaceTrackItemSpawner.Lanes side;
    private List<waypoint> furtherpath = new List<waypoint>();

    /// <summary>
    /// Static, like sincelastEnergyPack and traveledDistance, so these survive a new spawner
    /// instance and reset() does not clear them.
    /// </summary>
    public static int sincelastRamp = 0;
    private int sincelastObs;
    public int sincelastPortal;
    private int sincelastLaneChange;
    private int sincelastPowerUp;
    private int sincelastDebuff;
    public static int sincelastEnergyPack;
    public static int traveledDistance;

    public int distance;
    public AudioSource cheatsound;

    float currentPortalMin;
    float currentPortalMax;
    int timesHalved;

    RaceState racestate;

    /// <summary>
    /// Each step shrinks the maximum obstacle gap by one, never below the minimum nor above 10. At
    /// difficulty 4 only, the minimum drops by one (floor 2) and the maximum gains 2 back, so the
    /// window widens once.
    /// </summary>
    public void increaseDifficulty()
    {
        RaceState.difficulty++;

        //Rampe und Portal erhöhen nicht als Feature!
        Singleton<BalancingController>.Instance.spawningValues.maxdistanceObs--;
        Singleton<BalancingController>.Instance.spawningValues.maxdistanceObs = Mathf.Clamp(Singleton<BalancingController>.Instance.spawningValues.maxdistanceObs, Singleton<BalancingController>.Instance.spawningValues.mindistanceObs, 10);

        if (RaceState.difficulty == 4)
        {
            Singleton<BalancingController>.Instance.spawningValues.mindistanceObs--;
            Singleton<BalancingController>.Instance.spawningValues.mindistanceObs = Mathf.Clamp(Singleton<BalancingController>.Instance.spawningValues.mindistanceObs, 2, 10);

            Singleton<BalancingController>.Instance.spawningValues.maxdistanceObs += 2;
        }
    }

    /// <summary>
    /// Advances every counter by one node, then appends a normal waypoint and possibly ramp,
    /// portal, power-up or debuff and energy pack sequences, in that order, so one call can add
    /// several waypoints.
    /// </summary>
    private void increaasepath()
    {
        sincelastObs++;
        sincelastRamp++;
        sincelastPortal++;
        sincelastLaneChange++;
        sincelastPowerUp++;
        sincelastDebuff++;
        sincelastEnergyPack++;
        traveledDistance++;
        distance = traveledDistance;

        // Difficulty rises once per threshold: with nodesForDifficultyIncrease 100, it goes to 1
        // after node 100 and to 2 after node 200.
        if ((traveledDistance) > (Singleton<BalancingController>.Instance.gamePlayValues.nodesForDifficultyIncrease * (RaceState.difficulty + 1)))
        {
            increaseDifficulty();
        }

        // Debug-mode keys inject items ahead of this node's normal content, on every node the key
        // is held.
        if (Input.GetKey(KeyCode.X) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.O__, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.O__, Obstacle.ObstacleType.TOWARDS, RaceTrackItem.ItemType.OBSTACLE));
            cheatsound.Play();
        }

        if (Input.GetKey(KeyCode.P) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.PORTAL));
            cheatsound.Play();
        }

        if (Input.GetKey(KeyCode.R) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.RAMP));
            cheatsound.Play();
        }
  
        AddNormalWaypoint();
        AddRamp();
        AddPortal();
        AddPowerUpAndDebuff();
        AddBoosterField();
    }

    /// <summary>
    /// The coin lane only moves one step: an edge lane always goes to the middle, the middle picks
    /// either edge at random. The argument is not read; the current side is used.
    /// </summary>
    void changelane(RaceTrackItemSpawner.Lanes actuallane)
    {
            switch (side){
                case RaceTrackItemSpawner.Lanes.O__:
                    side = RaceTrackItemSpawner.Lanes._O_;
                    break;
                case RaceTrackItemSpawner.Lanes._O_:
                    if (UnityEngine.Random.Range(0, 2) == 1)
                    {
                        side = RaceTrackItemSpawner.Lanes.O__;
                    }
                    else { side = RaceTrackItemSpawner.Lanes.__O; }
                    break;

                case RaceTrackItemSpawner.Lanes.__O:
                    side = RaceTrackItemSpawner.Lanes._O_;
                    break;
            }
    }

    /// <summary>
    /// The queue is refilled both before and after taking the head, so it is never empty between
    /// calls and the first access cannot go out of range.
    /// </summary>
    public waypoint getNextPoint()
    {
        if (furtherpath.Count <= 0)
        {
            increaasepath();
        }

        var toreturn = furtherpath[0];
        furtherpath.RemoveAt(0);

        if (furtherpath.Count <= 0)
        {
            increaasepath();
        }

        return toreturn;    
    }

    /// <summary>
    /// Only the queued path is dropped; counters, side and difficulty keep their values.
    /// </summary>
    public void reset()
    {
        furtherpath.Clear();
        increaasepath();
    }


    /***
     * Unterfunktionen für die Erstellung des Weges
     * */

    void AddNormalWaypoint()
    {
        waypoint tmp = new waypoint();

        // A lane change is forced past the maximum gap and has a 1-in-2 chance each node past the
        // minimum.
        if ((sincelastLaneChange > Singleton<BalancingController>.Instance.spawningValues.maxdistanceLaneChange) ||
           ((sincelastLaneChange > Singleton<BalancingController>.Instance.spawningValues.mindistanceLaneChange) && (UnityEngine.Random.Range(0, 2) == 1)))
        {
            changelane(side);
            sincelastLaneChange = 0;
        }

        tmp.coinpos = side;
        tmp.coinvalue = 1;

        tmp = AddObstacle(tmp);

        furtherpath.Add(tmp);
    }

    /// <summary>
    /// Returns STIFF unless the roll picks a moving type. Example at difficulty 5: below 0.25 AWAY,
    /// below 0.5 TOWARDS, below 0.75 SIDEWAYS, otherwise STIFF. Levels 2 to 4 share the same split;
    /// above 7 the default table applies.
    /// </summary>
    Obstacle.ObstacleType GetObstacleFromDificulty(int difficulty)
    {
        Obstacle.ObstacleType ret = Obstacle.ObstacleType.STIFF;

        float chance = UnityEngine.Random.value;

        switch (Mathf.FloorToInt(difficulty))
        {
            case 0:
                break;
            case 1:
                if (chance < 0.3f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                break;
            case 2:
                if (chance < 0.25f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.5f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                break;
            case 3:
                if (chance < 0.25f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.5f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                break;
            case 4:
                if (chance < 0.25f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.5f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                break;
            case 5:
                if (chance < 0.25f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.5f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                else if (chance < 0.75f)
                {
                    ret = Obstacle.ObstacleType.SIDEWAYS;
                }
                break;
            case 6:
                if (chance < 0.3f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.6f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                else if (chance < 0.9f)
                {
                    ret = Obstacle.ObstacleType.SIDEWAYS;
                }
                break;
            case 7:
                if (chance < 0.2f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.6f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                else if (chance < 0.9f)
                {
                    ret = Obstacle.ObstacleType.SIDEWAYS;
                }
                break;
            default:
                if (chance < 0.1f)
                {
                    ret = Obstacle.ObstacleType.AWAY;
                }
                else if (chance < 0.5f)
                {
                    ret = Obstacle.ObstacleType.TOWARDS;
                }
                else if (chance < 0.9f)
                {
                    ret = Obstacle.ObstacleType.SIDEWAYS;
                }
                break;
        }

        return ret;
    }

    waypoint AddObstacle(waypoint nWaypint)
    {
        // Local copies, so the world adjustments below never change the shared balancing values.
        float mindistanceObs = Singleton<BalancingController>.Instance.spawningValues.mindistanceObs;
        float maxdistanceObs = Singleton<BalancingController>.Instance.spawningValues.maxdistanceObs;


        // Alien and Robot worlds widen the gaps: with mindistanceObs 3 and maxdistanceObs 6 they
        // become 5 and 9.
        if (RaceState.Level == GameController.Worlds.Alien || RaceState.Level == GameController.Worlds.Robot)
        {
            mindistanceObs += Singleton<BalancingController>.Instance.spawningValues.mindistanceObs - 1;
            maxdistanceObs += Singleton<BalancingController>.Instance.spawningValues.mindistanceObs;
        }

        if (RaceState.difficulty < 4 && RaceState.Level == GameController.Worlds.Pirate)
        {
            mindistanceObs--;
            maxdistanceObs -= 2;
        }

        // Both bounds stay within 2 to 10 whatever the world adjustments did.
        mindistanceObs = Mathf.Clamp(mindistanceObs, 2, 10);
        maxdistanceObs = Mathf.Clamp(maxdistanceObs, 2, 10);

        // Forced at the maximum gap, otherwise a 1-in-3 chance per node once past the minimum.
        if ((sincelastObs >= maxdistanceObs) || ((sincelastObs > mindistanceObs) && UnityEngine.Random.Range(0, 3) == 1))
        {
            // The obstacle is always put in a different lane from the coin, so the coin line stays
            // collectable.
            switch (nWaypint.coinpos)
            {
                case RaceTrackItemSpawner.Lanes.O__:
                    nWaypint.obspos = RaceTrackItemSpawner.Lanes._O_;
                    nWaypint.obsType = GetObstacleFromDificulty(RaceState.difficulty);

                    break;

                case RaceTrackItemSpawner.Lanes._O_:
                    nWaypint.obspos = UnityEngine.Random.value < 0.5 ? RaceTrackItemSpawner.Lanes.O__ : RaceTrackItemSpawner.Lanes.__O;

                    // A middle coin puts the obstacle on an edge lane, where SIDEWAYS is rerolled;
                    // STIFF stays possible at every difficulty, so the loop ends.
                    do
                    {
                        nWaypint.obsType = GetObstacleFromDificulty(RaceState.difficulty);
                    } while (nWaypint.obsType == Obstacle.ObstacleType.SIDEWAYS);

                    break;
                
                case RaceTrackItemSpawner.Lanes.__O:
                    nWaypint.obspos = RaceTrackItemSpawner.Lanes._O_;
                    nWaypint.obsType = GetObstacleFromDificulty(RaceState.difficulty);
                    break;
            }

            sincelastObs = 0;
        }

        return nWaypint;
    }

    void AddBoosterField()
    {
        if ((sincelastEnergyPack > Singleton<BalancingController>.Instance.spawningValues.maxdistanceEnergyPack) ||
          (sincelastEnergyPack > Singleton<BalancingController>.Instance.spawningValues.mindistanceEnergyPack) && UnityEngine.Random.Range(0, 20) == 1)
        {
            // The counter resets even when the race type suppresses the pack, so spacing continues
            // as if one was placed.
            if (racestate.currentRaceType != RaceState.RaceTypes.RACE_BOOSTER)
            {
                furtherpath.Add(new waypoint(
                    RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.ENERGYPACK,
                    (RaceTrackItemSpawner.Lanes)((int)UnityEngine.Random.Range(1f, 4f))));
            }

            sincelastEnergyPack = 0;
        }
    }

    void AddPowerUpAndDebuff()
    {
        // Power-up has priority: on a node where both are due, the debuff waits for a later node.
        if ((sincelastPowerUp > Singleton<BalancingController>.Instance.spawningValues.maxdistancePowerUp) || ((sincelastPowerUp > Singleton<BalancingController>.Instance.spawningValues.mindistancePowerUp) && UnityEngine.Random.Range(0, 20) == 1))
        {
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.POWERUP_DOUBLESTUD));
            sincelastPowerUp = 0;
        }
        else if ((sincelastDebuff > Singleton<BalancingController>.Instance.spawningValues.maxdistanceDebuff) || ((sincelastDebuff > Singleton<BalancingController>.Instance.spawningValues.mindistanceDebuff) && UnityEngine.Random.Range(0, 20) == 1))
        {

            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.DEBUFF_ROTATE));

            // Two middle-lane coins worth 2 follow the debuff.
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
            sincelastDebuff = 0;
        }
    }

    void AddRamp()
    {
        // Ramp sequence is three middle coins worth 2, the ramp, then two coins worth 3; bonus
        // races skip it but still reset the counter.
        if ((sincelastRamp > Singleton<BalancingController>.Instance.spawningValues.maxdistanceRamp) || ((sincelastRamp > Singleton<BalancingController>.Instance.spawningValues.mindistanceRamp) && UnityEngine.Random.Range(0, 20) == 1))
        {
            if (racestate.currentRaceType != RaceState.RaceTypes.RACE_BONUS)
            {
                furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
                furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
                furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));

                furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.RAMP));

                furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 3, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
                furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes._O_, 3, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
            }

            sincelastRamp = 0;
        }
    }

    void AddPortal()
    {
        // Uses the halving bounds, not the balancing values directly.
        if ((sincelastPortal > currentPortalMax) ||
            ((sincelastPortal > currentPortalMin) && UnityEngine.Random.Range(0, 5) == 1))
        {
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.__O, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.__O, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));
            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.__O, 2, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));

            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.___, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.PORTAL));

            furtherpath.Add(new waypoint(RaceTrackItemSpawner.Lanes.__O, 1, RaceTrackItemSpawner.Lanes.___, Obstacle.ObstacleType.STIFF, RaceTrackItem.ItemType.STUD));

            sincelastPortal = 0;

            // Portal spacing halves after each of the first two portals: 40..80 becomes 20..40,
            // then 10..20, and stays there.
            if (timesHalved < 2)
            {
                currentPortalMin /= 2f;
                currentPortalMax /= 2f;
                timesHalved++;
            }
        }
    }

    public override void StartMe()
    {
        // Assumes states slot 5 holds the RaceState; the cast throws otherwise.
        racestate = (RaceState)Singleton<GameController>.Instance.states[5];

        currentPortalMin = Singleton<BalancingController>.Instance.spawningValues.mindistancePortal;
        currentPortalMax = Singleton<BalancingController>.Instance.spawningValues.maxdistancePortal;

        // Start in the left lane and seed the queue so getNextPoint has data.
        side = RaceTrackItemSpawner.Lanes.O__;
        increaasepath();
    }

    public override void UpdateMe()
    {}

    public override void RenderMe(float sizefactor)
    {}
}
