// STAGE, the racer selection, built in code as its prefab held it: the four team buttons, the two racer
// spots with their spotlights, the locked team's information panel, Continue, Back and the Home button.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The stage state gets the racer-selection objects built by StageObjects, plus a
    /// RenderSettingsController prefab with no setup.
    /// </summary>
    static void Stage(StageState s)
    {
        s.statePrefabs = Prefab<NewStageStateObjects>("NewStageObjects", StageObjects);
        s.renderSettingPrefab = Prefab<RenderSettingsController>("RenderSettings");
    }

    static void StageObjects(NewStageStateObjects o)
    {
        o.cursor = Make<CursorControl>("Cursor", o.transform);
        // There are two model holders and two spotlights, one for each racer spot made by the loop
        // below. The spotlights start off.
        o.modelHolders = Children(o.transform, "ModelHolder", 2);
        var spotLights = Children(o.transform, "SpotLight", 2);
        foreach (var light in spotLights) light.SetActive(false);
        var teamName = Make<UILabel>("TeamName", o.transform);
        var racerBio = Make<UILabel>("RacerBio", o.transform);
        // The information panel refers to itself through characterInformation, and its Close
        // button calls the panel's own OnClose.
        var information = Make<CharacterInformation>("CharacterInformation", o.transform, i =>
        {
            i.characterInformation = i.gameObject;
            i.teamNameLabel = teamName;
            i.racerBioLabel = racerBio;
            Button(i.transform, "Close", i, "OnClose");
        });
        // The portal number label is made inside the panel after it is built, then passed to every
        // SelectCharacter as portalNumber2.
        var portalNumber = Make<UILabel>("PortalNumber", information.transform);
        // The panel is hidden only once its portal number label is in place.
        information.gameObject.SetActive(false);
        var buttonTextures = Textures("team_normal", "team_selected", "team_hover");
        // Team buttons follow the same index-to-world cast as the showroom: the n-th name of the
        // first four becomes (Worlds)n.
        o.slots = Enum.GetNames(typeof(GameController.Worlds)).Take(4).Select((world, i) => Make<SelectCharacter>("Team_" + world, o.transform, c =>
        {
            c.tag = "Button";
            c.selectedHomeworld = (GameController.Worlds)i;
            c.gameObject.AddComponent<UISprite>();
            c.gameObject.AddComponent<BoxCollider>();
            c.frame = Make<UISprite>("Frame", c.transform).gameObject;
            c.racerName = Child(c.transform, "RacerName");
            c.racerName_male = Make<UILabel>("Male", c.racerName.transform);
            c.racerName_female = Make<UILabel>("Female", c.racerName.transform);
            // The racer name group starts hidden.
            c.racerName.SetActive(false);
            Team(c, spotLights, teamName, racerBio, information.gameObject, portalNumber, buttonTextures);
        })).ToArray();
        // The racer spots: clicking one picks that spot's racer of the shown team.
        for (int spot = 0; spot < 2; spot++)
            Make<SelectCharacter>("Racer_" + spot, o.transform, c =>
            {
                // Spot 0 becomes (Gender)0 and spot 1 becomes (Gender)1. Racer spots get only a
                // collider: no tag, sprite, frame or world.
                c.selectedGender = (GameController.Gender)spot;
                c.gameObject.AddComponent<BoxCollider>();
                // The racer spots get the same shared references as the team buttons, so all six
                // SelectCharacter objects work on one set of spotlights, labels and panel.
                Team(c, spotLights, teamName, racerBio, information.gameObject, portalNumber, buttonTextures);
            });
        Make<BackAndContinueButton>("Continue", o.transform, b =>
        {
            b.tag = "ContinueButton";
            b.gameObject.AddComponent<BoxCollider>();
            b.nextState = b.nextState_FirstTimePlayer = GameController.States.SHOWROOM;
        });
        Make<BackAndContinueButton>("Back", o.transform, b =>
        {
            b.tag = "BackButton";
            b.gameObject.AddComponent<BoxCollider>();
            // Back is the only button whose target depends on the player: MAINMENU normally,
            // LOADING for a first-time player.
            b.nextState = GameController.States.MAINMENU;
            b.nextState_FirstTimePlayer = GameController.States.LOADING;
        });
        Home(o.transform);
    }

    /// <summary>What the team buttons and racer spots share: the spotlights, the team texts and the information panel.</summary>
    static void Team(SelectCharacter c, GameObject[] spotLights, UILabel teamName, UILabel racerBio, GameObject information, UILabel portalNumber, Texture[] buttonTextures)
    {
        // The same array and widget instances are assigned to every caller, so nothing here is
        // copied per button.
        c.spotLight = spotLights;
        c.teamNameLabel = teamName;
        c.racerBioLabel = racerBio;
        c.characterInformation = information;
        c.portalNumber2 = portalNumber;
        c.buttonTexture = buttonTextures;
    }
}
