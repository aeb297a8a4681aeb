// RACE, built in code as its prefabs and world levels held them: the RaceTrack with its path, trackers, item
// spawner, item pool, pause menu, head-lost overlay, camera help and tutorials; every track item for the four
// worlds; the explosion's texts and the HUD's styles on the state; and the four world levels (build index
// world + 1), each a WorldAssetHolder with its track parts, lights, sounds and render settings. Art is blank.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static void Race(RaceState s)
    {
        s.trackingSettings = new TrackingSettings { Head = true, Blop = true };
        s.RaceTrackPrefab = Prefab<RaceTrack>("RaceTrack", RaceTrack);
        s.epicExplosion = Make<EpicExplosion>("EpicExplosion", s.transform, e =>
        {
            e.wipeOutFont = e.wipeOutFontDark = new GUIStyle { fontSize = 120 };
            e.sayCheeseFont = e.sayCheeseFontDark = new GUIStyle { fontSize = 100 };
            e.countDownFont = e.countDownFontDark = new GUIStyle { fontSize = 200 };
        });
        Make<Hud>("Hud", s.transform, h =>
        {
            h.studNumbers = Styles(10);
            h.studNumbersBlue = Styles(10);
            h.studMultiplyer = Styles(10);
        });
        for (int world = 0; world < 4; world++)
        {
            var w = (GameController.Worlds)world;
            Engine.RegisterLevel(world + 1, "World_" + w, () => World(w));
        }
    }

    static void RaceTrack(RaceTrack t)
    {
        Make<RaceTrackItemPool>("ItemPool", t.transform);
        t.raceTrackPath = Make<RaceTrackPath>("RaceTrackPath", t.transform, p =>
        {
            p.carPosition = Tracker(t.transform, "CarPosition");
            p.cameraPosition = Tracker(t.transform, "CameraPosition");
            p.buildPosition = Tracker(t.transform, "BuildPosition");
            p.erasePosition = Tracker(t.transform, "ErasePosition");
            p.spawnPosition = Tracker(t.transform, "SpawnPosition");
            t.thingsToStopForDebgingwithD = new[] { p.carPosition, p.cameraPosition, p.buildPosition, p.erasePosition, p.spawnPosition };
            p.itemSpawner = Make<RaceTrackItemSpawner>("ItemSpawner", p.transform, i =>
            {
                i.buildPosition = p.buildPosition;
                i.spawnPosition = p.spawnPosition;
                Spawner(i);
            });
        });
        t.pause = PauseMenu(t.transform);
        t.pauseGUI = t.pause.gameObject;
        t.headLost = Make<UISprite>("HeadLost", t.transform).gameObject;
        t.headLost.SetActive(false);
        t.headTrackingHelp = CameraHelp(t.transform, true, "CameraHelp");
        t.headTrackingHelp.OperatorCamera.enabled = false;
        t.settings = Make<SettingsMenuButtonController>("SettingsController", t.transform);
        t.tutorialHeadprefab = Tutorial("TutorialHead", 1);
        t.tutorialHandPrefab = Tutorial("TutorialHand", 2);
    }

    /// <summary>A tracker that runs along the track points; its smoothed dummy sits beside it, not under it.</summary>
    static RaceTrackPosition Tracker(Transform parent, string name)
    {
        return Make<RaceTrackPosition>(name, parent, p => p.dummy = Child(parent, name + "Dummy"));
    }

    /// <summary>An in-race tutorial overlay: a looped texture animation that fades out on its condition (1 head, 2 hand).</summary>
    static TutorialNgui Tutorial(string name, int condition)
    {
        return Prefab<TutorialNgui>(name, t =>
        {
            t.myCondionKey = condition;
            t.myTextures = Textures(Enumerable.Range(0, 4).Select(i => name + i).ToArray());
        });
    }

    /// <summary>The pause menu: resume, settings with the sound switch, help with its pages, quit race and exit.</summary>
    static PauseMenuButtonController PauseMenu(Transform parent)
    {
        var p = Make<PauseMenuButtonController>("PauseMenu", parent, m => m.help = Make<HelpMenuButtonsController>("Help", m.transform).gameObject);
        p.fontChanges = new[] { "Resume", "Settings", "Help", "QuitRace", "ExitGame" }
            .Select(n => Make<UILabel>("Label", Button(p.transform, n, p, n + "Button").transform)).ToArray();
        Button(p.settings.transform, "SoundCheckbox", p, "SwitchSound");
        Button(p.settings.transform, "SettingsClose", p, "SettingsButtonOnClose");
        p.soundCheck.transform.parent = p.settings.transform;
        p.settings.SetActive(false);
        HelpPages(p.help.GetComponent<HelpMenuButtonsController>(), p.help);
        Button(p.help.transform, "HelpClose", p, "HelpButtonOnClose");
        p.help.SetActive(false);
        p.gameObject.SetActive(false);
        return p;
    }

    /// <summary>The item spawner's plan and its item prefabs; the per-world arrays are indexed by RaceState.Level.</summary>
    static void Spawner(RaceTrackItemSpawner i)
    {
        i.spawnpoints = Make<SpawnlogicStd>("Spawnlogic", i.transform);
        i.studPrefab = Prefab<Stud>("Stud", s =>
        {
            Stud(s);
            Trigger(s.gameObject, new Vector3(4, 4, 4));
        });
        i.bonusStudPrefab = Prefab<BonusStud>("BonusStud", BonusStud);
        i.powerUpDoubleStudPrefabs = Prefab<PowerUp_DoubleStud>("PowerUp_DoubleStud", d => Item(d, new Vector3(4, 4, 4)));
        i.boosterFieldPrefab = Prefab<BoosterField>("BoosterField", b =>
        {
            Item(b, new Vector3(4, 4, 8));
            b.BoostIcon = Painted(b.transform, "BoostIcon");
            Arrows(b.arrowPlane = Child(b.transform, "ArrowPlane").transform);
        });
        i.obsPrefabLV1 = Obstacles(GameController.Worlds.Earth);
        i.obsPrefabLV2 = Obstacles(GameController.Worlds.Pirate);
        i.obsPrefabLV3 = Obstacles(GameController.Worlds.Robot);
        i.obsPrefabLV4 = Obstacles(GameController.Worlds.Alien);
        i.wormholePrefab = PerWorld(w => Prefab<Portal>("Portal_" + w, p =>
        {
            Item(p, new Vector3(4, 10, 8));
            p.PositionToGoTo = Anchor(p.transform, "PositionToGoTo", new Vector3(30, 0, 0));
            Arrows(p.arrowPlane = Child(p.transform, "ArrowPlane").transform);
        }));
        i.rampPrefab = PerWorld(w => Prefab<Ramp>("Ramp_" + w, r =>
        {
            Item(r, new Vector3(4, 6, 8));
            Arrows(r.arrowPlane = Child(r.transform, "ArrowPlane").transform);
        }));
        i.debuff_rotatePrefabs = PerWorld(w => Prefab<Debuff_Rotate>("Debuff_Rotate_" + w, d => Item(d, new Vector3(4, 4, 4))));
    }

    static RaceTrackItem[] PerWorld(Func<GameController.Worlds, RaceTrackItem> item)
    {
        return Enumerable.Range(0, 4).Select(w => item((GameController.Worlds)w)).ToArray();
    }

    /// <summary>A track item's model and its trigger, standing on the track.</summary>
    static void Item(RaceTrackItem item, Vector3 size)
    {
        Painted(item.transform, "Model");
        Trigger(item.gameObject, size);
    }

    static BoxCollider Trigger(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        return box;
    }

    static void Arrows(Transform arrowPlane)
    {
        for (int i = 0; i < 6; i++) Painted(arrowPlane, "Arrow" + i);
    }

    /// <summary>A stud (on the track, or in the craft's pool of blue studs): its model, the glow quads and materials of its three values, and its two pick-up sounds.</summary>
    static void Stud(Stud s)
    {
        s.studModels = new[] { Painted(s.transform, "Model") };
        s.quads = new[] { "Silver", "Gold", "Blue" }.Select(v => Painted(s.transform, "Quad" + v)).ToArray();
        s.quads[1].SetActive(false);
        s.quads[2].SetActive(false);
        s.materials = new[] { "Silver", "Gold", "Blue" }.Select(v => new Material(Shader.Find("Diffuse")) { name = v }).ToArray();
        s.sounds = new[] { "stud", "studBlue" }.Select(n => Make<AudioSource>(n, s.transform, a => a.clip = Clip(n))).ToArray();
    }

    /// <summary>A bonus stud, high over the track: collected by leaning towards it, so it has no trigger.</summary>
    static void BonusStud(BonusStud s)
    {
        s.StudRotator = Child(s.transform, "StudRotator");
        s.studRenderer = Painted(s.StudRotator.transform, "Model").GetComponent<Renderer>();
        s.quads = new[] { "Silver", "Gold", "Blue" }.Select(v => Painted(s.transform, "Quad" + v)).ToArray();
        s.materials = new[] { "Silver", "Gold", "Blue" }.Select(v => new Material(Shader.Find("Diffuse")) { name = v }).ToArray();
        s.sounds = new[] { "stud", "studBlue" }.Select(n => Make<AudioSource>(n, s.transform, a => a.clip = Clip(n))).ToArray();
    }

    /// <summary>A world's obstacle: it moves on its own tracker; its model holder carries the trigger and five models (three still, towards, sideways).</summary>
    static RaceTrackItem[] Obstacles(GameController.Worlds world)
    {
        return new RaceTrackItem[]
        {
            Prefab<Obstacle>("Obstacle_" + world, o =>
            {
                var body = o.gameObject.AddComponent<Rigidbody>();
                body.isKinematic = true;
                body.useGravity = false;
                o.myAnimator = Child(o.transform, "Models");
                Trigger(o.myAnimator, new Vector3(4, 4, 4)).center = Vector3.zero;
                foreach (var model in new[] { "Still0", "Still1", "Still2", "Towards", "Sideways" }) Painted(o.myAnimator.transform, model);
                o.myPositionPrefab = Prefab<RaceTrackPosition>("ObstaclePosition");
                o.obstacleHit = Make<AudioSource>("obstacleHit", o.transform, a => a.clip = Clip("obstacleHit"));
                o.obstacleMove = Make<AudioSource>("obstacleMove", o.transform, a => { a.clip = Clip("obstacleMove"); a.loop = true; });
            }),
        };
    }

    /// <summary>A world level: its track parts, main light, background music and render settings.</summary>
    static void World(GameController.Worlds world)
    {
        Make<WorldAssetHolder>("World_" + world, null, h =>
        {
            h.parts = Enumerable.Range(0, 6).Select(i => Part(h.transform, "Part" + i, (i % 3 - 1) * 15f, i == 5)).ToArray();
            h.lights = new[] { Make<Light>("MainLight", h.transform, l => l.tag = LightControl.MainLightTag) };
            h.sounds = Sounds(h.transform, "backgroundMusic");
            h.renderSettings = Make<RenderSettingsController>("RenderSettings", h.transform);
        });
    }

    /// <summary>
    /// A track part: ten points 10 apart that turn by bend degrees in all, the track's +x running along each
    /// point; one part holds a static barrier on the left lane.
    /// </summary>
    static RaceTrackPart Part(Transform parent, string name, float bend, bool barrier)
    {
        return Make<RaceTrackPart>(name, parent, part =>
        {
            var position = Vector3.zero;
            part.points = Enumerable.Range(1, 10).Select(i =>
            {
                var rotation = Quaternion.Euler(0, bend * i / 10, 0);
                position += rotation * Vector3.right * 10;
                return Make<RaceTrackPoint>("Point" + i, part.transform, p =>
                {
                    p.transform.localPosition = position;
                    p.transform.localRotation = rotation;
                });
            }).ToArray();
            part.models = new[] { Painted(part.transform, "Ground") };
            if (barrier)
                Make<EnvObstacle>("Barrier", part.points[4].transform, o =>
                {
                    o.transform.localPosition = new Vector3(0, 0, 20 * 2 / 3f);
                    Item(o, new Vector3(4, 4, 4));
                });
        });
    }

    static GUIStyle[] Styles(int count)
    {
        return Enumerable.Range(0, count).Select(i => Style()).ToArray();
    }
}
