// The scene and its prefabs, as the Unity scene held them, built in code: the GameController with every
// prefab it instantiates, and each state's objects with the widgets, cameras and children that the code
// reaches. Art is blank; settings get plain working values.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>Builds the scene; the GameController starts on the first frame.</summary>
    public static GameController Build(GameController.ReleaseMode mode, GameController.States developmentState)
    {
        // Layers 8 to 12 are named before Engine.Build runs, so any lookup by layer name made
        // while the scene is built already finds them.
        LayerMask.LayerNames[8] = "3D UI";
        LayerMask.LayerNames[9] = "UI2D";
        LayerMask.LayerNames[10] = "UI3D";
        LayerMask.LayerNames[11] = "Face";
        LayerMask.LayerNames[12] = "Wormhole";
        // The callback handed to Engine.Build sets this, and it is returned once Build returns. It
        // stays null if that callback has not run by then.
        GameController controller = null;
        Engine.Build(() => controller = Make<GameController>("GameController", null, c =>
        {
            c.Mode = mode;
            c.developmentState = developmentState;
            c.statePrefabs = States();
            c.localizationControllerPrefab = Prefab<LocalizationController>("LocalizationController", Localization);
            // The developer hotkeys are in the scene only when it is built in Test mode.
            if (mode == GameController.ReleaseMode.Test) Make<LanguageSwitcher>("LanguageSwitcher", c.transform);
            // Like the hotkeys, the frame-rate display is made directly under the controller
            // rather than as a prefab, so it is present in every mode.
            Make<HUDFps>("HUDFps", c.transform, f => f.style = new GUIStyle { fontSize = 24 });
            c.balancingControllerPrefab = Prefab<BalancingController>("BalancingController", Balancing);
            // Analytics.StartMe passes gua, showDebugLogs (left false here) and sendMessages to
            // its message holder.
            c.analyticsPrefab = Prefab<Analytics>("Analytics", a =>
            {
                a.gua = new GoogleUniversalAnalytics { trackingID = "UA-00000000-1", appName = "HovercraftRacing" };
                a.sendMessages = true;
            });
            // Given a parent, Sounds builds the holder as a child of the SoundManager prefab
            // rather than as its own prefab. It has one source per StandardSounds name, in the
            // order Enum.GetNames returns them, which is sorted by value.
            c.soundManagerprefab = Prefab<SoundManager>("SoundManager", s => s.standardSoundsHolder = Sounds(s.transform,
                Enum.GetNames(typeof(SoundManager.StandardSounds))));
            c.surveyControllerPrefab = Prefab<SurveyController>("SurveyController");
            c.inputControllerPrefab = Prefab<InputController>("InputController", i =>
            {
                // HeadInput gets four children, Head0 to Head3, as its head positions.
                i.headInputPrefab = Prefab<HeadInput>("HeadInput", h => h.headPositions = Children(h.transform, "Head", 4));
                i.mimicInputPrefab = Prefab<MimicInput>("MimicInput", m =>
                    m.trackedMimic = Make<Mimic>("TrackedMimic", m.transform, t => t.points = Children(t.transform, "Point", 29)));
                i.blopInputPrefab = Prefab<DepthInput>("BlopInput");
            });
            c.gameCameraPrefab = Prefab<GameCamera>("GameCamera", g =>
            {
                g.cameraPrefab = Prefab<Camera>("Main Camera", cam =>
                {
                    // The MainCamera tag lets Camera.main return this camera once it is
                    // instantiated.
                    cam.gameObject.tag = "MainCamera";
                    // Collected studs fly to the camera's first child.
                    Child(cam.transform, "StudTarget").transform.localPosition = new Vector3(0, -2, 5);
                });
                // These components go onto the prefab object itself, so every instantiated camera
                // carries them.
                g.cameraPrefab.gameObject.AddComponent<MainCameraScreenshot>();
                g.cameraPrefab.gameObject.AddComponent<AspectRatioCamController>().AdjustAspectRatio = true;
                // CameraDummy is a child of the GameCamera prefab, not a separate prefab.
                g.cameraDummy = Make<SmoothedGameObject>("CameraDummy", g.transform);
                // A culling mask of -1 has every bit set, so the game camera renders all 32
                // layers, including the UI layers named above.
                g.standardCullingMask = -1;
            });
            c.moduleManagerPrefab = Prefab<ModuleManager>("ModuleManager", m =>
            {
                // There is one entry per world, as many as the array ModuleManager already
                // allocates. Each entry gets a table with three module-type tables.
                for (int world = 0; world < m.allModuleStatus.Length; world++)
                    m.allModuleStatus[world] = new ModuleUnlockTable { types = new[] { new ModuleTypeUnlockTable(), new ModuleTypeUnlockTable(), new ModuleTypeUnlockTable() } };
                // Only world 0's hovercraft entry is set here; the other worlds keep whatever
                // ModuleManager gives them.
                m.allHovercraftStatus.worlds[0] = true;
                Models(m);
            });
            c.characterManagerPrefab = Prefab<CharacterManager>("CharacterManager", m =>
            {
                m.characterPrefabs = Characters();
                m.stageCharacterPrefabs = StageCharacters();
                // This is a fresh character unlock table with world 0 unlocked, set up the same
                // way as the WorldController's below.
                m.unlockTable = new CharacterUnlockTable();
                m.unlockTable.worlds[0] = true;
            });
            // Team and world 0 and the Earth board are a new player's from the start.
            c.worldControllerPrefab = Prefab<WorldController>("WorldController", w =>
            {
                w.unlockTable = new WorldUnlockTable();
                w.unlockTable.worlds[0] = true;
            });
            // The SaveSlot prefab is built inside the SaverLoader prefab's setup, so SaverLoader
            // holds the slot template.
            c.saverLoaderPrefab = Prefab<SaverLoader>("SaverLoader", s => s.saveSlotPrefab = Prefab<SaveSlot>("SaveSlot"));
            c.screenShotPrefab = Prefab<Screenshot>("Screenshot");
            c.networkControllerPrefab = Prefab<NetworkController>("NetworkController");
            c.aspectRatioManagerPrefab = Prefab<AspectRatioManager>("AspectRatioManager");
            c.operatorControlPrefab = Prefab<OperatorAdjustContol>("OperatorAdjustContol", o =>
            {
                // The operator camera is built disabled, so it renders nothing until something
                // enables it.
                o.OperatorCamera = Make<Camera>("OperatorCamera", o.transform, cam => cam.enabled = false);
                o.RSImage = Child(o.transform, "RSImage");
                // RSImage is a blank child that starts hidden.
                o.RSImage.SetActive(false);
            });
            // Style gives a plain GUIStyle whose normal background is a blank 4x4 texture.
            c.fadingBlack = Style();
        }));
        return controller;
    }

    /// <summary>One GameState prefab per States value, in enum order.</summary>
    static GameState[] States()
    {
        // Entries must stay in the States enum's order. An entry added or moved out of place puts
        // every later prefab under the wrong state.
        return new GameState[]
        {
            State<StartupState, StartupState_LocalizedAssets>("State_Startup", s =>
            {
                s.startupStateObjectsPrefab = Prefab<StartupStateObjects>("StartupObjects", o =>
                {
                    // The three splash and fade screens are plain styles with blank backgrounds.
                    o.LegoSplashScreen = Style();
                    o.IntelSplashScreen = Style();
                    o.FadeScreen = Style();
                });
                // If drawn through GUIUtilities.Text, LowerRight puts the text's bottom-right
                // corner on the anchor. Its index 8 gives fractions 8 % 3 * 0.5 = 1 and 8 / 3 *
                // 0.5 = 1.
                s.FontStyle = new GUIStyle { alignment = TextAnchor.LowerRight, fontSize = 24 };
                s.TermsOfUseUrl = "http://service.example/terms-of-use";
            }),
            State<MainMenuState, MainmenuState_LocalizedAssets>("State_MainMenu", s =>
            {
                s.stateObjectPrefab = Prefab<MainMenuObjects>("MainMenuObjects", MainMenu);
                s.renderSettingPrefab = Prefab<RenderSettingsController>("RenderSettings");
                // A null parent makes this holder its own prefab. Its one source loops because its
                // clip name is backgroundMusic.
                s.soundsPrefab = Sounds(null, "backgroundMusic");
            }),
            State<StageState, StageState_LocalizedAssets>("State_Stage", Stage),
            State<ShowroomState, ShowroomState_LocalizedAssets>("State_Showroom", Showroom),
            State<WarehouseState, WarehouseState_LocalizedAssets>("State_Warehouse", Warehouse),
            State<RaceState, RaceState_LocalizedAssets>("State_Race", Race),
            State<PitstopState, PitstopState_LocalizedAssets>("State_Pitstop", Pitstop),
            State<WormholeState, WormholeState_LocalizedAssets>("State_Wormhole", Wormhole),
            State<FirstInstructionsState, FirstInstruction_LocalizedAssets>("State_FirstInstructions", FirstInstructions),
            State<LoadingState, LoadingState_LocalizedAssets>("State_Loading", Loading),
            State<GameOverState, GameOverState_LocalizedAssets>("State_GameOver", GameOver),
            State<DemoVideoState, StartupState_LocalizedAssets>("State_DemoVideo", DemoVideo),
            State<StageInStoreState, StageState_LocalizedAssets>("State_StageInStore", StageInStore),
            State<KillSwitchState, KillSwitchState_LocalizedAssets>("State_KillSwitch", s =>
                s.killSwitchStateObjectsPrefab = Prefab<KillSwitchStateObjects>("KillSwitchObjects", KillSwitch)),
            State<IntroVideoState, MainmenuState_LocalizedAssets>("State_IntroVideo", s =>
            {
                // The intro video reuses the main menu's localized assets type. Its clip is the
                // slideshow IntroClip builds, kept as a prefab.
                s.VideoControllerPrefab = Prefab<ControlledMovieTexture>("IntroVideo", v => v.ClipPrefab = Engine.Prefab(IntroClip));
                s.soundsPrefab = Sounds(null, "backgroundMusic");
            }),
        };
    }

    /// <summary>BalancingController's settings: module and board values, prices, the teams' unlock thresholds, and the race's play and spawning values.</summary>
    static void Balancing(BalancingController b)
    {
        // Module levels 1 to 3 give the values 1, 2 and 3 for each of booster, shield and wing.
        b.moduleValues = new ModuleValues
        {
            level1BoosterValue = 1, level2BoosterValue = 2, level3BoosterValue = 3,
            level1ShieldValue = 1, level2ShieldValue = 2, level3ShieldValue = 3,
            level1WingValue = 1, level2WingValue = 2, level3WingValue = 3,
        };
        // Each board's three values sum to 6: earth 2+2+2, pirate 3+1+2, robot 1+3+2, alien 2+1+3.
        b.hovercraftValues = new HovercraftValues
        {
            earthHovercraftBoosterValue = 2, earthHovercraftShieldValue = 2, earthHovercraftWingValue = 2,
            pirateHovercraftBoosterValue = 3, pirateHovercraftShieldValue = 1, pirateHovercraftWingValue = 2,
            robotHovercraftBoosterValue = 1, robotHovercraftShieldValue = 3, robotHovercraftWingValue = 2,
            alienHovercraftBoosterValue = 2, alienHovercraftShieldValue = 1, alienHovercraftWingValue = 3,
        };
        b.prices = new Prices { moduleLevel2 = 500, moduleLevel3 = 1500, hovercraft = 2000 };
        // There are four thresholds in ascending order. The first is 0, so the first team needs
        // none.
        b.UnlockTeam = new UnlockTeamPortals { UnlockTeamPortalsCount = new[] { 0, 5, 10, 15 } };
        b.gamePlayValues = new GamePlayValues
        {
            speedFactor = 1, powerUpEffectTime = 10,
            minShieldTime = 4, maxShieldTime = 10, minWingTime = 3, maxWingTime = 30, minBoosterTime = 3, maxBoosterTime = 30,
            obstacleMoveSpeedIncreasePerDifficulty = 0.05f, nodesForDifficultyIncrease = 100, headMovementSensitivity = 60,
        };
        // Every min/max pair here has min below max. mindistanceObsEndGame has no max of its own.
        b.spawningValues = new SpawningValues
        {
            mindistanceObsStartGame = 4, maxdistanceObsStartGame = 8, mindistanceObs = 4, maxdistanceObs = 8, mindistanceObsEndGame = 2,
            mindistanceLaneChange = 4, maxdistanceLaneChange = 10, mindistancePortal = 40, maxdistancePortal = 80,
            mindistanceRamp = 30, maxdistanceRamp = 60, mindistancePowerUp = 40, maxdistancePowerUp = 80,
            mindistanceDebuff = 40, maxdistanceDebuff = 80, mindistanceEnergyPack = 40, maxdistanceEnergyPack = 80,
        };
    }

    static void KillSwitch(KillSwitchStateObjects o)
    {
        // The controller is made first so the buttons below can target it.
        o.killSwitchController = Make<KillSwitchController>("KillSwitchController", o.transform);
        var k = o.killSwitchController;
        // UIRoot is a plain GameObject made without Make, so it gets no component and no filled
        // fields.
        var root = o.UIRoot = new GameObject("UIRoot");
        root.transform.parent = o.transform;
        // [0] optional update, [1] forced update, [2] killed, [3] no camera; only the one picked is shown.
        k.killSwitchText = new[] { "CanUpdate", "HaveToUpdate", "Killed", "NoCamera" }.Select(n => Child(root.transform, n)).ToArray();
        // Each screen's buttons are its children, so deactivating a screen hides its buttons too.
        // The Killed screen gets only OK.
        Button(k.killSwitchText[0].transform, "OK", k, "OKButtonOnClick");
        Button(k.killSwitchText[0].transform, "Update", k, "updateLink");
        Button(k.killSwitchText[1].transform, "OK", k, "OKButtonOnClick");
        Button(k.killSwitchText[1].transform, "Update", k, "updateLink");
        Button(k.killSwitchText[2].transform, "OK", k, "OKButtonOnClick");
        Button(k.killSwitchText[3].transform, "OK", k, "OKButtonOnClick");
        Button(k.killSwitchText[3].transform, "GetCamera", k, "getCamera");
        foreach (var text in k.killSwitchText) text.SetActive(false);
    }

    /// <summary>The intro clip: an NGUI slideshow of three slides paged with Next and Back.</summary>
    static GameObject IntroClip()
    {
        // Make runs this setup before filling empty fields, so every field set here keeps its
        // value and only the rest get blank children.
        var show = Make<NGUISlideshow>("IntroClip", null, s =>
        {
            s.transitionDuration = 0.5f;
            // Next moves the current slide out to the left (offset) while the next comes in from the right.
            s.offset = -1920f;
            // The three slides, Slide0 to Slide2, are each a UISprite under the slideshow.
            s.slides = Enumerable.Range(0, 3).Select(i => Make<UISprite>("Slide" + i, s.transform).transform).ToArray();
            // With offset -1920, slides 1 and 2 start at x = 1920, one screen to the right, while
            // Slide0 stays at x = 0.
            for (int i = 1; i < s.slides.Length; i++) s.slides[i].localPosition = Vector3.right * -s.offset;
            IntroLabels(s);
            // The Next button also gets a UISprite, which is what the slideshow holds as next.
            s.next = Button(s.transform, "Next", s, "Next").gameObject.AddComponent<UISprite>();
            // Back calls the slideshow's Previous method.
            s.back = Button(s.transform, "Back", s, "Previous").gameObject;
            // The Skip label starts fully transparent and inactive.
            s.skip = Make<UILabel>("Skip", s.transform, l => l.alpha = 0f).gameObject;
            s.skip.SetActive(false);
            // The black sprite starts at alpha 0, so it is present but invisible.
            s.black = Make<UISprite>("Black", s.transform, b => { b.color = Color.black; b.alpha = 0f; });
        });
        return show.gameObject;
    }

    static void MainMenu(MainMenuObjects o)
    {
        o.cursor = Make<CursorControl>("Cursor", o.transform);
        o.animationSprite1 = Make<MainMenuAnimationController>("Head1", o.transform, Head);
        o.animationSprite2 = Make<MainMenuAnimationController>("Head2", o.transform, Head);
        o.settingMenuController = Make<SettingsMenuButtonController>("SettingsController", o.transform);
        var buttons = Make<MainMenuButtons>("MainMenuButtons", o.transform);
        // Each button calls the method named after it plus Button; for example, Play calls
        // PlayButton on MainMenuButtons.
        foreach (var name in new[] { "NewPlayer", "Play", "ChangePlayer", "Continue", "Settings", "Help", "ExitGame" })
            Button(buttons.transform, name, buttons, name + "Button");
        // settingModal, helpModal and soundCheck are not set in this code. Make fills such empty
        // fields of MainMenuButtons with blank children named after them before this line runs.
        Button(buttons.settingModal.transform, "SettingsClose", buttons, "SettingsButtonOnClose");
        Button(buttons.settingModal.transform, "SoundCheckbox", buttons, "SwitchSound");
        LanguageButtons(buttons.settingModal.transform);
        // Moving the sound checkbox under the settings modal makes it show and hide with the
        // modal.
        buttons.soundCheck.transform.parent = buttons.settingModal.transform;
        // The modal is deactivated after its buttons are added, and they stay inactive with it.
        buttons.settingModal.SetActive(false);
        // The help controller is made inside the help modal and is handed that same modal.
        var help = HelpPages(Make<HelpMenuButtonsController>("HelpMenu", buttons.helpModal.transform), buttons.helpModal);
        Button(help.transform, "CloseOnClick", help, "CloseOnClick");
        // The help modal has two ways out: CloseOnClick on the help controller and
        // HelpButtonOnClose on the menu buttons.
        Button(buttons.helpModal.transform, "HelpClose", buttons, "HelpButtonOnClose");
        buttons.helpModal.SetActive(false);
    }

    /// <summary>
    /// A help menu in its modal, helpMenu, which CloseOnClick hides: a button per page, a Done button in each page,
    /// the pages hidden at start, and online help.
    /// </summary>
    static HelpMenuButtonsController HelpPages(HelpMenuButtonsController help, GameObject helpMenu)
    {
        help.helpMenu = helpMenu;
        // The three page menus are the blank children Make gave the controller's empty fields.
        // They are read here, after Make has returned.
        foreach (var (page, menu) in new[] { ("CameraHelp", help.cameraHelpMenu), ("GameHelp", help.gameHelpMenu), ("SteeringHelp", help.steeringHelpMenu) })
        {
            // Page names build the method names. The CameraHelp button calls CameraHelpOnClick,
            // and its CameraHelpDone button calls CameraHelp_Done.
            Button(help.transform, page, help, page + "OnClick");
            Button(menu.transform, page + "Done", help, page + "_Done");
            menu.SetActive(false);
        }
        Button(help.transform, "OnlineHelp", help, "OnlineHelp");
        return help;
    }

    static void Head(MainMenuAnimationController head)
    {
        head.gameObject.AddComponent<UISprite>();
        head.frames = new[] { "head01", "head02", "head03" };
        head.changeEvery = 0.2f;
    }

    static TState State<TState, TAssets>(string name, Action<TState> setup = null) where TState : GameState where TAssets : LocalizedAssets
    {
        return Prefab<TState>(name, s =>
        {
            // The localized assets prefab is named after its type and filled by LocalizedAssetSets
            // before the state's own setup runs, so that setup sees it already set.
            s.localizedAssetsPrefab = Prefab<TAssets>(typeof(TAssets).Name, LocalizedAssetSets);
            setup?.Invoke(s);
        });
    }

    /// <summary>A prefab asset: kept out of the scene until it is instantiated.</summary>
    static T Prefab<T>(string name, Action<T> setup = null) where T : Component
    {
        // Make gets no parent, so the prefab's object is a root.
        return Engine.Prefab(() => Make(name, null, setup));
    }

    /// <summary>
    /// A GameObject with a T on it. The engine and NGUI fields that setup leaves empty get a blank child
    /// named after the field, and art fields get blank art.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, Action<T> setup = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        var component = go.AddComponent<T>();
        // Setup runs before the field filling below, so fields it sets count as filled and are
        // left alone.
        setup?.Invoke(component);
        // The loop walks T and its base types while they belong to the game's assembly and stops
        // at the first base from another assembly. DeclaredOnly keeps each field to the one type
        // that declares it. For T = Camera the loop does not run at all.
        for (var type = typeof(T); type.Assembly == typeof(GameController).Assembly; type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Private fields without SerializeField are skipped, as is any field already
                // holding a live Unity object. Unity's bool conversion makes a destroyed object
                // count as empty.
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.GetValue(component) is UnityEngine.Object o && o) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(GameObject)) value = Child(go.transform, f.Name);
                else if (t == typeof(Transform)) value = Child(go.transform, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Camera).Assembly && !t.IsAbstract)
                    value = Child(go.transform, f.Name).AddComponent(t);
                else if (t.IsAssignableFrom(typeof(Texture2D))) value = new Texture2D(4, 4) { name = f.Name };
                else if (t == typeof(Material)) value = new Material(Shader.Find("Diffuse")) { name = f.Name };
                else if (t == typeof(AudioClip)) value = Clip(f.Name);
                // Fields of any other type leave value null and keep what they had.
                if (value != null) f.SetValue(component, value);
            }
        return component;
    }

    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static GameObject[] Children(Transform parent, string name, int count)
    {
        // Each child is named by appending its index; for example, Head with count 4 gives Head0
        // to Head3.
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i)).ToArray();
    }

    /// <summary>A button whose click calls target.method, wired as the prefab's UIButton did.</summary>
    static UIButton Button(Transform parent, string name, MonoBehaviour target, string method)
    {
        var button = Make<UIButton>(name, parent);
        // The BoxCollider gives NGUI something to hit when it raycasts for clicks.
        button.gameObject.AddComponent<BoxCollider>();
        // The method is named by string, so renaming a target method means changing its string
        // here too.
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    /// <summary>A SoundsHolder whose sources play blank clips with the given names, in order.</summary>
    static SoundsHolder Sounds(Transform parent, params string[] clips)
    {
        Func<SoundsHolder> build = () => Make<SoundsHolder>("Sounds", parent, h => h.sources = clips.Select(clip =>
            Make<AudioSource>(clip, h.transform, s => { s.clip = Clip(clip); s.loop = clip == "backgroundMusic"; })).ToArray());
        // Without a parent the holder becomes a prefab asset; with one it is built directly under
        // that parent.
        return parent == null ? Engine.Prefab(build) : build();
    }

    /// <summary>
    /// 44100 samples at 44100 Hz in one channel make one second of mono audio, not streamed.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false, false); }

    /// <summary>Blank textures with the given names; the code uses their names as sprite names.</summary>
    static Texture2D[] Textures(params string[] names) { return names.Select(n => new Texture2D(4, 4) { name = n }).ToArray(); }

    static GUIStyle Style() { return new GUIStyle { normal = { background = new Texture2D(4, 4) } }; }
}
