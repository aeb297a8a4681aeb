// LOADING, the save-slot screen, built in code as its prefab held it: four slots with their labels,
// minifigure and delete popup, the shared panel that the selected slot fills, Continue, and the Home button.
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static void Loading(LoadingState s)
    {
        s.stateObjectPrefab = Prefab<LoadingMenuObjects>("LoadingObjects", LoadingObjects);
        s.renderSettingPrefab = Prefab<RenderSettingsController>("RenderSettings");
        s.soundsPrefab = Sounds(null, "backgroundMusic");
        s.loadedmodels = new GameObject[4];
        s.loadedCharacters = new GameObject[4];
        // The panel's labels, which the state finds by name when it starts.
        var panel = s.stateObjectPrefab.transform.Find("Panel");
        s.HighScore = panel.Find("HighScore").gameObject;
        s.StudsNumber = panel.Find("Studs").gameObject;
        s.SlotName = panel.Find("Name").gameObject;
    }

    static void LoadingObjects(LoadingMenuObjects o)
    {
        o.cursor = Make<CursorControl>("Cursor", o.transform);
        var panel = Child(o.transform, "Panel").transform;
        var labels = new[] { "Name", "Studs", "HighScore", "LastPlayed", "UnlockProgress" }.Select(n => Make<UILabel>(n, panel)).ToArray();
        var bars = new[] { "Booster", "Shield", "Wing" }.Select(n => Make<UIProgressBar>(n + "Bar", panel)).ToArray();
        var buttonTextures = Textures("slot_normal", "slot_selected", "slot_hover");
        var minifigs = Textures(Enumerable.Range(0, 16).Select(i => "minifig_" + i).ToArray());
        o.slots = Enumerable.Range(0, 4).Select(i => Make<NewLoadSlot>("Slot_" + (i + 1), o.transform, slot =>
        {
            slot.slot = (SaveSlot.SaveSlots)i;
            slot.gameObject.AddComponent<UISprite>();
            slot.gameObject.AddComponent<BoxCollider>();
            slot.buttonTexture = buttonTextures;
            slot.characterMinifig = minifigs;
            slot.portalBlue = new Color(0.2f, 0.6f, 1f);
            slot.highScoreLabel = Make<UILabel>("PortalCount", Make<UISprite>("PortalBackground", slot.transform).transform);
            slot.studsLabel = Make<UILabel>("StudCount", slot.transform);
            slot.newGame = Make<UILabel>("NewGame", slot.transform);
            slot.deleteButton = Button(slot.transform, "Delete", slot, "OnClickDeleteButton").gameObject;
            slot.DeleteButtonPopup = Child(slot.transform, "DeletePopup");
            Button(slot.DeleteButtonPopup.transform, "Yes", slot, "DeleteSaveSlot");
            Button(slot.DeleteButtonPopup.transform, "No", slot, "OnClickNo");
            slot.deleteButton.SetActive(false);
            slot.DeleteButtonPopup.SetActive(false);
            Panel(slot, labels, bars);
        })).ToArray();
        // Each slot's TextMesh, which the state fills with its portal count and studs.
        o.slotTexts = o.slots.Select(slot => Make<TextMesh>("SlotText", slot.transform)).ToArray();
        Make<NewLoadSlot>("Continue", o.transform, c =>
        {
            c.gameObject.tag = "ContinueButton";
            c.gameObject.AddComponent<BoxCollider>();
            Panel(c, labels, bars);
        });
        Home(o.transform);
    }

    /// <summary>The shared panel that every slot fills when it is selected.</summary>
    static void Panel(NewLoadSlot slot, UILabel[] labels, UIProgressBar[] bars)
    {
        slot.SlotName = labels[0].gameObject;
        slot.StudsNumber = labels[1].gameObject;
        slot.HighScore = labels[2].gameObject;
        slot.lastPlayTimeLabel = labels[3];
        slot.unlockProgressLabel = labels[4];
        slot.boosterProgressBar = bars[0];
        slot.shieldProgressBar = bars[1];
        slot.wingProgressBar = bars[2];
    }

    /// <summary>The Home button, which later screens carry too, with its confirm popup for first-time players.</summary>
    static MainMenuButton Home(Transform parent)
    {
        return Make<MainMenuButton>("Home", parent, h =>
        {
            h.gameObject.AddComponent<BoxCollider>();
            h.mainMenuPopUp = Child(h.transform, "HomePopup");
            Button(h.mainMenuPopUp.transform, "Yes", h, "OnClickYes");
            Button(h.mainMenuPopUp.transform, "No", h, "OnClickNo");
            h.mainMenuPopUp.SetActive(false);
        });
    }
}
