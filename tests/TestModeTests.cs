/*
 * Checks that developer keys act only in Test mode, and that the processor name picks the quality
 * level. The first test presses the same keys in a default run and then in a Test-mode run sharing
 * its data directory. The theory sets SystemInfo.processorType before a run and resets it in
 * finally.
 */
using UnityEngine;
using Xunit;

public class TestModeTests
{
    [Fact]
    public void DeveloperKeysWorkInTestModeOnly()
    {
        var live = new GameRun().ToMainMenu();
        MenuTests.Save(SaveSlot.SaveSlots.Slot_1, 10, 1);
        // In the default run none of these keys has an effect: no quit, English stays, slot 1 is
        // kept and the game is not paused.
        live.Do("hold C", "hold L", "key R", "key O", "key U", "wait 1");
        Assert.False(Engine.QuitRequested);
        Assert.Equal("English (United States)", I2.Loc.LocalizationManager.CurrentLanguage);
        Assert.True(PlayerPrefs.HasKey("Slot_0Status"));
        Assert.False(GameTime.Paused);

        // The Test run reuses the live run's data directory, so slot 1's saved keys are still
        // there to be cleared.
        var test = new GameRun(GameController.ReleaseMode.Test, GameController.States.MAINMENU, dataDir: live.DataDir).Do("wait 1");
        test.Do("hold RightAlt", "key Keypad1", "release RightAlt");
        Assert.True(GameController.Instance.IsFirstRaceEver);
        // O pauses the game and swaps to the operator camera. The second O resumes and brings the
        // game camera back.
        test.Do("key O");
        Assert.True(GameTime.Paused);
        Assert.True(OperatorAdjustContol.Instance.OperatorCamera.enabled);
        Assert.False(GameCamera.Instance.MyCamera.enabled);
        test.Do("key O");
        Assert.False(GameTime.Paused);
        Assert.True(GameCamera.Instance.MyCamera.enabled);
        // Holding C and L while pressing R requests quit and deletes slot 1's status key.
        test.Do("hold C", "hold L", "key R");
        Assert.True(Engine.QuitRequested);
        Assert.False(PlayerPrefs.HasKey("Slot_0Status"));
    }

    [Theory]
    [InlineData("Intel(R) Core(TM) i7-4770 CPU", 3, 1)]
    [InlineData("Intel(R) Core(TM) i3-2100 CPU", 1, 5)]
    [InlineData("AMD Ryzen 5 3600", 0, 5)]
    public void QualityFollowsTheProcessorsName(string processor, int level, int crowdDivider)
    {
        // Set before GameRun so start-up reads it, and reset in finally so later runs see an i5
        // name.
        SystemInfo.processorType = processor;
        try
        {
            var run = new GameRun().Do("wait 1");
            // i7 gives level 3 and divider 1, i3 gives level 1 and divider 5, and the AMD name
            // gives level 0 and divider 5. The expected text must match the log exactly as it is
            // written.
            Assert.Contains("Set qualtiy to " + QualitySettings.names[level], run.Output.ToString());
            Assert.Equal(crowdDivider, EnvCrowd.numberOfCharactersDivider);
        }
        finally { SystemInfo.processorType = "Intel(R) Core(TM) i5 CPU"; }
    }
}
