using UnityEngine;
using Xunit;

public class FirstInstructionsTests
{
    static string Text() { return GameObject.Find("TutorialText").GetComponent<UILabel>().text; }

    static GameRun Start() { return new GameRun(developmentState: GameController.States.FIRSTINSTRUCTIONS); }

    [Fact]
    public void TheMouseWalksTheTutorialThroughHandAndHeadStepsToStage()
    {
        // LeftControl lets the mouse stand in for the tracked hand and head.
        var run = Start().Do("hold LeftControl", "wait 3.5");
        Assert.Equal("Hold your hand over the item", Text());
        // The item listens 2 s after it shows, hidden and shown again too, then loads for 3 s while the hand stays on it.
        var item = GameObject.Find("SelectItem");
        item.SetActive(false);
        item.SetActive(true);
        run.Do("mouse 960 540", "wait 5.5");
        Assert.Equal("Nice!", Text());
        // Dropped beside the target, the item goes back and waits to be grabbed again.
        run.Do("wait 3", "mouse 480 540", "wait 0.5", "hold Mouse0", "wait 0.5", "mouse 960 200", "release Mouse0", "wait 1");
        Assert.Equal("Grab the item and drop it on the target", Text());
        // The grab step, switched off and on again, still hears the hand.
        var grab = Object.FindObjectOfType<GrabStateMachine>();
        grab.enabled = false;
        grab.enabled = true;
        run.Do("mouse 480 540", "wait 2", "hold Mouse0", "wait 0.5", "mouse 1440 540", "wait 0.5", "release Mouse0", "wait 1");
        Assert.Equal("Good job!", Text());
        run.Do("wait 3.2", "mouse 1600 800", "wait 0.3", "mouse 320 800", "wait 0.3");
        Assert.Equal("Great!", Text());
        // A left lean before the right one does not count.
        run.Do("wait 4.2", "mouse 200 540", "wait 0.3");
        Assert.Equal("Lean right", Text());
        run.Do("mouse 1700 540", "wait 0.3", "mouse 200 540", "wait 0.3");
        Assert.Equal("Awesome!", Text());
        run.Do("wait 5");
        Assert.Equal("Tutorial completed", Text());
        // STAGE's own scene is not part of this; the way up to it prints no fault.
        Assert.DoesNotContain("Exception:", run.Output.ToString());
        Assert.DoesNotContain("Error:", run.Output.ToString());
        run.Do("wait 1");
        Assert.Equal(GameController.States.STAGE, run.State);
    }

    [Fact]
    public void ReturnAndTheSkipButtonLeaveForStage()
    {
        Assert.Equal(GameController.States.STAGE, Start().Do("wait 1", "key Return", "wait 1").State);
        Assert.Equal(GameController.States.STAGE, Start().Do("wait 1", "mouse 60 1055 click", "wait 1").State);
    }
}
