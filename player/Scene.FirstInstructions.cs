// FIRSTINSTRUCTIONS, the hand-and-head tutorial, built in code as its prefab held it: the tutorial's state machine
// with its fourteen objects in order, the hover-select item with its progress bar, the grab step's items, the two
// coins, and the 3D UI camera that the hand cursor casts from. Art is blank.
using UnityEngine;

public static partial class Scene
{
    static void FirstInstructions(FirstInstructionsState s)
    {
        // One string per FirstInstruction_LocalizedAssets.StringKeys value, in order.
        Make<LocalizedAssetSet>("ENGLISH_US", s.localizedAssetsPrefab.transform, set => set.strings = new[]
        {
            "Raise your right hand", "Raise your left hand", "Raise your hand", "Hold your hand over the item", "Nice!",
            "Alright!", "Reach for the coins", "Great!", "Lean right", "Lean left", "Awesome!", "Tutorial completed",
            "Good job!", "Grab the item and drop it on the target",
        });
        s.statePrefabs = new[] { Prefab<ObjectManager>("FirstInstructionsObjects", FirstInstructionsObjects).gameObject };
        // Nothing in the game's flow leads here: a start in this development state finds the objects already in the
        // scene (src/FirstInstructionsState.cs:21-24), with a racer as STAGE's Continue would have left one.
        if (GameController.Instance.developmentState != GameController.States.FIRSTINSTRUCTIONS) return;
        Engine.BuildingAsset = false;
        Make<ObjectManager>("FirstInstructionsObjects", null, o =>
        {
            // First, so that the ObjectManager starts the racer before the tutorial reads it.
            ((Character)Object.Instantiate(Characters()[0])).transform.parent = o.transform;
            FirstInstructionsObjects(o);
        });
        Engine.BuildingAsset = true;
    }

    static void FirstInstructionsObjects(ObjectManager o)
    {
        var cam = Make<Camera>("UICamera3D", o.transform, c => { c.depth = 1; c.cullingMask = 1 << 10; c.clearFlags = CameraClearFlags.Depth; });
        cam.gameObject.AddComponent<UICamera>();
        var machine = Make<TutorialStateMachine>("TutorialSM", o.transform);
        var text = Make<UILabel>("TutorialText", o.transform).gameObject;
        var cursor = Make<CursorControl>("Cursor", o.transform, c => c.uiCamera = cam).gameObject;
        var select = Make<LoadingIndicator>("SelectItem", o.transform, l =>
        {
            l.UICamera = cam;
            l.targetForLoadingCompleteMessage = machine.gameObject;
        }).gameObject;
        CursorTarget(select, cam, 960, 540, 2.65f);
        // Active with the component off: the ObjectManager starts it with the others, and the grab step turns it on.
        var grab = Make<GrabStateMachine>("GrabTutorialSM", o.transform, g => g.enabled = false);
        var drop = CursorTarget(Painted(grab.transform, "DropItem"), cam, 1440, 540, 2.65f);
        var drag = CursorTarget(Painted(grab.transform, "DragItem"), cam, 480, 540, 2f);
        drag.AddComponent<Spin>();
        grab.grabObjects = new[] { drop, drag, text, cam.gameObject, Painted(grab.transform, "SelectedItem") };
        // In Unity the racer's bend animation carried its hand to the coins; the Animator here is plain data, so the
        // hand follows the pointer, as the tracked hand does.
        var model = Child(o.transform, "CharacterModel");
        var hand = Child(model.transform, "Hand");
        hand.tag = "Hand";
        hand.AddComponent<SphereCollider>().radius = 0.05f;
        hand.AddComponent<Rigidbody>().isKinematic = true;
        hand.AddComponent<Hover>();
        machine.tutorialObjects = new[]
        {
            Child(o.transform, "RightGreenHand"), cursor, TutorialCoin(o.transform, "RightCoin", cam, 1600, 800), TutorialCoin(o.transform, "LeftCoin", cam, 320, 800),
            select, Child(o.transform, "LeftGreenHand"), Child(o.transform, "LeftCursor"), Child(o.transform, "RightArrow"),
            Child(o.transform, "LeftArrow"), Child(o.transform, "SelectItemLoaded"), Child(o.transform, "RaiseHandSprite"), model, text, grab.gameObject,
        };
        foreach (var go in machine.tutorialObjects) go.SetActive(go == cursor || go == grab.gameObject);
        drop.SetActive(false);
        drag.SetActive(false);
    }

    /// <summary>A target of the hand cursor (tag "UIScreen" on layer 10) at screen point x y, depth in front of cam.</summary>
    static GameObject CursorTarget(GameObject go, Camera cam, float x, float y, float depth)
    {
        go.tag = "UIScreen";
        go.layer = 10;
        go.transform.position = cam.ScreenToWorldPoint(new Vector3(x, y, depth));
        go.transform.localScale = Vector3.one * 0.3f;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>A coin that the hand collects where it stands with the pointer on screen point x y.</summary>
    static GameObject TutorialCoin(Transform parent, string name, Camera cam, float x, float y)
    {
        var coin = Make<ColliderScript>(name, parent, c => c.objectTag = "Hand").gameObject;
        var ray = cam.ScreenPointToRay(new Vector3(x, y, 0f));
        coin.transform.position = ray.origin + ray.direction;
        var trigger = coin.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        trigger.radius = 0.1f;
        Painted(coin.transform, "stud");
        Child(coin.transform, "Sparkles").AddComponent<ParticleSystem>();
        return coin;
    }
}
