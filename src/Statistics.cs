/*
 * Keeps a game-wide, in-memory table of named float counters keyed by the StatisticsEntry enum.
 * Increase and Set create an entry on first use, Get reports a missing entry as -1, GetSummary
 * prints every recorded entry, and ResetAll empties the table. The table is static, so all callers
 * share it until ResetAll runs.
 */
using System.Collections.Generic;
using System;

public static class Statistics
{
    public enum StatisticsEntry
    {
        TutorialOne,
        TutorialTwo,
        RampTaken,
        ObstaclesHit,
        ObstaclesHitRun,
        WormholeUsed,
        HeadTrackingRightDone,
        HeadTrackingLeftDone,
        DistanceRun,
        DistanceOverall,
        HandTrackingLeftDone,
        HandTrackingRightDone,
        HandsAreTracked,
        TutorialOneTime,
        TutorialOne2,
        CoinCollectedRun,
        CoinCollectedAlltime,
        RoundsPlayed,
        Dead,
        DoubleStudGot,
        DebufGot,
        CarouselSwitchDone,
        ModuleGrabDone,
        PortalsUsedRun,
        PitstopEntered
    }

    private static Dictionary<StatisticsEntry, float> statistics = new Dictionary<StatisticsEntry, float>();

    public static void Increase(StatisticsEntry nName)
    {
        if (!statistics.ContainsKey(nName))
        {
            // A counter that does not exist yet starts at 1, so the first Increase has the same
            // result as incrementing from 0.
            statistics.Add(nName, 1);
        }
        else
        {
            statistics[nName]++;
        }
    }

    public static void Increase(StatisticsEntry nName, float nValue)
    {
        if (!statistics.ContainsKey(nName))
        {
            // A missing entry starts at nValue, so adding to an unrecorded counter behaves as if
            // it started at 0.
            statistics.Add(nName, nValue);
        }
        else
        {
            statistics[nName] += nValue;
        }
    }

    public static float Get(StatisticsEntry nName)
    {
        // -1 stands for "not recorded"; a stored value of -1 looks the same to the caller.
        float returnValue = -1;
        if (statistics.TryGetValue(nName, out returnValue))
        {
            return returnValue;
        }
        else
        {
            return -1;
        }
    }

    public static void Set(StatisticsEntry nName, float nValue)
    {
        if (statistics.ContainsKey(nName))
        {
            statistics[nName] = nValue;
        }
        else
        {
            statistics.Add(nName, nValue);
        }
    }

    public static String GetSummary()
    {
        String returnValue = String.Empty;

        // Only entries that have been set or increased appear, in the dictionary's enumeration
        // order, one per line as "Name : value".
        foreach (var item in statistics.Keys)
        {
            returnValue += Enum.GetName(typeof(StatisticsEntry), item) + " : " + Get(item) + "\n";
        }

        return returnValue;
    }

    public static void ResetAll()
    {
        // After this, Get returns -1 for every entry until it is recorded again.
        statistics.Clear();
    }
}
