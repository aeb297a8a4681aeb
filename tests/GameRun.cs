// Starts the game as the player does, with its own data folder and the configuration server pointed at this
// machine (by default a closed port: no reply), and drives it with the player's commands.
using System;
using System.IO;
using RSUnityToolkit;
using UnityEngine;
using Xunit;

// The tests run one at a time in one process, with the classes in no fixed order, so the game's static fields
// carry over from one test to the next: a test that races starts through RaceTests.FreshStart.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Player Player;
    public readonly string DataDir;

    public GameRun(GameController.ReleaseMode mode = GameController.ReleaseMode.Live, GameController.States developmentState = GameController.States.OFF,
        string configServer = "http://127.0.0.1:9", bool camera = true, string dataDir = null, string screen = "1920x1080")
    {
        Environment.SetEnvironmentVariable("SCREEN_SIZE", screen);
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("WWW_URL_MAP", "http://racing-config.example=" + configServer);
        RealSenseCamera.Attached = camera;
        Player = new Player(Output);
        Player.Start(mode, developmentState);
    }

    public GameController.States State { get { return Player.Controller.CurrentState; } }

    /// <summary>Boots through the splash, the kill switch and the intro slideshow to the main menu.</summary>
    public GameRun ToMainMenu()
    {
        return Do("wait 12", "click Next", "wait 1", "click Next", "wait 1", "click Next", "wait 2");
    }

    /// <summary>Waits in steps of a tenth of a second until the condition holds, for at most that long.</summary>
    public bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.1f) Do("wait 0.1");
        return condition();
    }

    public GameRun Do(params string[] commands)
    {
        foreach (var command in commands) Player.Execute(command);
        return this;
    }
}
