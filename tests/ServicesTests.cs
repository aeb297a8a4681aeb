using I2.Loc;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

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
}
