// WAREHOUSE and WORMHOLE, built in code as their prefabs held them: the warehouse's ObjectManager with the
// craft's mover and its orientations, the parts list and its dialogs, the world tabs, the stat display, the
// Start, Back and Home buttons, the tutorial, the camera help, and the warehouse backdrop level; the
// wormhole the craft flies through between states.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The warehouse state holds one prefab GameObject. Build index 5 comes right after the four
    /// world levels, which take indices 1 to 4.
    /// </summary>
    static void Warehouse(WarehouseState s)
    {
        s.statePrefabs = new[] { Prefab<ObjectManager>("WarehouseObjects", WarehouseObjects).gameObject };
        Engine.RegisterLevel(5, "Warehouse_env", () => Make<EnvironmentRoot>("Warehouse_env", null, e => e.ambientLight = new Color(0.4f, 0.4f, 0.45f)));
    }

    static void WarehouseObjects(ObjectManager o)
    {
        // Each UI camera culls only its own layer: 1 << 9 is 512 for the 2D camera, and 1 << 10 is
        // 1024 for the 3D camera.
        var ui2D = UICameraOn(o.transform, "UI2DCamera", 9);
        var ui3D = UICameraOn(o.transform, "UI3DCamera", 10);
        var craft = Make<WarehouseHovercraft>("WarehouseHovercraft", o.transform, w =>
        {
            // The craft's camera array is in the order 2D, then 3D.
            w.uiCameras = new[] { ui2D, ui3D };
            w.hovercraftExit = Child(w.transform, "Exit");
            // The exit point is set in world space, 60 units along z.
            w.hovercraftExit.transform.position = new Vector3(0f, 2f, 60f);
            // Four orientation children are made, with yaw angles of 0, 90, 180 and 270 degrees.
            w.hovercraftOrientations = Enumerable.Range(0, 4).Select(i =>
            {
                var orientation = Child(w.transform, "Orientation" + i);
                orientation.transform.eulerAngles = new Vector3(0f, 90f * i, 0f);
                return orientation;
            }).ToArray();
            w.outlineColor = Color.green;
        });
        // The craft's portal starts inactive.
        craft.portal.SetActive(false);
        Make<StageBackground>("Background", o.transform).gameObject.AddComponent<BoxCollider>();
        // One rotate arrow is made for each ArrowType value.
        foreach (RotateArrow.ArrowType type in Enum.GetValues(typeof(RotateArrow.ArrowType)))
            Make<RotateArrow>("Rotate" + type, o.transform, r =>
            {
                r.arrowType = type;
                r.gameObject.AddComponent<UISprite>();
                r.gameObject.AddComponent<BoxCollider>();
            });
        Make<UILabel_localization>("Title", o.transform, l => l.stringKey = LocalizationController.StringKeys.MODSHOP);
        // This Studs counter is kept so ModuleInformation can share it.
        var studs = Make<Studs>("Studs", o.transform, s => s.studCount = Make<UILabel>("StudCount", s.transform));
        // The Start button's sprite is also used later as the tutorial's race button.
        var start = Make<StartButton>("Start", o.transform, b =>
        {
            b.warehouseHovercraft = craft;
            b.buttonLabel = Make<UILabel>("Label", b.transform);
            b.gameObject.AddComponent<UISprite>();
            b.gameObject.AddComponent<BoxCollider>();
            b.gameObject.AddComponent<TweenObjectScale>();
        });
        // Home and its Yes/No popup call methods on the menu, while Back calls CancelAndExit on
        // the craft.
        Make<WarehouseCommonMenu>("CommonMenu", o.transform, m =>
        {
            m.warehouseHovercraft = craft;
            Button(m.transform, "Home", m, "OnMainMenuClick");
            m.backButton = Button(m.transform, "Back", craft, "CancelAndExit").gameObject;
            m.mainMenuPopUp = Child(m.transform, "HomePopup");
            Button(m.mainMenuPopUp.transform, "Yes", m, "OnMainMenuClickYes");
            Button(m.mainMenuPopUp.transform, "No", m, "OnMainMenuClickNo");
            m.mainMenuPopUp.SetActive(false);
        });
        var parts = Make<ScrollSpriteManager>("Parts", o.transform, p =>
        {
            p.currentState = GameController.States.WAREHOUSE;
            // The scroll view is added but starts disabled.
            p.gameObject.AddComponent<UIScrollView>().enabled = false;
            p.gameObject.AddComponent<SpringPanel>();
            p.grid = Make<UIGrid>("Grid", p.transform).gameObject;
            // Each cell of the parts list is a prefab built by PartCell.
            p.scrollSpritePrefab = Prefab<ScrollSprite>("ScrollSprite", PartCell).gameObject;
        });
        Make<ModuleInformation>("ModuleInformation", o.transform, m =>
        {
            m.moduleInformation = Make<UIWidget>("Dialog", m.transform);
            m.textContent = Make<UILabel>("Text", m.moduleInformation.transform);
            m.price = Make<UISprite>("Price", m.moduleInformation.transform);
            Make<UILabel>("Label", m.price.transform);
            m.studs = studs;
            // Unlike Button, Clickable binds no method, so the dialog's owner has to hook up these
            // clicks itself.
            m.leftButton = Clickable<UISprite>(m.moduleInformation.transform, "No");
            m.rightButton = Clickable<UISprite>(m.moduleInformation.transform, "Yes");
            foreach (var button in new[] { m.leftButton, m.rightButton }) Make<UILabel>("Label", button.transform);
            m.moduleLevels = Levels(m.moduleInformation.transform);
            m.moduleLevels.gameObject.SetActive(false);
            m.moduleInformation.gameObject.SetActive(false);
        }).backgroundOverlay.gameObject.SetActive(false);
        foreach (var world in Enum.GetNames(typeof(GameController.Worlds)).Take(4))
            Make<WorldSwitchListener>("World_" + world, o.transform, w =>
            {
                // Here the world value is parsed back from its name, so it does not depend on the
                // index as the showroom and stage buttons do.
                w.world = (GameController.Worlds)Enum.Parse(typeof(GameController.Worlds), world);
                w.gameObject.AddComponent<UISprite>().spriteName = world;
                w.gameObject.AddComponent<BoxCollider>();
                w.tintColor = Color.gray;
            });
        Make<WorldInformation>("WorldInformation", o.transform, w =>
        {
            w.worldInformation = Make<UIWidget>("Dialog", w.transform);
            w.textContent = Make<UILabel>("Text", w.worldInformation.transform);
            w.leftButton = Clickable<UISprite>(w.worldInformation.transform, "WorldNo");
            w.rightButton = Clickable<UISprite>(w.worldInformation.transform, "OK");
            foreach (var button in new[] { w.leftButton, w.rightButton }) Make<UILabel>("Label", button.transform);
            w.worldInformation.gameObject.SetActive(false);
        }).backgroundOverlay.gameObject.SetActive(false);
        Make<HoverCraftStatDisplay>("StatDisplay", o.transform, d =>
        {
            // The three stat bars are made in the order Shield, Booster, Wing, each with its own
            // foreground sprite.
            d.shieldProgressBar = Bar(d.transform, "Shield");
            d.boosterProgressBar = Bar(d.transform, "Booster");
            d.wingProgressBar = Bar(d.transform, "Wing");
        });
        // One stat module is made for each ModulePositions value.
        foreach (Hovercraft.ModulePositions position in Enum.GetValues(typeof(Hovercraft.ModulePositions)))
            Make<HovercraftStatModule>("Stat_" + position, o.transform, m =>
            {
                m.modulePosition = position;
                m.gameObject.AddComponent<UISprite>();
                m.gameObject.AddComponent<BoxCollider>();
            });
        // The timer's sounds prefab is made with a null parent, so it does not sit under the
        // warehouse objects.
        var timer = Make<CountdownTimer>("CountdownTimer", o.transform, t => t.soundsPrefab = Sounds(null, "tick", "blinkTick", "end"));
        Make<WarehouseTutorial>("WarehouseTutorial", o.transform, t =>
        {
            t.tutorialType = GameController.States.WAREHOUSE;
            t.countDownTimer = timer;
            // The tutorial's race button is the Start button's UISprite, added to it earlier.
            t.tutorialInformation = Make<TutorialInformation>("TutorialInformation", t.transform, i => i.raceButton = start.GetComponent<UISprite>());
            t.tutorialInformation.successText.gameObject.SetActive(false);
            t.tutorialInformation.gameObject.SetActive(false);
            t.tutorialSprite = Make<TutorialSprite>("TutorialSprite", t.transform, s =>
            {
                s.tutorialScrollSprite = Make<UISprite>("ModuleSprite", s.transform).gameObject;
                // The tutorial sprite's missing connector position is FRONT_LEFT.
                s.missingConnectorPosition = Hovercraft.ModulePositions.FRONT_LEFT;
                // UICameraOn puts the UICamera on the same object as the Camera it made, so
                // GetComponent finds the 3D camera from above.
                s.UI3DCamera = ui3D.GetComponent<Camera>();
                s.scrollSpriteManager = parts;
            });
        }).backgroundOverlay.SetActive(false);
        Make<WarehouseDepthCamera>("DepthCamera", o.transform, d =>
        {
            d.cameraHelpMenu = Child(d.transform, "CameraHelpMenu");
            // Go calls CameraAlignmentDone on the craft, not on the depth camera.
            d.GoButton = Button(d.cameraHelpMenu.transform, "Go", craft, "CameraAlignmentDone").gameObject;
            d.GoButton.AddComponent<TweenObjectScale>();
            // The countdown is enabled here; the race track also enables it but passes the name
            // CameraHelp.
            d.cameraHelpOperator = CameraHelp(d.transform, true);
            d.cameraHelpMenu.SetActive(false);
        });
        Make<EnvironmentLoader>("Environment", o.transform);
    }

    /// <summary>A cell of the parts list: the part's picture, type, stars, lock and frame.</summary>
    static void PartCell(ScrollSprite s)
    {
        s.gameObject.AddComponent<UIDragDropItem>();
        s.gameObject.AddComponent<UIDragScrollView>();
        s.gameObject.AddComponent<BoxCollider>();
        s.colorTint = Color.gray;
        // The star group is renamed from ModuleLevels to Levels inside each cell.
        Levels(s.transform).name = "Levels";
        foreach (var name in new[] { "Lock", "Type", "Module", "FrameTop", "FrameBottom" }) Make<UISprite>(name, s.transform);
    }

    /// <summary>Three stars that show a module's level.</summary>
    static SetModuleLevels Levels(Transform parent)
    {
        // Three stars are made, indexed 0 to 2.
        return Make<SetModuleLevels>("ModuleLevels", parent, l =>
            l.levels = Enumerable.Range(0, 3).Select(i => Make<UISprite>("Star" + i, l.transform)).ToArray());
    }

    /// <summary>The camera help: the operator camera and the prompts that guide the player's head into place.</summary>
    static CameraHelpOperator CameraHelp(Transform parent, bool countDown, string name = "CameraHelpOperator")
    {
        var help = Make<CameraHelpOperator>(name, parent, c =>
        {
            c.countDownEnabled = countDown;
            c.drawImages = c.gameObject.AddComponent<DrawImages>();
            Make<UISprite>("Outline", c.transform);
        });
        // The RS image and the whole help object are hidden only after setup has run.
        help.RSImage.SetActive(false);
        help.gameObject.SetActive(false);
        return help;
    }

    /// <summary>A UI camera on its own layer, which NGUI's events go through.</summary>
    static UICamera UICameraOn(Transform parent, string name, int layer)
    {
        // The culling mask has a single bit set for the given layer, and the camera's object is
        // put on that same layer.
        var camera = Make<Camera>(name, parent, c => c.cullingMask = 1 << layer);
        camera.gameObject.layer = layer;
        // The UICamera is added to the camera's own object, and that component is what gets
        // returned.
        return camera.gameObject.AddComponent<UICamera>();
    }

    /// <summary>An object with a T and a collider, whose clicks its owner hears through UIEventListener.</summary>
    static T Clickable<T>(Transform parent, string name) where T : Component
    {
        var component = Make<T>(name, parent);
        component.gameObject.AddComponent<BoxCollider>();
        return component;
    }

    /// <summary>A progress bar with the foreground widget that shows its value.</summary>
    static UIProgressBar Bar(Transform parent, string name)
    {
        // The foreground sprite is made as a child of the bar.
        return Make<UIProgressBar>(name, parent, b => b.foregroundWidget = Make<UISprite>("Foreground", b.transform));
    }

    static void Wormhole(WormholeState s)
    {
        s.wormholePrefab = Prefab<WormholeObject>("Wormhole", w => w.cameraColor = Color.black);
        // These positions are set on the prefab after it is built: loading at z 30, end at z 60,
        // and the camera at (0, 3, -10).
        s.wormholePrefab.loadingPosition.transform.position = new Vector3(0f, 0f, 30f);
        s.wormholePrefab.endPosition.transform.position = new Vector3(0f, 0f, 60f);
        s.wormholePrefab.cameraPosition.transform.position = new Vector3(0f, 3f, -10f);
    }
}
