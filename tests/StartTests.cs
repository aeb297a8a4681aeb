using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootPassesSplashKillSwitchAndIntroToMainMenu()
    {
        var run = new GameRun().Do("wait 7");
        Assert.Equal(GameController.States.STARTUP, run.State);
        run.Do("wait 5");
        Assert.Equal(GameController.States.INTROVIDEO, run.State);
        run.Do("click Next", "wait 1", "click Next", "wait 1");
        Assert.Equal(GameController.States.INTROVIDEO, run.State);
        run.Do("click Next", "wait 2");
        Assert.Equal(GameController.States.MAINMENU, run.State);
        var states = run.Output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("state "));
        Assert.Equal(new[] { "state STARTUP", "state KILLSWITCHSTATE", "state INTROVIDEO", "state MAINMENU" }, states);
    }
}
