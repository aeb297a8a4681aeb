/*
 * Checks services around the game through scripted GameRuns: analytics events in the run's output,
 * the language switch and its strings, the OS culture at start, the screenshot, the mouse drag
 * delta and the camera's aspect-ratio viewport. Each test builds a fresh GameRun and drives it
 * with string commands through Do. It then checks singletons, PlayerPrefs, found GameObjects or
 * the captured Output text. Label and Save come from MenuTests through the static using.
 */
using System;
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;
using static MenuTests;
using Language = LocalizationController.SupportedLanguages;

public class ServicesTests
{
    [Fact]
    public void StateChangesAndMenuVisitsAreReportedAndQuittingReportsTheStop()
    {
        var run = new GameRun().ToMainMenu().Do("click Settings", "click SettingsClose", "quit");
        // This is read only after the run, because every expected line embeds whatever value the
        // run left under this key.
        var install = PlayerPrefs.GetString("UA-00000000-1_HovercraftRacing");
        // Each expected line starts with the full value and then a short form made of its first 8
        // characters, "...", its last 3 and "_01 [". For example, "abcdefghijkl" gives
        // "abcdefgh...jkl_01 [". The bracketed category follows. Substring throws if the value is
        // shorter than 8 characters.
        var hit = "GA event: " + install + " | " + install.Substring(0, 8) + "..." + install.Substring(install.Length - 3) + "_01 [";
        var output = run.Output.ToString();
        // Contains is used rather than Equal, so other output between events does not matter.
        // Nested menus are reported as a path joined with " / ".
        Assert.Contains(hit + "Screen] | Mainmenu [", output);
        Assert.Contains(hit + "Screen] | Mainmenu / Settings [", output);
        Assert.Contains(hit + "Stop] | - TBD - [", output);
    }

    [Fact]
    public void TheLanguageKeysAndButtonsSwitchTheTermsAndTheShownTexts()
    {
        // Test release mode is needed for key U. TestModeTests shows the same key leaves English
        // in place in a default run.
        var run = new GameRun(GameController.ReleaseMode.Test).Do("wait 1");
        // Slot 1 is saved after the first frame, so Play opens a slot whose name label can be
        // read.
        MenuTests.Save(SaveSlot.SaveSlots.Slot_1, 50, 3);
        run.ToMainMenu().Do("key U", "click Play", "wait 2");
        // The German term shows the switch reached the I2 terms, and the slot label shows it also
        // reached the texts already on screen.
        Assert.Equal("NOPPEN", ScriptLocalization.Get("STUD COUNT"));
        Assert.Equal("SPIELSTAND 1", Label("Name"));
        // English is switched back through the Settings button rather than a key, and the label
        // follows it.
        run.Do("click Home", "wait 2", "click Settings", "click English (United States)", "click SettingsClose", "click Play", "wait 2");
        Assert.Equal("SLOT 1", Label("Name"));
    }

    [Fact]
    public void TheIntroLabelsMoveForJapanese()
    {
        var run = new GameRun(GameController.ReleaseMode.Test).Do("wait 1", "key E", "wait 12");
        Assert.Equal(GameController.States.INTROVIDEO, run.State);
        // The label's local y must be exactly -304 once the intro is reached.
        Assert.Equal(-304f, GameObject.Find("Label9").transform.localPosition.y);
    }

    /// <summary>The pit stop's title is a fixed label in the legacy strings' language.</summary>
    [Theory]
    [InlineData("it-IT", Language.ITALIAN, "PIT STOP")]
    [InlineData("en-GB", Language.ENGLISH_UK, "PIT STOP")]
    [InlineData("zh-TW", Language.CHINESE_TRADITIONAL, "PIT STOP")]
    [InlineData("de-DE", Language.GERMAN, "BOXENSTOPP")]
    public void TheOsCultureChoosesTheLanguageAndItsLegacyStringsAtStart(string culture, Language language, string pitStop)
    {
        var before = CultureInfo.CurrentCulture;
        // The culture is swapped only while the GameRun is built, because the language is chosen
        // at that start. The finally block restores it even if construction throws, so other tests
        // keep the process culture.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        GameRun run;
        try { run = new GameRun(GameController.ReleaseMode.Test, GameController.States.PITSTOP); }
        finally { CultureInfo.CurrentCulture = before; }
        Assert.Equal(language, LocalizationController.Instance.language);
        run.Do("wait 1");
        // Italian, UK English and Traditional Chinese all show the English title, and German shows
        // its own.
        Assert.Equal(pitStop, Label("Title"));
    }

    /// <summary>The photo that the game camera takes reads the screen from its corner and is written to the data folder.</summary>
    [Fact]
    public void TheScreenshotReadsTheWholeScreenAndIsSaved()
    {
        var run = new GameRun().Do("wait 1");
        // MakeScreenshot is called directly. The 0.1 s wait lets the game run before the file is
        // looked for.
        GameCamera.Instance.MakeScreenshot();
        run.Do("wait 0.1");
        Assert.True(System.IO.File.Exists(Application.dataPath + "/SavedScreen.png"));
        Assert.DoesNotContain("Error:", run.Output.ToString());
    }

    /// <summary>A drag's movement counts from the press: a new press far from where the last one ended moves nothing.</summary>
    [Fact]
    public void TheMouseDeltaStartsAtZeroOnEachPress()
    {
        var run = new GameRun().Do("wait 1");
        // MyUtilities is added by hand so one is in the scene for the mouse commands that follow.
        new GameObject("Utilities").AddComponent<MyUtilities>();
        run.Do("mouse 100 100", "hold Mouse0", "mouse 150 100");
        // Pressed at (100,100) and moved to (150,100), so the delta is (50,0).
        Assert.Equal(new Vector2(50, 0), MyUtilities.getDeltaPosition());
        run.Do("release Mouse0", "mouse 500 500", "hold Mouse0");
        // The release and the move to (500,500) with no button held must not carry into the new
        // press, so the delta is zero.
        Assert.Equal(Vector2.zero, MyUtilities.getDeltaPosition());
    }

    /// <summary>The game camera keeps 16:9: bars above and below on a narrower screen, at the sides on a wider one.</summary>
    [Theory]
    [InlineData("1024x768", 0f, 0.125f, 1f, 0.75f)]
    [InlineData("2560x1080", 0.125f, 0f, 0.75f, 1f)]
    public void TheGameCameraIsLetterboxedOrPillarboxedToSixteenByNine(string screen, float x, float y, float width, float height)
    {
        new GameRun(screen: screen).Do("wait 1");
        var rect = GameCamera.Instance.MyCamera.rect;
        // Values are rounded to 3 places before comparing. For 1024x768, a 16:9 view at full width
        // is 1024*9/16 = 576 pixels tall, 576/768 = 0.75, which leaves 0.125 above and below. For
        // 2560x1080, 1080*16/9 = 1920 wide, 1920/2560 = 0.75, which leaves 0.125 at each side.
        Assert.Equal(new[] { x, y, width, height }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => (float)Math.Round(v, 3)));
    }
}
