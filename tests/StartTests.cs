/*
 * Checks start-up. The boot test follows the timed path through the kill-switch and the intro
 * slides to the main menu, and reads the states both live and from the "state " lines in Output.
 * The second test builds an ObjectManager by hand with a hidden child, then calls InitializeMe and
 * Run in that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Slides are found by name. A local x of 0 is on screen and ±1920 is off to one side.
    /// </summary>
    static float Slide(int index) { return GameObject.Find("Slide" + index).transform.localPosition.x; }

    [Fact]
    public void BootPassesSplashKillSwitchAndIntroToMainMenu()
    {
        var run = new GameRun().Do("wait 7");
        // The state is still STARTUP at 7 seconds and INTROVIDEO by 12 seconds.
        Assert.Equal(GameController.States.STARTUP, run.State);
        run.Do("wait 5");
        Assert.Equal(GameController.States.INTROVIDEO, run.State);
        // Next moves the slide out to the left and the next one in from the right; Back the other way.
        run.Do("click Next", "wait 1");
        Assert.Equal(new[] { -1920f, 0f }, new[] { Slide(0), Slide(1) });
        run.Do("click Back", "wait 1");
        Assert.Equal(new[] { 0f, 1920f }, new[] { Slide(0), Slide(1) });
        // Two more Next clicks stay in the intro, and the one after them leaves for MAINMENU.
        run.Do("click Next", "wait 1", "click Next", "wait 1");
        Assert.Equal(GameController.States.INTROVIDEO, run.State);
        run.Do("click Next", "wait 2");
        Assert.Equal(GameController.States.MAINMENU, run.State);
        // Lines are trimmed and only those starting "state " are kept, so the order must match
        // exactly, KILLSWITCHSTATE included.
        var states = run.Output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("state "));
        Assert.Equal(new[] { "state STARTUP", "state KILLSWITCHSTATE", "state INTROVIDEO", "state MAINMENU" }, states);
    }

    /// <summary>
    /// A minimal MyMonoBehaviour whose InitializeMe only sets a flag; the overrides do nothing.
    /// </summary>
    class Initialized : MyMonoBehaviour
    {
        public bool initialized;
        void InitializeMe() { initialized = true; }
        public override void StartMe() { }
        public override void UpdateMe() { }
        public override void RenderMe(float sizefactor) { }
    }

    /// <summary>A screen's object that is hidden at first and shown on Run is initialized with the others.</summary>
    [Fact]
    public void AnObjectManagerInitializesAndRunsItsHiddenObjectsToo()
    {
        new GameRun().Do("wait 1");
        var manager = new GameObject("Objects").AddComponent<ObjectManager>();
        var hidden = new GameObject("Hidden");
        hidden.transform.parent = manager.transform;
        // The child is deactivated before its components are added, so it is inactive when the
        // manager initializes.
        hidden.SetActive(false);
        var initialized = hidden.AddComponent<Initialized>();
        // enableOnRun is what lets Run turn the hidden object on.
        hidden.AddComponent<CustomGameObject>().enableOnRun = true;
        manager.InitializeMe();
        manager.Run();
        Assert.True(hidden.activeSelf);
        Assert.True(initialized.initialized);
    }
}
