using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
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
    /// starts at the home world), and the process-wide statistics, spawn counters and random numbers start over.
    /// </summary>
    internal static void FreshStart()
    {
        UnityEngine.Object.FindObjectOfType<RaceState>()?.QuitReset();
        Statistics.ResetAll();
        SpawnlogicStd.sincelastRamp = SpawnlogicStd.sincelastEnergyPack = SpawnlogicStd.traveledDistance = 0;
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
        // The obstacles' move sounds stop for the explosion.
        run.Do("wait 1");
        Assert.Equal(RaceTypes.ENDING_EPIC_EXPLOSION, Racing.currentRaceType);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Obstacle>(), o => o.obstacleMove.isPlaying);
        Assert.True(run.WaitFor(() => run.State == GameController.States.GAMEOVER, 20));
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "SavedScreen.png")));
    }

    [Fact]
    public void ARampStartsTheBonusFlightWhoseCoinsScoreOnceAndThatEndsAfterTheWingTime()
    {
        Race(v => v.mindistanceRamp = v.maxdistanceRamp = 4);
        Assert.True(run.WaitFor(() => Racing.currentRaceType == RaceTypes.RACE_BONUS, 30));
        float wingTime = Hovercraft.Instance.HovercraftStats.CurrentConfigMaxWingValue();
        // The hand held toward the nearest coin's side takes it, and stays there while it flies off: each coin
        // scores once, in the frame that takes it.
        int taken = 0, scoringFrames = 0;
        for (int frame = 0; frame < (wingTime - 0.5f) * 30; frame++)
        {
            var open = UnityEngine.Object.FindObjectsOfType<BonusStud>().Where(c => !c.isCollected).ToArray();
            var next = open.OrderBy(c => Vector3.Distance(c.transform.position, Hovercraft.Instance.transform.position)).FirstOrDefault();
            int studs = Hud.Instance.Studs;
            run.Do(next?.StudPosition == BonusStud.StudPositions.UPPERRIGHT ? RightLane : LeftLane);
            taken += open.Count(c => c.isCollected);
            if (Hud.Instance.Studs > studs) scoringFrames++;
        }
        Assert.InRange(scoringFrames, 1, taken);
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

    [Fact]
    public void TheBoostersEndSoundPlaysOnceAsItBlinksOut()
    {
        Race();
        Hovercraft.Instance.HovercraftStats.HitBoosterField();
        Assert.Equal(RaceTypes.RACE_BOOSTER, Racing.currentRaceType);
        var endSound = Hovercraft.Instance.hoverCraftModel.sounds.sources[(int)HovercraftModel.Sounds.TUNNEL_END];
        Assert.True(run.WaitFor(() => endSound.isPlaying, 30));
        // Started as the last window begins, it plays on through that window instead of starting over each frame.
        run.Do("wait 0.2");
        Assert.InRange(endSound.time, 0.15f, 0.3f);
        Assert.True(run.WaitFor(() => Racing.currentRaceType == RaceTypes.RACE_GROUND, 5));
    }

    [Fact]
    public void ACameraShakeFadesOutFromTheIntensityItStartsWith()
    {
        Race();
        var camera = GameCamera.Instance;
        camera.startShakeSequence();
        // Frame by frame through the shake's 0.2 s: the camera never strays more than the 0.04 it starts with.
        for (int frame = 0; frame < 6; frame++)
        {
            run.Do("wait 0.03");
            Assert.True(Vector3.Distance(camera.MyCamera.transform.position, camera.cameraDummy.SmoothedObject.transform.position) <= 0.0401f);
        }
    }

    [Fact]
    public void ATrackerThatPassesTheLastPointsInOneFrameStopsAtTheEndOfItsChain()
    {
        Race();
        var part = new GameObject("Part").AddComponent<RaceTrackPart>();
        var points = new RaceTrackPoint[3];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new GameObject("Point" + i).AddComponent<RaceTrackPoint>();
            points[i].Parentpart = part;
            points[i].transform.position = new Vector3(0, 0, 10 * i);
            if (i > 0) { points[i - 1].NextPoint = points[i]; points[i].LastPoint = points[i - 1]; }
        }
        var tracker = new GameObject("Tracker").AddComponent<RaceTrackPosition>();
        tracker.StartMe(points[0], 0.5f);
        bool reachedEnd = false;
        tracker.ReachedEndOfPathFkt = () => reachedEnd = true;
        // A long frame at race speed: three points in one step.
        tracker.PersonalSpeed = 3f / (GameTime.DeltaTime * RaceTrack.Instance.raceTrackPath.Speed);
        tracker.UpdateMe();
        Assert.True(reachedEnd);
        Assert.Same(points[2], tracker.currentPoint);
    }

    [Fact]
    public void AnArrowWhoseTipLiesBeyondTheTracksEdgeIsLaidOnTheTrack()
    {
        run = new GameRun();
        const float Y = 1000;
        var path = new GameObject[7];
        for (int i = 0; i < path.Length; i++)
        {
            path[i] = new GameObject("PathPoint" + i);
            path[i].transform.position = new Vector3(10 * i, Y, 0);
        }
        // The track along the path is 4 wide; the arrow's tip reaches 7 to its side, over nothing.
        var track = new GameObject("Track") { tag = "Track" };
        track.transform.position = new Vector3(30, Y, 0);
        track.AddComponent<BoxCollider>().size = new Vector3(100, 0.5f, 4);
        var arrow = new GameObject("Arrow").transform;
        var tip = new GameObject("Tip").transform;
        tip.SetParent(arrow, false);
        tip.localPosition = new Vector3(7, 0, 7);
        // Placed off the test's thread, so that a placement that never ends fails the test instead of hanging it.
        var placing = Task.Run(() => ArrowPlacement.ReplaceArrows(path, new List<Transform> { arrow }, Quaternion.identity, Vector3.up, Vector3.up));
        Assert.True(placing.Wait(TimeSpan.FromSeconds(10)));
        Assert.InRange(arrow.position.y, Y - 0.5f, Y + 0.5f);
    }

    [Fact]
    public void ACrowdWithEmptySlotsStartsItsOtherCharacters()
    {
        run = new GameRun();
        int divider = EnvCrowd.numberOfCharactersDivider;
        try
        {
            // Every second slot is kept: the first two, one kept and one thinned out, were left empty.
            EnvCrowd.numberOfCharactersDivider = 2;
            EnvCrowd.characterCounter = 0;
            var crowd = new GameObject("Crowd").AddComponent<EnvCrowd>();
            var walker = new GameObject("Walker").AddComponent<EnvCharacterWalking>();
            crowd.sceneObjects = new MyMonoBehaviour[] { null, null, walker };
            crowd.animatorPrefabs = new[] { new GameObject("Character") };
            crowd.StartMe();
            Assert.NotNull(walker.transform.Find("Character(Clone)"));
        }
        finally
        {
            EnvCrowd.numberOfCharactersDivider = divider;
        }
    }
}
