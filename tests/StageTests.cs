/*
 * Tests the stage screen, where a new player chooses a team and a racer. NewPlayerWithBestRun
 * writes a high score of the given portal count into slot 1 before the main menu, so a team's lock
 * depends on it. The chosen character is read from the saved slot and from the Character
 * singleton.
 */
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>A new player reaches STAGE in slot 1, whose best run is the given portal count.</summary>
    static GameRun NewPlayerWithBestRun(int portals)
    {
        var run = new GameRun().Do("wait 1");
        SaverLoader.Instance.SelectSlot(SaveSlot.SaveSlots.Slot_1);
        SaverLoader.Instance.SelectedSlot.HighScores.AddHighScore(portals);
        SaverLoader.Instance.SelectedSlot.Save();
        return run.ToMainMenu().Do("click NewPlayer", "wait 2");
    }

    [Fact]
    public void PickATeamAndARacerAndContinueToTheShowroom()
    {
        // Racer_1 on the team shown first is the Earth female racer.
        var run = NewPlayerWithBestRun(0).Do("click Racer_1", "click Continue", "wait 2");
        Assert.Equal(GameController.States.SHOWROOM, run.State);
        var character = SaverLoader.Instance.SelectedSlot.Character;
        Assert.Equal(GameController.Worlds.Earth, character.homeworld);
        Assert.Equal(GameController.Gender.Female, character.gender);
        Assert.Equal(character.homeworld, Character.Instance.homeworld);
    }

    [Fact]
    public void ATeamUnlocksAtItsThresholdAndNotBelow()
    {
        // With a best run of 4, the Pirate team shows its threshold of 5 portals, and Continue
        // stays in STAGE.
        var run = NewPlayerWithBestRun(4).Do("click Team_Pirate");
        Assert.Equal("5", GameObject.Find("PortalNumber").GetComponent<UILabel>().text);
        run.Do("click Continue", "wait 2");
        Assert.Equal(GameController.States.STAGE, run.State);
        // A racer clicked on the locked team's panel is of that team, and stays chosen after Close.
        run.Do("click Racer_1", "click Close", "click Continue", "wait 2");
        Assert.Equal(GameController.States.STAGE, run.State);
        // No Character instance exists yet, so the locked team's racer did not go through.
        Assert.False(Character.hasInstance);
        // A second Racer_1 click, now on the default panel, picks the Earth racer and lets
        // Continue pass.
        run.Do("click Racer_1", "click Continue", "wait 2");
        Assert.Equal(GameController.Worlds.Earth, SaverLoader.Instance.SelectedSlot.Character.homeworld);

        // A fresh run with a best run of exactly 5 unlocks the team: the threshold label is gone
        // and Pirate becomes the homeworld.
        run = NewPlayerWithBestRun(5).Do("click Team_Pirate", "click Racer_0", "click Continue", "wait 2");
        Assert.Null(GameObject.Find("PortalNumber"));
        Assert.Equal(GameController.States.SHOWROOM, run.State);
        Assert.Equal(GameController.Worlds.Pirate, SaverLoader.Instance.SelectedSlot.Character.homeworld);
    }
}
