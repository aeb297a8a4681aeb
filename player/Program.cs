// The start: builds the scene, runs the frame loop and reads typed commands from standard input in place of
// the screen, mouse and keyboard, until `quit` or the end of input.
// Arguments (optional): the GameController's scene settings Mode (Live) and developmentState (OFF).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var mode = args.Length > 0 ? Enum.Parse<GameController.ReleaseMode>(args[0], true) : GameController.ReleaseMode.Live;
        var developmentState = args.Length > 1 ? Enum.Parse<GameController.States>(args[1], true) : GameController.States.OFF;
        var player = new Player(Console.Out);
        player.Start(mode, developmentState);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            if (!player.Execute(line)) break;
        player.Execute("quit");
        return 0;
    }
}

/// <summary>Runs the game frame by frame and carries out the typed commands.</summary>
public class Player
{
    readonly TextWriter output;
    GameController.States lastState = GameController.States.OFF;

    public Player(TextWriter output)
    {
        this.output = output;
        Engine.LogHandler = (text, type) => output.WriteLine(type == LogType.Log ? text : type + ": " + text);
    }

    public GameController Controller { get; private set; }

    /// <summary>Builds the scene as it was saved, then runs its first frame.</summary>
    public void Start(GameController.ReleaseMode mode, GameController.States developmentState)
    {
        Engine.Reset();
        Controller = Scene.Build(mode, developmentState);
        Frame();
    }

    /// <summary>One frame; a state change is printed as it happens.</summary>
    public void Frame()
    {
        Engine.Step();
        if (Controller && Controller.CurrentState != lastState)
        {
            lastState = Controller.CurrentState;
            output.WriteLine("state " + lastState);
        }
    }

    public void Wait(float seconds)
    {
        for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime)); i > 0 && !Engine.QuitRequested; i--) Frame();
    }

    /// <summary>The active object with that name; NGUI's events go to it as a click on it would send them.</summary>
    static GameObject Target(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }

    static KeyCode Key(string name) { return Enum.Parse<KeyCode>(name, true); }

    /// <summary>Carries out one command; false ends the run.</summary>
    public bool Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        var rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                // As closing the game's window does: OnApplicationQuit to every script, then the loop ends.
                case "quit": Application.Quit(); break;
                case "state": output.WriteLine("state " + Controller.CurrentState); break;
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "key": Engine.PressKey(Key(words[1])); Frame(); Engine.ReleaseKey(Key(words[1])); Frame(); break;
                case "hold": Engine.PressKey(Key(words[1])); Frame(); break;
                case "release": Engine.ReleaseKey(Key(words[1])); Frame(); break;
                case "mouse":
                    Engine.MoveMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    if (words.Length > 3 && words[3] == "click") { Engine.MouseButton(0, true); Frame(); Engine.MouseButton(0, false); }
                    Frame();
                    break;
                case "click":
                    if (!UICamera.Click(Target(rest))) output.WriteLine("error: the click on " + rest + " is blocked");
                    Frame();
                    break;
                case "drag":
                    if (!UICamera.Drag(Target(words[1]), Target(words[2]))) output.WriteLine("error: the drag of " + words[1] + " is blocked");
                    Frame();
                    break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("error: " + e.Message);
        }
        return !Engine.QuitRequested;
    }
}
