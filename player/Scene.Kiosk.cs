// The in-store loop, built in code as its prefabs held it: DEMOVIDEO's looping video with its sound, the Lego
// figure and the loading image; STAGEINSTORE's four racer slots on their model holders, the light, the
// spotlight and the Start button's collider with its three textures.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static void DemoVideo(DemoVideoState s)
    {
        s.VideoControllerPrefab = Prefab<ControlledMovieTexture>("DemoVideo", v =>
        {
            v.ClipPrefab = Engine.Prefab(DemoClip);
            v.Loop = true;
        });
        s.LegoFigurePrfab = Engine.Prefab(() => Painted(null, "LegoFigure"));
        s.GoToState = GameController.States.STAGEINSTORE;
    }

    /// <summary>The video clip: a 30-second movie on a GUITexture, with its sound.</summary>
    static GameObject DemoClip()
    {
        var clip = Make<GUITexture>("DemoClip", null, g => g.texture = new MovieTexture { name = "DemoMovie", duration = 30f });
        clip.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("DemoSound", 30 * 44100, 1, 44100, false, false);
        return clip.gameObject;
    }

    static void StageInStore(StageInStoreState s)
    {
        s.statePrefabs = Prefab<StageInStoreStateObjects>("StageInStoreObjects", StageInStoreObjects);
        s.renderSettingPrefab = Prefab<RenderSettingsController>("RenderSettings");
        s.soundsPrefab = Sounds(null, "backgroundMusic");
        s.startButton = Textures("start_normal", "start_hover", "start_pressed");
        s.FontStyle = new GUIStyle { alignment = TextAnchor.LowerCenter, fontSize = 48 };
    }

    static void StageInStoreObjects(StageInStoreStateObjects o)
    {
        o.cursor = Make<CursorControl>("Cursor", o.transform);
        o.modelHolders = Children(o.transform, "ModelHolder", 4);
        var directionalLight = Make<Light>("DirectionalLight", o.transform).gameObject;
        var spotlight = Make<Light>("Spotlight", o.transform).gameObject;
        o.slots = Enum.GetNames(typeof(GameController.Worlds)).Take(4).Select((world, i) =>
            InStore("Racer_" + world, o.transform, (GameController.Worlds)i, directionalLight, spotlight)).ToArray();
        InStore("Start", o.transform, GameController.Worlds.Earth, directionalLight, spotlight).tag = "Button";
    }

    /// <summary>A racer slot, or with the tag "Button" the collider under the drawn Start button.</summary>
    static NewCharacterSelectedInStore InStore(string name, Transform parent, GameController.Worlds world, GameObject directionalLight, GameObject spotlight)
    {
        return Make<NewCharacterSelectedInStore>(name, parent, c =>
        {
            c.selectedHomeworld = world;
            c.directionalLight = directionalLight;
            c.spotlight = spotlight;
            c.gameObject.AddComponent<BoxCollider>();
        });
    }
}
