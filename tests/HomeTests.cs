/*
 * Tests the player home that follows a race: the stud count-in, the best-run record, team unlocks,
 * the board given by the warehouse, and the survey prompt. Each game test starts through
 * RaceTests.FreshStart and a new GameRun, saves two slots and continues the first from the main
 * menu. Most tests skip the racing: FinishRace writes the statistics and save fields a finished
 * race leaves, then a Continue opens the home that reads them. Helpers find the home's parts by
 * path under the spawned GameOverObjects(Clone), so a renamed child in that object breaks the
 * lookups.
 */
using System;
using UnityEngine;
using Xunit;
using Slots = SaveSlot.SaveSlots;

public class HomeTests
{
    /// <summary>
    /// Leaves what a race leaves at its end, with the counts given, so that the player home's rules can be tried
    /// without racing for them: GoToPitStop counts the portals, GameOver banks the studs and sets IsReturnedFromRace,
    /// and EpicExplosion takes the photo.
    /// </summary>
    static void FinishRace(int portals, int studs)
    {
        // Counts one portal per call, so the home sees this run's portal total.
        for (int i = 0; i < portals; i++) Statistics.Increase(Statistics.StatisticsEntry.PortalsUsedRun, 1);
        Statistics.Increase(Statistics.StatisticsEntry.CoinCollectedAlltime, studs);
        Statistics.Set(Statistics.StatisticsEntry.CoinCollectedRun, studs);
        // Banks the studs straight into the selected slot; with a slot saved with 0 studs and
        // studs = 10, the slot then holds 10.
        SaverLoader.Instance.SelectedSlot.Studs += studs;
        GameOverState.IsReturnedFromRace = true;
        Statistics.Increase(Statistics.StatisticsEntry.RoundsPlayed);
        Statistics.Set(Statistics.StatisticsEntry.Dead, 1);
        GameCamera.Instance.MakeScreenshot();
    }

    static Transform Home(string path) { return GameObject.Find("GameOverObjects(Clone)").transform.Find(path); }

    static string Label(string path) { return Home(path).GetComponent<UILabel>().text; }

    /// <summary>A saved slot continued from the main menu, as a player with a save starts afresh.</summary>
    static GameRun ToMainMenuWithSlot(int studs, int portals)
    {
        // Static game fields carry over between tests, so the race state is reset before the new
        // run boots.
        RaceTests.FreshStart();
        var run = new GameRun().Do("wait 1");
        // Slot_2 is saved too, so that the survey test can show that one slot's visits do not
        // count toward another's.
        MenuTests.Save(Slots.Slot_2, 10, 1);
        MenuTests.Save(Slots.Slot_1, studs, portals);
        // Selecting Slot_1 here makes the main menu's Continue load it without going through the
        // slot picker.
        NewLoadSlot.selectedslot = Slots.Slot_1;
        return run.ToMainMenu();
    }

    [Fact]
    public void AfterARaceHomeCountsTheStudsInKeepsTheBestRunAndLeadsOn()
    {
        var run = ToMainMenuWithSlot(100, 0);
        var spawning = BalancingController.Instance.spawningValues;
        // Narrows the portal spacing to exactly 4, so the first portal, and the pit stop it leads
        // to, comes within the 40 s wait.
        spawning.mindistancePortal = spawning.maxdistancePortal = 4;
        // Holding LeftControl lets the mouse stand in for the tracked hand, and x = 1646 on the
        // 1920-wide screen holds it right of centre.
        run.Do("click Play", "wait 2", "click Slot_1", "click Continue", "wait 2", "click Race", "hold LeftControl", "mouse 1646 540");
        Assert.True(run.WaitFor(() => run.State == GameController.States.PITSTOP, 40));
        // A first pit stop of a player with no best run explains itself; OK starts its countdown.
        run.Do("wait 1", "click OK", "wait 2");
        // OK switched its collider off: a second click is not heard, and the countdown goes on.
        var countdown = GameObject.Find("CountdownTimer").GetComponent<CountdownTimer>().timerLabel;
        var left = countdown.text;
        run.Do("click OK");
        // The Player writes this line to its output when a click lands on an object whose collider
        // is off.
        Assert.Contains("error: the click on OK is blocked", run.Output.ToString());
        Assert.Equal(left, countdown.text);
        // After the pit stop's countdown the next race has no portal, and its obstacles come soon on the middle lane.
        spawning.mindistancePortal = spawning.maxdistancePortal = spawning.mindistanceLaneChange = spawning.maxdistanceLaneChange = 1000;
        spawning.mindistanceObs = spawning.maxdistanceObs = 2;
        Assert.True(run.WaitFor(() => run.State == GameController.States.RACE, 45));
        // Screen centre (960 of 1920) brings the hand back to the middle lane, into the obstacles.
        run.Do("mouse 960 540");
        int studs = 0;
        Assert.True(run.WaitFor(() =>
        {
            // While the next state is still RACE, the HUD's studs are read again each tenth of a
            // second; the last reading before the race ends is the run's count that the home must
            // show.
            if (run.Player.Controller.NextState != GameController.States.RACE) return true;
            studs = Hud.Instance.Studs;
            return false;
        }, 60));
        Assert.True(run.WaitFor(() => run.State == GameController.States.GAMEOVER, 20));
        Assert.Equal(studs.ToString(), Label("GameOverWindow/Stats/StudsRow/StudsCount"));
        Assert.Equal("100", Label("GameOverWindow/Stats/StudsRow/StudsAllCount"));
        // The one portal taken before the pit stop is the whole portal count of the run.
        Assert.Equal("1", Label("GameOverWindow/PortalsCount"));
        Assert.Equal("1", Label("GameOverWindow/ModalBestRun/highscoreCount"));

        // The countdown starts after the record's 6 s and takes longer the more studs there are.
        Assert.True(run.WaitFor(() => Label("GameOverWindow/Stats/StudsRow/StudsCount") == "0", 20));
        Assert.Equal((100 + studs).ToString(), Label("GameOverWindow/Stats/StudsRow/StudsAllCount"));
        Assert.Equal("1", Label("BestRun/highscoreCount"));
        Assert.Equal("NEW RECORD", Label("GameOverWindow/NewPortalsRecord"));
        var slot = SaverLoader.Instance.SelectedSlot;
        Assert.Equal(1, slot.HighScores.HighScore);
        Assert.Equal(100 + studs, slot.Studs);
        // The saved form lists the scores in ascending order, each followed by a slash, as the
        // HighScores test shows.
        Assert.Equal("0/1/", SaverLoader.Instance.GetString("Slot_0HighScores"));
        Assert.Equal(100 + studs, SaverLoader.Instance.GetInt("Slot_0Studs"));

        // The photo taken as the race ended is written, and the next start's player home loads it back.
        Assert.True(System.IO.File.Exists(Application.dataPath + "/SavedScreen.png"));
        run.Do("click OK", "click Home", "wait 2");
        Assert.Equal(GameController.States.MAINMENU, run.State);
        // A second GameRun on the same data folder is a fresh start that can only know the photo
        // from the saved file.
        run = new GameRun(dataDir: run.DataDir).ToMainMenu().Do("click Continue", "wait 2");
        var photo = (Texture2D)Home("ScreenshotPlane").renderer.material.mainTexture;
        Assert.Equal(Screen.width, photo.width);
        Assert.Same(Screenshot.Instance.ReturnScreenshot(), photo);
    }

    [Fact]
    public void HighScoresKeepTheBestFiveInOrderAndReadBackTheirSavedForm()
    {
        var scores = new HighScores();
        foreach (var score in new float[] { 5, 3, 9, 1, 7 }) scores.AddHighScore(score);
        // Adding returns the new score's rank from the top: 12 is above all of 9, 7, 5, 3, 1, so
        // it is 1.
        Assert.Equal(1, scores.AddHighScore(12));
        // 7 ties the 7 already held and ranks 3, behind 12 and 9; the lowest score, 1, then drops
        // out of the five.
        Assert.Equal(3, scores.AddHighScore(7));
        // 2 is below all five kept scores, so its rank is 6 and it is not kept.
        Assert.Equal(6, scores.AddHighScore(2));
        Assert.Equal(new float[] { 3, 5, 7, 9, 12 }, scores.Highscores);
        Assert.Equal(12, scores.HighScore);
        Assert.Equal("3/5/7/9/12/", scores.ToString());
        // An unordered saved string is sorted on reading, giving the same list.
        Assert.Equal(scores.Highscores, new HighScores("12/3/9/5/7/").Highscores);
        Assert.Equal(0, new HighScores("").HighScore);
    }

    [Fact]
    public void ATeamUnlocksWhenARunReachesItsThresholdOtherwiseRecordOrComplimentShows()
    {
        var run = ToMainMenuWithSlot(0, 3);
        // With the slot's best at 3 portals, a run of 4 sets a record but unlocks no team.
        FinishRace(4, 10);
        run.Do("click Continue", "wait 14");
        Assert.False(Home("GameOverWindow/RacerUnlock").gameObject.activeSelf);
        Assert.Equal("NEW RECORD", Label("GameOverWindow/NewPortalsRecord"));
        Assert.False(CharacterManager.Instance.GetCharacterStatus(GameController.Worlds.Pirate));

        run.Do("click OK");
        // A run of 5 portals unlocks the Pirate team, and the saved character table changes with
        // it.
        FinishRace(5, 10);
        run.Do("click Home", "wait 2", "click Continue", "wait 14");
        Assert.Equal("PIRATE UNLOCK", Label("GameOverWindow/RacerUnlock"));
        Assert.True(CharacterManager.Instance.GetCharacterStatus(GameController.Worlds.Pirate));
        Assert.Equal("True-True-False-False", SaverLoader.Instance.GetString("Slot_0CharacterTable"));

        run.Do("click OK");
        // A run of 2 portals beats no record, so one of the three compliments shows in the
        // record's place.
        FinishRace(2, 10);
        run.Do("click Home", "wait 2", "click Continue", "wait 14");
        Assert.False(Home("GameOverWindow/RacerUnlock").gameObject.activeSelf);
        Assert.Contains(Label("GameOverWindow/NewPortalsRecord"), new[] { "GOOD JOB", "AWESOME RUN", "GREAT RACE" });
        run.Do("click OK", "click Race", "wait 1");
        Assert.Equal(GameController.States.WORMHOLE, run.State);
        Assert.Equal(GameController.States.RACE, WormholeState.stateToGoTo);
    }

    [Fact]
    public void ARacerWithoutABoardComesHomeAndTheWarehouseGivesItABoardOfItsWorld()
    {
        var run = ToMainMenuWithSlot(0, 3);
        // Clearing the board of the first loaded slot, which is the selected Slot_1, makes
        // Continue go to the home rather than starting anything that needs a board.
        SaverLoader.Instance.AllSlots[0].Hovercraft = null;
        run.Do("click Continue", "wait 2");
        Assert.Equal(GameController.States.GAMEOVER, run.State);
        run.Do("click Warehouse", "wait 3");
        Assert.Equal(GameController.States.WAREHOUSE, run.State);
        // The warehouse gives the racer a board whose home world is Robot.
        Assert.Equal(GameController.Worlds.Robot, Hovercraft.Instance.Configuration.homeworld);
        Assert.DoesNotContain("Exception", run.Output.ToString());
    }

    /// <summary>
    /// Goes home and back, by Continue or, with a slot named, through Play and that slot, which
    /// counts as one more visit, and reports whether the survey is showing.
    /// </summary>
    static bool SurveyShown(GameRun run, string slot = null)
    {
        run.Do("click Home", "wait 2");
        run.Do(slot == null ? new[] { "click Continue", "wait 2" } : new[] { "click Play", "wait 2", "click " + slot, "click Continue", "wait 2" });
        return Home("Survey").gameObject.activeSelf;
    }

    [Fact]
    public void TheSurveyAsksFromTheThirdVisitLaterAgainAfterSevenDaysNoNeverAgain()
    {
        var run = ToMainMenuWithSlot(0, 3).Do("click Continue", "wait 2");
        Assert.False(Home("Survey").gameObject.activeSelf);
        // The first two visits show no survey; the third, on the next line, does.
        Assert.False(SurveyShown(run));
        Assert.True(SurveyShown(run));
        // Slot_2 has its own visit count, so its visit shows nothing, while Slot_1 goes on
        // showing.
        Assert.False(SurveyShown(run, "Slot_2"));
        Assert.True(SurveyShown(run, "Slot_1"));

        run.Do("click SurveyLater");
        Assert.False(SurveyShown(run));
        SurveyController.Instance.laterDate = DateTime.Now.AddDays(-7).ToString("MM/dd/yyyy hh:mm tt");  // as Later writes it
        SaverLoader.Instance.SelectedSlot.Save();
        // Seven days after Later is not yet enough; eight days on the next check brings the survey
        // back.
        Assert.False(SurveyShown(run));
        SurveyController.Instance.laterDate = DateTime.Now.AddDays(-8).ToString("MM/dd/yyyy hh:mm tt");
        SaverLoader.Instance.SelectedSlot.Save();
        Assert.True(SurveyShown(run));

        run.Do("click SurveyNo");
        Assert.False(SurveyShown(run));
        Assert.False(SurveyShown(run));
        Assert.StartsWith("7_3_", SaverLoader.Instance.GetString("Slot_0Survey"));
    }
}
