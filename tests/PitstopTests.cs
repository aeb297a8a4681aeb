using UnityEngine;
using Xunit;
using Positions = Hovercraft.ModulePositions;

public class PitstopTests
{
    /// <summary>Screen points of the trays' parts and of the craft (1 unit is 100 pixels of the 3D UI camera).</summary>
    const string UpperLeft = "mouse 260 740", LowerLeft = "mouse 260 340", UpperRight = "mouse 1660 740", Craft = "mouse 960 540";

    GameRun run;

    PitstopParts Parts { get { return Object.FindObjectOfType<PitstopParts>(); } }

    /// <summary>
    /// The pit stop of the development start: a craft with three level-1 modules, four parts on the trays, and the
    /// first visit's tutorial closed with OK, which starts the countdown. The hand follows the mouse while LeftControl
    /// is held.
    /// </summary>
    GameRun PitStop()
    {
        run = new GameRun(GameController.ReleaseMode.Test, GameController.States.PITSTOP);
        return run.Do("wait 3", "click OK", "hold LeftControl");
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
        Assert.Equal(GameController.States.PITSTOP, run.State);
        Assert.Equal(3, Hovercraft.Instance.getModulesLeft());
        Assert.Equal(4, Parts.partClones.Length);
        Positions slot = Parts.modulePosition;
        Assert.Null(Hovercraft.Instance.Modules[(int)slot]);
        Assert.Equal(Parts.hovercraftOrientations[(int)slot].transform.eulerAngles.y, Hovercraft.Instance.transform.eulerAngles.y, 0);

        ModuleManager.ModuleType type = Parts.partClones[0].GetComponent<Module>().Type;
        Carry(UpperLeft, Craft);
        Assert.Equal(type, Hovercraft.Instance.Modules[(int)slot].Type);
        Assert.Equal(ModuleManager.Levels.LEVEL_1, Hovercraft.Instance.Modules[(int)slot].level);
        Assert.NotEqual(slot, Parts.modulePosition);

        // Let go away from the craft, a part goes back to its tray.
        Carry(LowerLeft, UpperRight);
        Assert.Equal(4, Hovercraft.Instance.getModulesLeft());
        Assert.NotNull(Parts.partClones[1]);
    }

    [Fact]
    public void WhenTheCountdownEndsTheCraftLeavesThroughTheWormholeForTheRace()
    {
        PitStop().Do("wait 29");
        Assert.Equal(GameController.States.PITSTOP, run.State);
        run.Do("wait 5");
        Assert.Equal(GameController.States.WORMHOLE, run.State);
        Assert.Equal(GameController.States.RACE, WormholeState.stateToGoTo);
    }

    [Fact]
    public void WithSixModulesTheCraftLeavesThroughTheWormholeForTheRace()
    {
        PitStop();
        Carry(UpperLeft, Craft);
        Carry(LowerLeft, Craft);
        Carry(UpperRight, Craft).Do("wait 3");
        Assert.Equal(6, Hovercraft.Instance.getModulesLeft());
        Assert.Equal(GameController.States.WORMHOLE, run.State);
        Assert.Equal(GameController.States.RACE, WormholeState.stateToGoTo);
    }

    [Fact]
    public void QuitRaceInThePauseMenuLeavesForTheHome()
    {
        PitStop().Do("key Escape");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        run.Do("click Resume", "wait 1");
        Assert.Null(GameObject.Find("PauseMenu"));
        run.Do("click Pause", "click QuitRace", "wait 6");
        Assert.Equal(GameController.States.GAMEOVER, run.State);
        Assert.Equal(0f, Statistics.Get(Statistics.StatisticsEntry.PortalsUsedRun));
    }
}
