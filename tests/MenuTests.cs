/*
 * Drives the slot screens of the main menu: each test starts a GameRun, writes slots with Save,
 * clicks through the menus and checks states, labels and SaverLoader. Tests that start a second
 * GameRun on the first one's DataDir check what outlives a run. Save and Label are also used by
 * the race and pit stop tests.
 */
using UnityEngine;
using Xunit;
using Worlds = GameController.Worlds;

public class MenuTests
{
    /// <summary>
    /// Saves a slot as the screens that make a player do: a racer, a board with two modules, studs and a best
    /// run, marked as played as the player home marks it.
    /// </summary>
    internal static void Save(SaveSlot.SaveSlots slot, int studs, int portals)
    {
        // SelectSlot makes the slot the SelectedSlot; the writes below go into that object and
        // Save at the end stores them.
        SaverLoader.Instance.SelectSlot(slot);
        var saved = SaverLoader.Instance.SelectedSlot;
        saved.Character = new CharacterConfiguration(Worlds.Robot, GameController.Gender.Female);
        // Six entries with nulls between: a level 1 booster first and a level 2 shield last, so
        // two modules.
        saved.Hovercraft = new HovercraftConfiguration(Worlds.Robot, new[]
        {
            new ModuleConfiguration(Worlds.Robot, ModuleManager.ModuleType.Booster, ModuleManager.Levels.LEVEL_1), null, null, null, null,
            new ModuleConfiguration(Worlds.Robot, ModuleManager.ModuleType.Shield, ModuleManager.Levels.LEVEL_2),
        });
        saved.Studs = studs;
        // The portals value is kept as a high score; the menu shows it as the portal count, as 7
        // gives "PORTAL COUNT 7" below.
        saved.HighScores.AddHighScore(portals);
        saved.IsEmpty = false;
        saved.Save();
    }

    /// <summary>
    /// GameObject.Find returns null for an object not in the scene, so calling this before its
    /// screen is open throws.
    /// </summary>
    internal static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    [Fact]
    public void ASlotSavedInOneRunIsShownInTheNextAndContinuedToThePlayerHome()
    {
        var first = new GameRun().Do("wait 1");
        Save(SaveSlot.SaveSlots.Slot_2, 1234, 7);

        // The second run reads Slot_2 from the data directory the first run saved into.
        var run = new GameRun(dataDir: first.DataDir).ToMainMenu().Do("click Play", "wait 2");
        Assert.Equal(GameController.States.LOADING, run.State);
        var slot = GameObject.Find("Slot_2").transform;
        Assert.Equal("1234", slot.Find("StudCount").GetComponent<UILabel>().text);
        Assert.Equal("7", slot.Find("PortalBackground/PortalCount").GetComponent<UILabel>().text);
        Assert.False(slot.Find("NewGame").gameObject.activeSelf);

        run.Do("click Slot_2");
        Assert.Equal("SLOT 2", Label("Name"));
        Assert.Equal("STUD COUNT 1234", Label("Studs"));
        Assert.Equal("PORTAL COUNT 7", Label("HighScore"));
        run.Do("click Continue", "wait 2");
        Assert.Equal(GameController.States.GAMEOVER, run.State);
        // Continue keeps the shown slot selected, with its stud count loaded.
        Assert.Equal(SaveSlot.SaveSlots.Slot_2, SaverLoader.Instance.SelectedSlot.slot);
        Assert.Equal(1234, SaverLoader.Instance.SelectedSlot.Studs);
    }

    [Fact]
    public void DeleteAsksFirstThenClearsTheSlot()
    {
        var run = new GameRun().Do("wait 1");
        Save(SaveSlot.SaveSlots.Slot_1, 50, 3);
        Save(SaveSlot.SaveSlots.Slot_3, 80, 2);
        // No leaves Slot_1, which is AllSlots[0], filled; only Yes clears it.
        run.ToMainMenu().Do("click Play", "wait 2", "click Delete", "click No");
        Assert.False(SaverLoader.Instance.AllSlots[0].IsEmpty);
        run.Do("click Delete", "click Yes");
        Assert.True(SaverLoader.Instance.AllSlots[0].IsEmpty);
        Assert.Equal("STUD COUNT 0", Label("Studs"));
        Assert.Empty(SaverLoader.Instance.AllSlots[0].HighScores.Highscores);
        // The preference keys count from zero, so Slot_1's character key starts "Slot_0"; deleting
        // removes it.
        Assert.False(PlayerPrefs.HasKey("Slot_0Character"));
        run.Do("click Home", "wait 2");
        Assert.Equal(GameController.States.MAINMENU, run.State);
    }

    [Fact]
    public void ASlotWithoutItsBoardIsClearedAndShownAsANewGame()
    {
        var run = new GameRun().Do("wait 1");
        Save(SaveSlot.SaveSlots.Slot_1, 50, 3);
        Save(SaveSlot.SaveSlots.Slot_2, 70, 4);
        // Only the in-memory board of Slot_2 is cleared; on showing it, the menu treats the slot
        // as new and zeroes its studs but keeps a HighScores object.
        SaverLoader.Instance.AllSlots[1].Hovercraft = null;
        run.ToMainMenu().Do("click Play", "wait 2");
        var slot = GameObject.Find("Slot_2").transform;
        Assert.True(slot.Find("NewGame").gameObject.activeSelf);
        Assert.Equal("0", slot.Find("StudCount").GetComponent<UILabel>().text);
        Assert.NotNull(SaverLoader.Instance.AllSlots[1].HighScores);
    }

    [Fact]
    public void WithNoSlotSavedLoadingStartsANewGameInSlot1()
    {
        // A fresh run has no saved slot, so Play goes straight to STAGE in Slot_1 as a first-time
        // player.
        var run = new GameRun().ToMainMenu().Do("click Play", "wait 2");
        Assert.Equal(GameController.States.STAGE, run.State);
        Assert.Equal(SaveSlot.SaveSlots.Slot_1, SaverLoader.Instance.SelectedSlot.slot);
        Assert.True(LoadingState.FirstTimePlayer);
    }

    [Fact]
    public void NewPlayerTakesTheFirstFreeSlot()
    {
        var run = new GameRun().Do("wait 1");
        Save(SaveSlot.SaveSlots.Slot_1, 50, 3);
        // FirstTimePlayer is static; setting it false first shows that NewPlayer sets it again.
        LoadingState.FirstTimePlayer = false;
        run.ToMainMenu().Do("click NewPlayer", "wait 2");
        Assert.Equal(GameController.States.STAGE, run.State);
        Assert.Equal(SaveSlot.SaveSlots.Slot_2, SaverLoader.Instance.SelectedSlot.slot);
        Assert.True(LoadingState.FirstTimePlayer);
    }

    [Fact]
    public void ContinueFromTheMainMenuTakesTheSelectedSlotsTables()
    {
        var first = new GameRun().Do("wait 1");
        Save(SaveSlot.SaveSlots.Slot_1, 50, 3);
        // The change is saved into Slot_1; the second run starts with it false and gets it back
        // only when Continue loads the slot.
        ModuleManager.Instance.allHovercraftStatus.worlds[2] = true;  // as buying that board does
        SaverLoader.Instance.SelectedSlot.Save();

        NewLoadSlot.selectedslot = SaveSlot.SaveSlots.Slot_1;  // as a new process starts; earlier tests moved it
        var run = new GameRun(dataDir: first.DataDir).ToMainMenu();
        Assert.False(ModuleManager.Instance.allHovercraftStatus.worlds[2]);
        run.Do("click Continue", "wait 2");
        Assert.Equal(GameController.States.GAMEOVER, run.State);
        Assert.True(ModuleManager.Instance.allHovercraftStatus.worlds[2]);
    }

    [Fact]
    public void HelpPagesOpenAndCloseInTheHelpModalAndAreReported()
    {
        var run = new GameRun().ToMainMenu().Do("click Help", "click CameraHelp");
        Assert.NotNull(GameObject.Find("cameraHelpMenu"));
        // Opening a help page writes its screen path to the run's output.
        Assert.Contains("[Screen] | Mainmenu / Help / CameraHelp [", run.Output.ToString());
        run.Do("click CameraHelpDone");
        Assert.Null(GameObject.Find("cameraHelpMenu"));
        // CloseOnClick shuts the whole help modal; opening Help again does not bring back the game
        // help page.
        run.Do("click GameHelp", "click CloseOnClick");
        Assert.Null(GameObject.Find("HelpMenu"));
        run.Do("click Help");
        Assert.Null(GameObject.Find("gameHelpMenu"));
    }

    [Fact]
    public void SoundSwitchExitAndTheIntroSkipOnlyWithASave()
    {
        // Without a save, Space leads to the intro video; the second run, after Slot_3 is saved,
        // goes to the main menu instead.
        var first = new GameRun().Do("wait 12", "key Space", "wait 2");
        Assert.Equal(GameController.States.INTROVIDEO, first.State);
        first.Do("click Next", "wait 1", "click Next", "wait 1", "click Next", "wait 2", "click Settings", "click SoundCheckbox");
        // Unchecking sound sets the listener volume to 0, turns the sound flag off and hides the
        // check mark; checking again restores volume 1.
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(SoundManager.IsSoundOn);
        Assert.Null(GameObject.Find("soundCheck"));
        first.Do("click SoundCheckbox");
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(SoundManager.IsSoundOn);
        Save(SaveSlot.SaveSlots.Slot_3, 10, 1);
        first.Do("click SettingsClose", "click ExitGame");
        Assert.True(Engine.QuitRequested);

        var second = new GameRun(dataDir: first.DataDir).Do("wait 12", "key Space", "wait 2");
        Assert.Equal(GameController.States.MAINMENU, second.State);
    }
}
