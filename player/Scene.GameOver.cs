// GAMEOVER, the player home, built in code as its prefab held it: the race-end photo on a plane, the stud
// counter, the best run, the results window, the survey, the buttons onward, the Home button and the cursor.
using UnityEngine;

public static partial class Scene
{
    static void GameOver(GameOverState s)
    {
        s.stateObjectPrefab = Prefab<GameOverMenuObjects>("GameOverObjects", GameOverObjects);
        s.renderSettingPrefab = Prefab<RenderSettingsController>("RenderSettings");
    }

    static void GameOverObjects(GameOverMenuObjects o)
    {
        o.cursor = Make<CursorControl>("Cursor", o.transform);
        o.screenshotPlane = Painted(o.transform, "ScreenshotPlane").AddComponent<ShowScreenshot>();
        o.studs = Make<Studs>("StudCounter", o.transform);
        o.highscore = Make<ShowHighScore>("BestRun", o.transform);
        o.title = Make<ShowSelectedWorld>("Title", o.transform);
        o.moduleLevel = Make<GameOverModuleLevel>("ModuleLevel", o.transform);
        o.GameOverWindow = Make<GameOverStats>("GameOverWindow", o.transform, w =>
        {
            // The run's studs sit in a row of the stats panel, which fades out as a whole when the count ends.
            var row = Make<UISprite>("StudsRow", Make<UISprite>("Stats", w.transform).transform);
            w.studsCount = Make<UILabel>("StudsCount", row.transform);
            w.studsAllCount = Make<UILabel>("StudsAllCount", row.transform);
            w.portalsCount = Make<UILabel>("PortalsCount", w.transform);
            w.racerUnlock = Make<UILabel>("RacerUnlock", w.transform);
            w.newPortalsRecord = Make<UILabel>("NewPortalsRecord", w.transform, l => l.text = "NEW RECORD");
            w.modalHighScore = Make<ShowHighScore>("ModalBestRun", w.transform);
            w.highScore = o.highscore;
            w.okButton = Button(w.transform, "OK", w, "CloseWindow").gameObject;
            w.okButton.AddComponent<TweenObjectScale>();
        });
        o.GameOverWindow.gameObject.SetActive(false);
        o.survey = Make<Survey>("Survey", o.transform, s =>
        {
            foreach (var answer in new[] { "Yes", "No", "Later" }) Button(s.transform, "Survey" + answer, s, "OnClick" + answer);
        });
        o.survey.gameObject.SetActive(false);
        o.slots = new[]
        {
            Onward(o.transform, "Race", GameController.States.RACE, true),
            Onward(o.transform, "Warehouse", GameController.States.WAREHOUSE, false),
        };
        Home(o.transform);
    }

    /// <summary>A home button that leads on to a state, through the wormhole if asked.</summary>
    static NewBackToState Onward(Transform parent, string name, GameController.States nextState, bool useWormhole)
    {
        return Make<NewBackToState>(name, parent, b =>
        {
            b.nextState = nextState;
            b.useWormhole = useWormhole;
            b.gameObject.AddComponent<BoxCollider>();
        });
    }
}
