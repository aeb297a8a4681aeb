using System;
using System.IO;
using UnityEngine;
using Xunit;
using RaceTypes = RaceState.RaceTypes;

public class RaceTests
{
    const string LeftLane = "mouse 274 540", MiddleLane = "mouse 960 540", RightLane = "mouse 1646 540";

    GameRun run;

    RaceState Racing { get { return (RaceState)run.Player.Controller.states[(int)GameController.States.RACE]; } }

    /// <summary>
    /// A returning player's race, steered with the mouse while LeftControl is held. The spawn settings keep the
    /// studs on the left lane, which puts every obstacle on the middle lane, and space out what a test leaves out.
    /// </summary>
    GameRun Race(Action<SpawningValues> spawning = null)
    {
        FreshStart();
        LoadingState.FirstTimePlayer = false;
        run = new GameRun(GameController.ReleaseMode.Test, GameController.States.RACE);
        UnityEngine.Random.seed = 11;
        var values = BalancingController.Instance.spawningValues;
        values.mindistanceLaneChange = values.maxdistanceLaneChange = 1000;
        values.mindistanceRamp = values.maxdistanceRamp = values.mindistancePortal = values.maxdistancePortal = 1000;
        values.mindistancePowerUp = values.maxdistancePowerUp = values.mindistanceDebuff = values.maxdistanceDebuff = 1000;
        values.mindistanceEnergyPack = values.maxdistanceEnergyPack = 1000;
        spawning?.Invoke(values);
        return run.Do("hold LeftControl", MiddleLane, "wait 1");
    }

    /// <summary>
    /// As the game starts afresh: a race that an earlier test left running ends as quitting it does (the next
    /// starts at the home world), and the process-wide statistics and random numbers start over.
    /// </summary>
    internal static void FreshStart()
    {
        UnityEngine.Object.FindObjectOfType<RaceState>()?.QuitReset();
        Statistics.ResetAll();
        UnityEngine.Random.seed = 0;
    }

    [Fact]
    public void ANewPlayerRacesFromTheWarehouseAndCollectsStuds()
    {
        FreshStart();
        run = new GameRun().Do("wait 1");
        UnityEngine.Random.seed = 11;
        run.ToMainMenu().Do("click NewPlayer", "wait 2", "click Continue", "wait 2", "click Continue", "wait 3",
            "click ScrollSprite_01", "click FRONT_LEFT", "click Start", "hold LeftControl", MiddleLane);
        Assert.True(run.WaitFor(() => run.State == GameController.States.RACE, 10));
        // A first-time player's head tutorial holds the race until the head has leant each way.
        run.Do("wait 0.5");
        Assert.Equal(0, GameTime.TimeFactor);
        run.Do("mouse 1500 540", "wait 0.5", "mouse 400 540", "wait 1", MiddleLane);
        Assert.Equal(1, GameTime.TimeFactor);
        int studs = Hud.Instance.Studs;
        run.Do("wait 10");
        Assert.True(Hud.Instance.Studs > studs);
    }

    [Fact]
    public void ATrackPartsStaticBarrierOnTheLaneDrivenTakesTheShield()
    {
        // Only a barrier stands on the left lane; the spawned obstacles keep to the middle one.
        Race().Do(LeftLane);
        Assert.True(run.WaitFor(() => !Hovercraft.Instance.HovercraftStats.shieldActive, 60));
        Assert.Equal(1, Statistics.Get(Statistics.StatisticsEntry.ObstaclesHit));
    }

    [Fact]
    public void HittingObstaclesUntilNoModuleIsLeftEndsTheRaceAndBanksItsStuds()
    {
        Race(v => v.mindistanceObs = v.maxdistanceObs = v.mindistanceObsStartGame = v.maxdistanceObsStartGame = 2);
        int banked = SaverLoader.Instance.SelectedSlot.Studs, studs = 0;
        // Studs on the left lane first, then the obstacles on the middle one.
        run.Do(LeftLane, "wait 10", MiddleLane);
        Assert.True(run.WaitFor(() =>
        {
            if (run.Player.Controller.NextState != GameController.States.RACE) return true;
            studs = Hud.Instance.Studs;
            return false;
        }, 60));
        Assert.Equal(0, Hovercraft.Instance.getModulesLeft());
        Assert.True(studs > 0);
        Assert.Equal(banked + studs, SaverLoader.Instance.SelectedSlot.Studs);
        // The explosion, its countdown and the photo come first; then the wormhole, on a black screen, leads home.
        Assert.Equal(GameController.States.WORMHOLE, run.Player.Controller.NextState);
        Assert.Equal(GameController.States.GAMEOVER, WormholeState.stateToGoTo);
        Assert.True(run.WaitFor(() => run.State == GameController.States.GAMEOVER, 20));
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "SavedScreen.png")));
    }

    [Fact]
    public void ARampStartsTheBonusFlightThatEndsAfterTheWingTime()
    {
        Race(v => v.mindistanceRamp = v.maxdistanceRamp = 4);
        Assert.True(run.WaitFor(() => Racing.currentRaceType == RaceTypes.RACE_BONUS, 30));
        float wingTime = Hovercraft.Instance.HovercraftStats.CurrentConfigMaxWingValue();
        run.Do("wait " + (wingTime - 0.5f));
        Assert.Equal(RaceTypes.RACE_BONUS, Racing.currentRaceType);
        run.Do("wait 1");
        Assert.Equal(RaceTypes.RACE_GROUND, Racing.currentRaceType);
    }

    [Fact]
    public void APortalWithFewerThanSixModulesLeadsToThePitStop()
    {
        FreshStart();
        run = new GameRun().Do("wait 1");
        // A returning player whose board carries two modules races from home.
        MenuTests.Save(SaveSlot.SaveSlots.Slot_1, 100, 3);
        BalancingController.Instance.spawningValues.mindistancePortal = BalancingController.Instance.spawningValues.maxdistancePortal = 4;
        run.ToMainMenu().Do("click Play", "wait 2", "click Slot_1", "click Continue", "wait 2", "click Race", "hold LeftControl", RightLane);
        Assert.True(run.WaitFor(() => run.State == GameController.States.RACE, 10));
        Assert.True(run.WaitFor(() => run.Player.Controller.NextState == GameController.States.WORMHOLE, 30));
        Assert.Equal(GameController.States.PITSTOP, WormholeState.stateToGoTo);
        Assert.True(run.WaitFor(() => run.State == GameController.States.PITSTOP, 10));
    }

    [Fact]
    public void PauseStopsGameTimeResumeStartsItAgainAndQuitGoesHome()
    {
        Race().Do("wait 2", "key Escape", "wait 0.5");
        Assert.True(GameTime.Paused);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        var car = RaceTrack.Instance.raceTrackPath.carPosition.transform;
        var position = car.position;
        run.Do("wait 2");
        Assert.Equal(position, car.position);
        run.Do("click Resume", "wait 1");
        Assert.False(GameTime.Paused);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.True(Vector3.Distance(position, car.position) > 10);

        // Space pauses too; quitting the race drops its studs and goes home.
        int banked = SaverLoader.Instance.SelectedSlot.Studs;
        Assert.True(Hud.Instance.Studs > 0);
        run.Do("key Space", "wait 0.5", "click QuitRace");
        Assert.Equal(GameController.States.WORMHOLE, run.Player.Controller.NextState);
        Assert.Equal(GameController.States.GAMEOVER, WormholeState.stateToGoTo);
        Assert.Equal(banked, SaverLoader.Instance.SelectedSlot.Studs);
        Assert.True(run.WaitFor(() => run.State == GameController.States.GAMEOVER, 10));
    }

    [Fact]
    public void LosingTheHeadHoldsTheRaceAndAfterTenSecondsTheCameraHelpLeadsBackIn()
    {
        FreshStart();
        LoadingState.FirstTimePlayer = false;
        // In Live mode the depth camera tracks the head; the stand-in's head never moves, so it is soon lost.
        run = new GameRun(GameController.ReleaseMode.Live, GameController.States.RACE).Do("wait 4");
        Assert.NotNull(GameObject.Find("HeadLost"));
        Assert.Equal(0, GameTime.TimeFactor);
        run.Do("wait 10");
        Assert.Null(GameObject.Find("HeadLost"));
        Assert.NotNull(GameObject.Find("CameraHelp"));
        Assert.Equal(0, GameTime.TimeFactor);
        // The mouse stands in for the head; centred, the camera help counts down and the race goes on.
        run.Do("hold LeftControl", MiddleLane, "wait 4");
        Assert.Null(GameObject.Find("CameraHelp"));
        Assert.Equal(1, GameTime.TimeFactor);
    }
}
