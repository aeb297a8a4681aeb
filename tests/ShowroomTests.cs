/*
 * Tests the showroom, where a new player picks or buys a hoverboard. ShowroomWith writes slot 1's
 * studs and bought boards before the main menu and walks in as a new player. The tests check the
 * state, the slot's hovercraft and studs, and the board flags in ModuleManager.
 */
using UnityEngine;
using Xunit;
using static MenuTests;

public class ShowroomTests
{
    /// <summary>A new player in slot 1 with these studs and these boards bought reaches the showroom.</summary>
    internal static GameRun ShowroomWith(int studs, params int[] boughtBoards)
    {
        var run = new GameRun().Do("wait 1");
        SaverLoader.Instance.SelectSlot(SaveSlot.SaveSlots.Slot_1);
        // Each listed index marks that board as bought in ModuleManager's status before the slot
        // is saved.
        foreach (var world in boughtBoards) ModuleManager.Instance.allHovercraftStatus.worlds[world] = true;
        SaverLoader.Instance.SelectedSlot.Studs = studs;
        SaverLoader.Instance.SelectedSlot.Save();
        // The new-player path goes through the stage screen with its default choice before
        // reaching the showroom.
        return run.ToMainMenu().Do("click NewPlayer", "wait 2", "click Continue", "wait 2");
    }

    [Fact]
    public void ChooseABoardAndContinueToTheWarehouse()
    {
        var run = ShowroomWith(0, 2);
        Assert.Equal(GameController.States.SHOWROOM, run.State);
        run.Do("click Board_Robot", "click Continue", "wait 2");
        Assert.Equal(GameController.States.WAREHOUSE, run.State);
        Assert.Equal(GameController.Worlds.Robot, SaverLoader.Instance.SelectedSlot.Hovercraft.homeworld);
        Assert.Equal(GameController.Worlds.Robot, Hovercraft.Instance.Homeworld);
        // The slot keeps one hovercraft configuration per board, and index 2 is filled after
        // choosing Robot.
        Assert.NotNull(SaverLoader.Instance.SelectedSlot.HovercraftConfigurations[2]);
    }

    [Fact]
    public void BuyingTakesThePriceOffOnlyWithEnoughStuds()
    {
        var run = ShowroomWith(2500).Do("click Board_Pirate");
        Assert.Equal("BUY HOVERBOARD", Label("Text"));
        run.Do("click Yes");
        // 2500 studs minus the price leaves 500, so the Pirate board costs 2000. The label shows
        // the same number.
        Assert.Equal(500, SaverLoader.Instance.SelectedSlot.Studs);
        Assert.Equal("500", Label("StudCount"));
        Assert.True(ModuleManager.Instance.allHovercraftStatus.worlds[1]);
        // The save key uses a zero-based prefix, so slot 1 is "Slot_0", and the bought flags
        // appear in its table string.
        Assert.Contains("True-True", SaverLoader.Instance.GetString("Slot_0HovercraftTable"));

        run.Do("click Board_Alien");
        Assert.Equal("COLLECT STUDS", Label("Text"));
        run.Do("click OK");
        // With only 500 studs the Alien board is refused, and both the studs and its flag stay
        // unchanged.
        Assert.Equal(500, SaverLoader.Instance.SelectedSlot.Studs);
        Assert.False(ModuleManager.Instance.allHovercraftStatus.worlds[3]);
    }
}
