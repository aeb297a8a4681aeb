// PITSTOP, the refit between races, built in code as its prefab held it: the pit stop's ObjectManager with the
// craft's mover and the orientations it turns to, the four trays with their parts and grab handles, the hand
// cursor and its 3D UI camera, the selection arrow, the module indicator, the countdown, the first-visit
// tutorial, the pause menu with its settings and camera help, and the four pit-stop backdrop levels. Art is blank.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>The pit-stop state, whose development start takes ModuleManager's craft (set in Models).</summary>
    static PitstopState pitstopState;

    static void Pitstop(PitstopState s)
    {
        pitstopState = s;
        s.soundsPrefab = Sounds(null, "backgroundMusic");
        s.statePrefabs = new[] { Prefab<ObjectManager>("PitstopObjects", PitstopObjects).gameObject };
        // EnvironmentLoader loads the backdrop of the world just left by name; indexes 1-4 are the race worlds.
        foreach (var world in Enum.GetNames(typeof(GameController.Worlds)).Take(4).Select((name, index) => (name, index)))
            Engine.RegisterLevel(6 + world.index, "Pitstop_" + world.name + "_env",
                () => Make<EnvironmentRoot>("Pitstop_" + world.name + "_env", null, e => e.ambientLight = new Color(0.3f, 0.3f, 0.35f)));
        // A start in this development state finds the objects already in the scene (src/PitstopState.cs:35-36).
        if (GameController.Instance.developmentState != GameController.States.PITSTOP) return;
        Engine.BuildingAsset = false;
        Make<ObjectManager>("PitstopObjects", null, PitstopObjects);
        Engine.BuildingAsset = true;
    }

    static void PitstopObjects(ObjectManager o)
    {
        var ui2D = UICameraOn(o.transform, "UI2DCamera", 9);
        // The hand cursor casts from the 3D UI camera, and a grabbed part follows it 10 units in front
        // (src/PitstopPartButton.cs:60-64): 1 unit is 100 pixels, the screen's centre is the craft's.
        var ui3D = UICameraOn(o.transform, "UI3DCamera", 10);
        var camera = ui3D.GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5.4f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        var block = ui3D.gameObject.AddComponent<InteractionBlock>();
        Make<EnvironmentLoader>("Environment", o.transform);
        Make<UILabel_localization>("Title", o.transform, l => l.stringKey = LocalizationController.StringKeys.PITSTOP);
        Make<CursorControl>("Cursor", o.transform, c => c.uiCamera = camera);
        // The part is mounted when it is let go over this collider (src/PitstopPartButton.cs:83); the craft turns
        // to the orientation of the slot to fill, one per ModulePositions value.
        var target = Make<BoxCollider>("HovercraftOrientations", o.transform, b => b.size = new Vector3(8f, 6f, 8f));
        target.gameObject.tag = "UIScreen";
        target.gameObject.layer = 10;
        var orientations = Enum.GetNames(typeof(Hovercraft.ModulePositions)).Select((name, index) =>
        {
            var orientation = Child(target.transform, name);
            orientation.transform.eulerAngles = new Vector3(0f, 60f * index, 0f);
            return orientation;
        }).ToArray();
        var craft = Make<WarehouseHovercraft>("WarehouseHovercraft", o.transform, w =>
        {
            w.uiCameras = new[] { ui2D, ui3D };
            w.hovercraftExit = Child(w.transform, "Exit");
            w.hovercraftExit.transform.position = new Vector3(0f, 2f, 60f);
            w.hovercraftOrientations = orientations;
        });
        craft.portal.SetActive(false);
        var indicator = Make<ModuleIndicator>("ModuleIndicator", o.transform, m => m.moduleIndicators = Enum.GetNames(typeof(Hovercraft.ModulePositions))
            .Select(name => Make<UISprite>("Indicator_" + name, m.transform).gameObject).ToArray());
        var parts = Make<PitstopParts>("PitstopParts", o.transform, p =>
        {
            p.hovercraftOrientations = orientations;
            p.interactionBlock = block;
            p.moduleHighlightPrefab = Engine.Prefab(() => Painted(null, "ModuleHighlight"));
            p.selectionArrow = Make<SelectionArrow>("SelectionArrow", o.transform, a => a.uicamera = camera);
            p.pitstopTrays = Enumerable.Range(0, 4).Select(i => Make<PitstopTray>("Tray" + i, o.transform, t => t.retractAmount = new Vector3(0f, -3f, 0f))).ToArray();
        });
        // Trays 0 and 1 on the left, 2 and 3 on the right (off the pilot's home world only the left two stay,
        // lowered); one grab handle per tray, under it so that a hidden tray's handle hears no cursor, and on the 2D
        // UI layer, out of the hand cursor's raycast.
        for (int i = 0; i < 4; i++)
        {
            parts.pitstopTrays[i].transform.position = new Vector3(i < 2 ? -7f : 7f, i % 2 == 0 ? 2f : -2f, 0f);
            Make<PitstopPartButton>("PartButton" + i, parts.pitstopTrays[i].transform, b =>
            {
                b.pitstopParts = parts;
                b.pitstopPartSlot = i;
                b.uiCamera = ui3D;
                b.moduleIndicator = indicator;
                b.gameObject.AddComponent<BoxCollider>();
                b.gameObject.layer = 9;
            }).transform.localPosition = Vector3.zero;
        }
        var timer = Make<CountdownTimer>("CountdownTimer", o.transform, t => t.soundsPrefab = Sounds(null, "tick", "blinkTick", "end"));
        Make<WarehouseTutorial>("PitstopTutorial", o.transform, t =>
        {
            t.tutorialType = GameController.States.PITSTOP;
            t.countDownTimer = timer;
            t.tutorialInformation = Make<TutorialInformation>("TutorialInformation", t.transform, i =>
                i.raceButton = Button(i.transform, "OK", t, "EnablePitstopUI").gameObject.AddComponent<UISprite>());
            t.tutorialInformation.successText.gameObject.SetActive(false);
            t.tutorialInformation.gameObject.SetActive(false);
        }).backgroundOverlay.SetActive(false);
        Make<PitstopPause>("PitstopPause", o.transform, p =>
        {
            p.countDownTimer = timer;
            p.warehouseHovercraft = craft;
            Button(o.transform, "Pause", p, "Pause");
            p.pauseMenu = Child(p.transform, "PauseMenu");
            p.fontChanges = new[] { "Resume", "Settings", "Help", "QuitRace", "ExitGame" }.Select(name =>
                Make<UILabel>("Label", Button(p.pauseMenu.transform, name, p, name == "Resume" || name == "Settings" ? name : name + "Button").transform)).ToArray();
            p.settings = Child(p.pauseMenu.transform, "SettingsMenu");
            Button(p.settings.transform, "SettingsClose", p, "SettingsButtonOnClose");
            Button(p.settings.transform, "SoundCheckbox", p, "SwitchSound");
            p.soundCheck = Child(p.settings.transform, "SoundCheck");
            p.settings.SetActive(false);
            p.help = Child(p.pauseMenu.transform, "HelpMenu");
            Button(p.help.transform, "HelpClose", p, "HelpButtonOnClose");
            p.help.SetActive(false);
            p.cameraHelpOperator = CameraHelp(p.help.transform, false);
            p.pauseMenu.SetActive(false);
        });
    }
}
