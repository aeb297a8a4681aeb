/*
 * Tests the warehouse, where modules are bought and fitted to the player's hovercraft.
 * WarehouseWith reuses ShowroomWith and continues with the Earth board. Fitted, ShieldBar and Text
 * read a fitted module, the shield stat bar and a dialog's text. Tests cover returning and new
 * players, buying with and without enough studs, picking in either order or dragging, world tabs,
 * turning the craft and a wing's orientation. They check both the scene and the slot's saved
 * strings.
 */
using UnityEngine;
using Xunit;
using Positions = Hovercraft.ModulePositions;

public class WarehouseTests
{
    /// <summary>A new player in slot 1 with these studs and these boards bought reaches the warehouse with the Earth board.</summary>
    static GameRun WarehouseWith(int studs, params int[] boughtBoards)
    {
        // Continue in the showroom with no board clicked keeps the Earth board. The 3-second wait
        // lets the screen change.
        return ShowroomTests.ShowroomWith(studs, boughtBoards).Do("click Continue", "wait 3");
    }

    /// <summary>
    /// Modules is indexed by the ModulePositions value, and null means nothing is fitted there.
    /// </summary>
    static Module Fitted(Positions position) { return Hovercraft.Instance.Modules[(int)position]; }

    /// <summary>
    /// Tests compare this value before and after a change rather than against a fixed number.
    /// </summary>
    static float ShieldBar() { return GameObject.Find("StatDisplay").transform.Find("Shield").GetComponent<UIProgressBar>().value; }

    static string Text(string dialog) { return GameObject.Find(dialog).transform.Find("Dialog/Text").GetComponent<UILabel>().text; }

    [Fact]
    public void AReturningPlayerFitsABoughtModuleAndNextSavesTheSlotAndGoesHome()
    {
        var run = new GameRun().Do("wait 1");
        // Slot 1 is saved with 2000 studs before the menu, so Play finds a returning player.
        MenuTests.Save(SaveSlot.SaveSlots.Slot_1, 2000, 3);
        run.ToMainMenu().Do("click Play", "wait 2", "click Continue", "wait 3", "click Warehouse", "wait 3");
        Assert.Equal(GameController.States.WAREHOUSE, run.State);
        Assert.False(LoadingState.FirstTimePlayer);
        var shield = ShieldBar();

        // The first ScrollSprite_04 click and Yes buy the part. The second click picks it and
        // FRONT_LEFT fits it.
        run.Do("click ScrollSprite_04", "click Yes", "click ScrollSprite_04", "click FRONT_LEFT");
        Assert.Equal(ModuleManager.Levels.LEVEL_2, Fitted(Positions.FRONT_LEFT).level);
        Assert.True(ShieldBar() > shield);

        run.Do("click Start", "wait 3");
        Assert.Equal(GameController.States.GAMEOVER, run.State);
        var saved = new HovercraftConfiguration(SaverLoader.Instance.GetString("Slot_0Hovercraft"));
        Assert.Equal(GameController.Worlds.Robot, saved.homeworld);
        Assert.Equal(ModuleManager.Levels.LEVEL_2, saved.modules[(int)Positions.FRONT_LEFT].level);
        // 2000 studs minus the bought module leaves 1500, so it cost 500.
        Assert.Equal(1500, SaverLoader.Instance.GetInt("Slot_0Studs"));
    }

    [Fact]
    public void ANewPlayerFitsTheMissingModuleAndLeavesThroughTheWormholeToTheRace()
    {
        var run = WarehouseWith(0);
        Assert.Equal(GameController.States.WAREHOUSE, run.State);
        Assert.Null(Fitted(Positions.FRONT_LEFT));
        // A new player has FRONT_LEFT empty and no Start button in the scene yet.
        Assert.Null(GameObject.Find("Start"));
        var shield = ShieldBar();

        run.Do("click ScrollSprite_01", "click FRONT_LEFT");
        Assert.Equal(ModuleManager.ModuleType.Shield, Fitted(Positions.FRONT_LEFT).Type);
        Assert.True(ShieldBar() > shield);

        // After Start, the held key and the centred mouse lead into WORMHOLE, whose target is
        // RACE.
        run.Do("click Start", "wait 4", "hold LeftControl", "mouse 960 540", "wait 3");
        Assert.Equal(GameController.States.WORMHOLE, run.State);
        Assert.Equal(GameController.States.RACE, WormholeState.stateToGoTo);
        // The saved configuration has 6 positions, and FRONT_LEFT is now filled.
        Assert.Equal(6, new HovercraftConfiguration(SaverLoader.Instance.GetString("Slot_0Hovercraft")).modules.Length);
        Assert.NotNull(new HovercraftConfiguration(SaverLoader.Instance.GetString("Slot_0Hovercraft")).modules[(int)Positions.FRONT_LEFT]);
        run.Do("wait 3");
        Assert.Equal(GameController.States.RACE, run.Player.Controller.NextState);
    }

    [Fact]
    public void ANewPlayerGoesBackToTheShowroomAndGoingHomeConfirmsFirstAndLosesTheSlot()
    {
        // With 300 studs, Back returns to the showroom.
        var run = WarehouseWith(300).Do("click Back", "wait 3");
        Assert.Equal(GameController.States.SHOWROOM, run.State);
        // Home asks first, and No keeps the warehouse.
        run.Do("click Continue", "wait 3", "click Home", "click No", "wait 1");
        Assert.Equal(GameController.States.WAREHOUSE, run.State);
        run.Do("click Home", "click Yes", "wait 2");
        Assert.Equal(GameController.States.MAINMENU, run.State);
        // Yes empties slot 1 and removes its saved keys.
        Assert.True(SaverLoader.Instance.AllSlots[0].IsEmpty);
        Assert.False(PlayerPrefs.HasKey("Slot_0Studs"));
    }

    [Fact]
    public void ConnectorAndPartPickedInEitherOrderOrDraggedReplaceTheModule()
    {
        // A fitted module's collider is off (the pit stop turns it on), so a drop over it lands on its connector.
        var run = WarehouseWith(0).Do("drag ScrollSprite_02 FRONT_RIGHT");
        Assert.Equal(ModuleManager.ModuleType.Wing, Fitted(Positions.FRONT_RIGHT).Type);
        // Picking the connector first and then the part fits a booster just as part-then-connector
        // does.
        run.Do("click FRONT_LEFT", "click ScrollSprite_00");
        Assert.Equal(ModuleManager.ModuleType.Booster, Fitted(Positions.FRONT_LEFT).Type);
        // Dragging onto an already fitted position replaces the booster with a shield.
        run.Do("drag ScrollSprite_01 FRONT_LEFT");
        Assert.Equal(ModuleManager.ModuleType.Shield, Fitted(Positions.FRONT_LEFT).Type);
    }

    [Fact]
    public void BuyingAModuleTakesItsPriceAndMakesItFittableOnlyWithEnoughStuds()
    {
        var run = WarehouseWith(600).Do("click ScrollSprite_04");
        Assert.Equal("BUY MODULE", Text("ModuleInformation"));
        run.Do("click Yes");
        // 600 studs minus 500 leaves 100.
        Assert.Equal(100, SaverLoader.Instance.SelectedSlot.Studs);
        run.Do("click ScrollSprite_04", "click FRONT_LEFT");
        Assert.Equal(ModuleManager.Levels.LEVEL_2, Fitted(Positions.FRONT_LEFT).level);

        run.Do("click ScrollSprite_07");
        Assert.Equal("COLLECT STUDS", Text("ModuleInformation"));
        // ScrollSprite_07 costs more than 100, so Yes only closes the dialog. Fitting it
        // afterwards uses level 1 and leaves the studs unchanged.
        run.Do("click Yes", "click ScrollSprite_07", "click FRONT_RIGHT");
        Assert.Equal(100, SaverLoader.Instance.SelectedSlot.Studs);
        // The S key's 10000 studs are a developer key, not the shipped game's.
        run.Do("key S");
        // S gives nothing in a default run, so the studs stay at 100.
        Assert.Equal(100, SaverLoader.Instance.SelectedSlot.Studs);
        Assert.Equal(ModuleManager.Levels.LEVEL_1, Fitted(Positions.FRONT_RIGHT).level);
        // The shield's level index 2 in module status 0 stays not owned.
        Assert.False(ModuleManager.Instance.allModuleStatus[0].types[(int)ModuleManager.ModuleType.Shield].levels[2]);

        run.Do("click Yes", "click ScrollSprite_08");
        // This dialog's text begins with a newline, like the other dialog texts here.
        Assert.Equal("\nUPGRADE MODULE", Text("ModuleInformation"));
    }

    [Fact]
    public void WorldTabsSwitchThePartsOnlyToBoughtBoardsAndTheCraftTurns()
    {
        var run = WarehouseWith(0, 2).Do("click World_Pirate");
        // Pirate is not bought in this run, so its tab is refused with this message.
        Assert.Equal("\nBUY HOVERBOARD FIRST", Text("WorldInformation"));
        run.Do("click OK", "click World_Robot", "click ScrollSprite_00", "click FRONT_LEFT");
        Assert.Equal(GameController.Worlds.Robot, Fitted(Positions.FRONT_LEFT).world);

        run.Do("click RotateRight", "wait 3");
        // RotateRight turns the craft to 90 degrees within 3 seconds, compared to 1 decimal place.
        Assert.Equal(90f, GameObject.Find("WarehouseHovercraft").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ABoardWithoutModuleExplosionsStillTurnsOverTheLevelOnePirateWing()
    {
        new GameRun().Do("wait 1");
        // The Pirate board is instantiated straight from its prefab, and ModuleExplosionPrefab is
        // cleared before StartMe runs.
        var board = (HovercraftModel)Object.Instantiate(ModuleManager.Instance.allHovercraftModelPrefabs[(int)GameController.Worlds.Pirate]);
        board.ModuleExplosionPrefab = null;
        board.StartMe();
        // A level-1 Pirate wing on a right slot of a Pirate board is the last step: turned over.
        var wing = ModuleManager.Instance.GetModule(new ModuleConfiguration(GameController.Worlds.Pirate, ModuleManager.ModuleType.Wing, ModuleManager.Levels.LEVEL_1));
        board.AddModule(Positions.FRONT_RIGHT, wing);
        // The wing's local z angle must be 180, to 1 decimal place.
        Assert.Equal(180f, wing.transform.localEulerAngles.z, 1);
    }
}
