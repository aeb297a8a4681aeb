using UnityEngine;
using Xunit;
using Positions = Hovercraft.ModulePositions;

public class PitstopTests
{
    /// <summary>Screen points of the trays' parts and of the craft (1 unit is 100 pixels of the 3D UI camera).</summary>
    const string UpperLeft = "mouse 260 740", LowerLeft = "mouse 260 340", UpperRight = "mouse 1660 740", LowerRight = "mouse 1660 340",
        Craft = "mouse 960 540", Away = "mouse 960 100";

    GameRun run;

    PitstopParts Parts { get { return Object.FindObjectOfType<PitstopParts>(); } }

    /// <summary>
    /// A returning player whose Robot board carries two modules races from home, on the right lane, into the first
    /// portal: the pit stop on the home world, with four parts on the trays and the countdown running (the player has a
    /// best run, so no tutorial). The hand follows the mouse while LeftControl is held.
    /// </summary>
    GameRun PitStop()
    {
        RaceTests.FreshStart();
        run = new GameRun().Do("wait 1");
        MenuTests.Save(SaveSlot.SaveSlots.Slot_1, 100, 3);
        BalancingController.Instance.spawningValues.mindistancePortal = BalancingController.Instance.spawningValues.maxdistancePortal = 4;
        run.ToMainMenu().Do("click Play", "wait 2", "click Slot_1", "click Continue", "wait 2", "click Race", "hold LeftControl", "mouse 1646 540");
        Assert.True(run.WaitFor(() => run.State == GameController.States.PITSTOP, 40));
        return run.Do("wait 3");
    }

    /// <summary>Grabs the part under the hand, carries it to the point given and lets it go.</summary>
    GameRun Carry(string from, string to)
    {
        return run.Do(from, "hold Mouse0", "wait 1", to, "wait 0.5", "release Mouse0", "wait 3");
    }

    [Fact]
    public void APartGrabbedFromATrayAndLetGoOverTheCraftIsMountedInTheSlotTheCraftTurnedTo()
    {
        PitStop();
        Assert.Equal(2, Hovercraft.Instance.getModulesLeft());
        Assert.Equal(4, Parts.partClones.Length);
        Positions slot = Parts.modulePosition;
        Assert.Null(Hovercraft.Instance.Modules[(int)slot]);
        Assert.Equal(Parts.hovercraftOrientations[(int)slot].transform.eulerAngles.y, Hovercraft.Instance.transform.eulerAngles.y, 0);

        ModuleManager.ModuleType type = Parts.partClones[0].GetComponent<Module>().Type;
        Carry(UpperLeft, Craft);
        Assert.Equal(type, Hovercraft.Instance.Modules[(int)slot].Type);
        Assert.Equal(GameController.Worlds.Robot, Hovercraft.Instance.Modules[(int)slot].world);
        Assert.Equal(ModuleManager.Levels.LEVEL_1, Hovercraft.Instance.Modules[(int)slot].level);
        Assert.NotEqual(slot, Parts.modulePosition);

        // Let go away from the craft, a part goes back to its tray.
        Carry(LowerLeft, Away);
        Assert.Equal(3, Hovercraft.Instance.getModulesLeft());
        Assert.NotNull(Parts.partClones[1]);
    }

    [Fact]
    public void WhenTheCountdownEndsTheCraftLeavesThroughTheWormholeForTheRace()
    {
        PitStop().Do("wait 25");
        Assert.Equal(GameController.States.PITSTOP, run.State);
        Assert.True(run.WaitFor(() => run.State == GameController.States.RACE, 15));
        Assert.Equal(2, Hovercraft.Instance.getModulesLeft());
        Assert.NotEqual(GameController.Worlds.Robot, RaceState.Level);
    }

    [Fact]
    public void WithSixModulesTheCraftLeavesThroughTheWormholeForTheRace()
    {
        PitStop();
        foreach (var tray in new[] { UpperLeft, LowerLeft, UpperRight, LowerRight }) Carry(tray, Craft);
        Assert.Equal(6, Hovercraft.Instance.getModulesLeft());
        Assert.True(run.WaitFor(() => run.State == GameController.States.RACE, 10));
        Assert.Equal(6, Hovercraft.Instance.getModulesLeft());
    }

    [Fact]
    public void QuitRaceInThePauseMenuLeavesForTheHome()
    {
        PitStop().Do("key Escape");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        run.Do("click Resume", "wait 1");
        Assert.Null(GameObject.Find("PauseMenu"));
        run.Do("click Pause", "click QuitRace");
        Assert.True(run.WaitFor(() => run.State == GameController.States.GAMEOVER, 10));
        Assert.Equal(0f, Statistics.Get(Statistics.StatisticsEntry.PortalsUsedRun));
        Assert.Equal(GameController.Worlds.All, RaceState.Level);
    }
}
