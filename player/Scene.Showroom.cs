// SHOWROOM, the hoverboard selection, built in code as its prefab held it: the four board buttons with their
// prices, the stat bars, the board's name and story, the buy popup, the stud count, Continue, Back and Home.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The showroom state gets two prefabs: the selection screen built by ShowroomObjects, and a
    /// RenderSettingsController prefab that has no setup of its own.
    /// </summary>
    static void Showroom(ShowroomState s)
    {
        s.statePrefab = Prefab<NewShowroomStateObjects>("NewShowroomObjects", ShowroomObjects);
        s.renderSettingPrefab = Prefab<RenderSettingsController>("RenderSettings");
    }

    /// <summary>
    /// The name label, story label and three stat bars are each made once, and the same references
    /// go to the buy popup and to every board button, so all of them write into the same widgets.
    /// </summary>
    static void ShowroomObjects(NewShowroomStateObjects o)
    {
        o.myCursor = Make<CursorControl>("Cursor", o.transform);
        o.hovercraftAnchors = new[] { Child(o.transform, "HovercraftAnchor") };
        o.studs = Make<Studs>("Studs", o.transform, s => s.studCount = Make<UILabel>("StudCount", s.transform));
        var name = Make<UILabel>("BoardName", o.transform);
        var story = Make<UILabel>("BoardStory", o.transform);
        // The bars come out in the order Booster, Shield, Wing, and indices 0, 1 and 2 below rely
        // on that order for both the popup and the buttons; reordering the names would give each
        // field the wrong bar.
        var bars = new[] { "Booster", "Shield", "Wing" }.Select(n => Make<UIProgressBar>(n + "_Showroom", o.transform)).ToArray();
        var popup = Make<BuyHoverboard>("BuyHoverboard", o.transform, b =>
        {
            // The popup's UnlockHoverboard field points at the popup's own GameObject.
            b.UnlockHoverboard = b.gameObject;
            b.textContent = Make<UILabel>("Text", b.transform);
            b.price = Make<UILabel>("Price", b.transform);
            // The popup shares the screen's single Studs counter instead of making its own.
            b.studs = o.studs;
            b.leftButton = PopupButton(b.transform, "No", b, "OnClose");
            b.rightButton = PopupButton(b.transform, "Yes", b, "OnBuyHoverboard");
            b.okButton = PopupButton(b.transform, "OK", b, "OnClose");
            // The popup starts with No and Yes showing and OK hidden.
            b.okButton.gameObject.SetActive(false);
            b.hoverboardName = name;
            b.hoverboardBio = story;
            b.Booster = bars[0];
            b.Shield = bars[1];
            b.Wing = bars[2];
        });
        // The popup is hidden only after its setup has run, and each board button keeps a
        // reference to it through UnlockPopUp.
        popup.gameObject.SetActive(false);
        // All four buttons share this one array in the order normal, selected, hover.
        var buttonTextures = Textures("board_normal", "board_selected", "board_hover");
        // The first four names of Worlds are taken in declared order, and each name's index is
        // cast back to a world. The button name and selectedHomeworld therefore match only while
        // those four values are 0 to 3 in that order; for example, the third name gets (Worlds)2.
        o.selectChassis = Enum.GetNames(typeof(GameController.Worlds)).Take(4).Select((world, i) => Make<SelectHoverboard>("Board_" + world, o.transform, b =>
        {
            b.tag = "Button";
            b.selectedHomeworld = (GameController.Worlds)i;
            b.gameObject.AddComponent<UISprite>();
            b.gameObject.AddComponent<BoxCollider>();
            b.frame = Make<UISprite>("Frame", b.transform).gameObject;
            // The price is a plain child object, and its label sits under it.
            b.studs = Child(b.transform, "Price");
            b.studscount = Make<UILabel>("PriceLabel", b.studs.transform).gameObject;
            b.UnlockPopUp = popup.gameObject;
            b.hovercraftNameLabel = name;
            b.hovercraftBioLabel = story;
            b.boosterProgressBar = bars[0];
            b.shieldProgressBar = bars[1];
            b.wingProgressBar = bars[2];
            b.buttonTexture = buttonTextures;
        })).ToArray();
        Make<BackAndContinueButton>("Continue", o.transform, b =>
        {
            b.tag = "ContinueButton";
            b.gameObject.AddComponent<BoxCollider>();
            // Continue leads to WAREHOUSE for first-time and returning players alike.
            b.nextState = b.nextState_FirstTimePlayer = GameController.States.WAREHOUSE;
        });
        Make<BackAndContinueButton>("Back", o.transform, b =>
        {
            b.tag = "BackButton";
            b.gameObject.AddComponent<BoxCollider>();
            // Back leads to STAGE for both kinds of player.
            b.nextState = b.nextState_FirstTimePlayer = GameController.States.STAGE;
        });
        Home(o.transform);
    }

    /// <summary>A popup's button: a sprite with its label, whose click calls target.method.</summary>
    static UISprite PopupButton(Transform parent, string name, MonoBehaviour target, string method)
    {
        // The sprite is added to the object that Button returns, and the label is made under that
        // sprite.
        var sprite = Button(parent, name, target, method).gameObject.AddComponent<UISprite>();
        Make<UILabel>("Label", sprite.transform);
        return sprite;
    }
}
