using System.Globalization;
using I2.Loc;
using UnityEngine;
using Xunit;
using Language = LocalizationController.SupportedLanguages;

public class ServicesTests
{
    static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    [Fact]
    public void StateChangesAndMenuVisitsAreReportedAndQuittingReportsTheStop()
    {
        var run = new GameRun().ToMainMenu().Do("click Settings", "click SettingsClose", "quit");
        var install = PlayerPrefs.GetString("UA-00000000-1_HovercraftRacing");
        var hit = "GA event: " + install + " | " + install.Substring(0, 8) + "..." + install.Substring(install.Length - 3) + "_01 [";
        var output = run.Output.ToString();
        Assert.Contains(hit + "Screen] | Mainmenu [", output);
        Assert.Contains(hit + "Screen] | Mainmenu / Settings [", output);
        Assert.Contains(hit + "Stop] | - TBD - [", output);
    }

    [Fact]
    public void TheLanguageKeysAndButtonsSwitchTheTermsAndTheShownTexts()
    {
        var run = new GameRun().Do("wait 1");
        MenuTests.Save(SaveSlot.SaveSlots.Slot_1, 50, 3);
        run.ToMainMenu().Do("key U", "click Play", "wait 2");
        Assert.Equal("NOPPEN", ScriptLocalization.Get("STUD COUNT"));
        Assert.Equal("SPIELSTAND 1", Label("Name"));
        run.Do("click Home", "wait 2", "click Settings", "click English (United States)", "click SettingsClose", "click Play", "wait 2");
        Assert.Equal("SLOT 1", Label("Name"));
    }

    [Fact]
    public void TheIntroLabelsMoveForJapanese()
    {
        var run = new GameRun().Do("wait 1", "key E", "wait 12");
        Assert.Equal(GameController.States.INTROVIDEO, run.State);
        Assert.Equal(-304f, GameObject.Find("Label9").transform.localPosition.y);
    }

    [Theory]
    [InlineData("it-IT", Language.ITALIAN, "PIT STOP")]
    [InlineData("en-GB", Language.ENGLISH_UK, "PIT STOP")]
    [InlineData("zh-TW", Language.CHINESE_TRADITIONAL, "PIT STOP")]
    [InlineData("de-DE", Language.GERMAN, "BOXENSTOPP")]
    public void TheOsCultureChoosesTheLanguageAndItsLegacyStringsAtStart(string culture, Language language, string pitStop)
    {
        var before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try { new GameRun(); }
        finally { CultureInfo.CurrentCulture = before; }
        Assert.Equal(language, LocalizationController.Instance.language);
        Assert.Equal(pitStop, LocalizationController.Instance.getLocalizedString((int)LocalizationController.StringKeys.PITSTOP));
    }
}
