// The scene's model prefabs, built in code: the four worlds' hoverboards with their connectors, the
// modules for every world and level, and the racers that CharacterManager creates. Art is blank.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
    /// <summary>ModuleManager's prefabs: a board per world, and modules for every Worlds value, All included.</summary>
    static void Models(ModuleManager m)
    {
        m.hovercraftPrefab = Prefab<Hovercraft>("Hovercraft", h =>
        {
            h.hovercraftStats = h.gameObject.AddComponent<HovercraftStats>();
            h.hovercraftStats.hovercraft = h;
            var collider = Child(h.transform, "HovercraftCollider").AddComponent<BoxCollider>();
            collider.size = new Vector3(6, 4, 4);
            collider.gameObject.tag = "Hovercraft";
            // The kinematic body lets the track items' triggers see the craft.
            var body = collider.gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            h.hovercraftCollider = collider;
            h.shadowPrefab = Prefab<HovercraftShadow>("Shadow", shadow =>
            {
                shadow.shadowPlane = Painted(shadow.transform, "ShadowPlane");
                shadow.frontPosition = Anchor(shadow.transform, "FrontPosition", new Vector3(0, 0, 3));
                shadow.backPosition = Anchor(shadow.transform, "BackPosition", new Vector3(0, 0, -3));
            });
            // The race camera looks on from behind the craft (the track runs along +x); the bonus camera from higher up.
            h.raceCameraPosition = Anchor(h.transform, "RaceCameraPosition", new Vector3(-25, 12, 0));
            h.raceCameraLookAt = Anchor(h.transform, "RaceCameraLookAt", new Vector3(15, 3, 0));
            h.cameraAnchor = Anchor(h.transform, "CameraAnchor", new Vector3(-20, 6, 0));
            h.cameraAnchorBonus = Anchor(h.transform, "CameraAnchorBonus", new Vector3(15, 0, 0));
        });
        m.allHovercraftModelPrefabs = Enumerable.Range(0, 4).Select(w => Board((GameController.Worlds)w)).ToArray();
        m.allModulePrefabs = Enum.GetValues(typeof(GameController.Worlds)).Cast<GameController.Worlds>().Select(w => new ModulePrefabs
        {
            boosters = Modules(w, ModuleManager.ModuleType.Booster),
            shields = Modules(w, ModuleManager.ModuleType.Shield),
            wings = Modules(w, ModuleManager.ModuleType.Wing),
        }).ToArray();
        // The pit stop's development start builds the same craft (src/PitstopState.cs:56-57).
        pitstopState.hovercraftPrefab = m.hovercraftPrefab.gameObject;
    }

    static Module[] Modules(GameController.Worlds world, ModuleManager.ModuleType type)
    {
        return Enumerable.Range(0, 3).Select(level => Prefab<Module>(world + "_" + type + "_" + (level + 1), m =>
        {
            m.world = world;
            m.Type = type;
            m.level = (ModuleManager.Levels)level;
            // Off until the pit stop puts the part on a tray (src/PitstopParts.cs:286).
            m.gameObject.AddComponent<BoxCollider>().enabled = false;
            Painted(m.transform, "Model");
        })).ToArray();
    }

    /// <summary>A board: six connectors in ModulePositions order, the racer's anchor, 8 sounds and its effects.</summary>
    static HovercraftModel Board(GameController.Worlds world)
    {
        return Prefab<HovercraftModel>("Hovercraft_" + world, h =>
        {
            h.homeworld = world;
            h.connectors = Enum.GetNames(typeof(Hovercraft.ModulePositions)).Select(p =>
            {
                var connector = Make<Connector>(p, h.transform);
                connector.gameObject.AddComponent<BoxCollider>();
                return Child(connector.transform, "Mount");
            }).ToArray();
            h.sounds = Sounds(h.transform, Enum.GetNames(typeof(HovercraftModel.Sounds)));
            h.LeftRumbleStripPlane = Painted(h.transform, "LeftRumbleStripPlane");
            h.RightRumbleStripPlane = Painted(h.transform, "RightRumbleStripPlane");
            h.epicExplosionAssetsPrefab = Prefab<EpicExplosionAssets>("EpicExplosionAssets", ExplosionAssets);
            h.blueStudPool = Enumerable.Range(0, 5).Select(i => Make<Stud>("BlueStud" + i, h.transform, Stud).gameObject).ToArray();
            foreach (var stud in h.blueStudPool) stud.SetActive(false);
            h.doubleStudFly = Make<DoubleStudFly>("DoubleStudFly", h.transform, d => Painted(d.transform, "Quad"));
            h.doubleStudFly.gameObject.SetActive(false);
            h.FireSparclesSmokePrefab = Prefab<FireSparkSmokeController>("FireSparclesSmoke", f =>
                f.ParticlsSystems = new[] { "Fire", "Smoke", "Sparks" }.Select(n => Painted(f.transform, n).AddComponent<ParticleSystem>()).ToArray()).gameObject;
            h.ModuleExplosionPrefab = Prefab<ModuleExplosionController>("ModuleExplosion", e =>
            {
                var parts = Enumerable.Range(0, 4).Select(i => Painted(e.transform, "Particles" + i)).ToArray();
                foreach (var part in parts) part.AddComponent<ParticleSystem>();
                Serialized(e, "ParticlesGameObjects", parts);
                e.ParticlesColorOne = new Color[4];
                e.ParticlesColorTwo = new Color[4];
            }).gameObject;
        });
    }

    static GameObject Anchor(Transform parent, string name, Vector3 localPosition)
    {
        var anchor = Child(parent, name);
        anchor.transform.localPosition = localPosition;
        return anchor;
    }

    /// <summary>The crash that ends a race: the explosion model with its long and short clips, the craft's and the cameraman's places, and the smoke.</summary>
    static void ExplosionAssets(EpicExplosionAssets e)
    {
        e.explosionClip = new AnimationClip { name = "EpicExplosion", length = 10 };
        e.explosionClipShort = new AnimationClip { name = "EpicExplosionShort", length = 6 };
        e.explosionModel = Painted(e.transform, "ExplosionModel");
        e.explosionModel.AddComponent<Animation>().clips = new[] { e.explosionClip, e.explosionClipShort };
        e.hovercraftParent = Painted(e.explosionModel.transform, "HovercraftParent");
        e.cameraParent = Painted(e.explosionModel.transform, "CameraParent");
        e.cameraParent.transform.localPosition = new Vector3(-30, 5, 10);
        e.smoke = Painted(e.hovercraftParent.transform, "Smoke").AddComponent<ParticleSystem>();
        Painted(e.transform, "Cameraman");
    }

    /// <summary>CharacterManager's racers, index world + 4 · gender.</summary>
    static Character[] Characters()
    {
        return Enumerable.Range(0, 8).Select(i => Prefab<Character>("Character_" + (GameController.Worlds)(i % 4) + "_" + (GameController.Gender)(i / 4), c =>
        {
            c.homeworld = (GameController.Worlds)(i % 4);
            c.gender = (GameController.Gender)(i / 4);
            c.headRenderer = Painted(c.transform, "Head").GetComponent<Renderer>();
            // One head per MimicInput.Mimics value: the racer shows the tracked mimic (src/Character.cs:113-114).
            c.headMaterials = Enum.GetNames(typeof(MimicInput.Mimics)).Select(m => new Material(Shader.Find("Diffuse")) { name = m }).ToArray();
            var faceLight = Child(c.transform, "FaceLight");
            faceLight.AddComponent<Light>();
            Serialized(c, "faceLightGO", faceLight);
        })).ToArray();
    }

    /// <summary>Sets a private field that the prefab serialized.</summary>
    static void Serialized(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);
    }

    /// <summary>CharacterManager's racers on the stage, index world + 4 · gender, each with its outline and the player's expressions.</summary>
    static StageCharacter[] StageCharacters()
    {
        return Enumerable.Range(0, 8).Select(i => Prefab<StageCharacter>("StageCharacter_" + (GameController.Worlds)(i % 4) + "_" + (GameController.Gender)(i / 4), c =>
        {
            c.homeworld = (GameController.Worlds)(i % 4);
            c.gender = (GameController.Gender)(i / 4);
            c.gameObject.AddComponent<HighlightingSystem.Highlighter>();
            c.headRenderer = Painted(c.transform, "Head").GetComponent<Renderer>();
            c.headMaterials = Enum.GetNames(typeof(MimicInput.Mimics)).Select(m => new Material(Shader.Find("Diffuse")) { name = m }).ToArray();
            // The parts that the in-store pick outlines: each draws its material, then the outline (materials[1]).
            c.outlineObjects = Enumerable.Range(0, 4).Select(part => Painted(c.transform, "Outline" + part)).ToArray();
            foreach (var part in c.outlineObjects)
                part.renderer.materials = new[] { part.renderer.sharedMaterial, new Material(Shader.Find("Outline")) { name = "Outline" } };
        })).ToArray();
    }

    /// <summary>A child with a renderer that draws a blank material.</summary>
    static GameObject Painted(Transform parent, string name)
    {
        var go = Child(parent, name);
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
        return go;
    }
}
