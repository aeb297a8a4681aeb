/*
 * Runs the world buttons and racer pickers of the character stage through static indices shared by
 * every instance: the selected world, the gender, the model index world + 4 * gender into
 * StageState.loadedmodels, and the world chosen before. StartMe seeds these from the character in
 * the current save slot, falling back to Earth and Male, and marks that world's button and racer.
 * A click on a world button (tag Button) swaps the shown pair of models, the labels and the button
 * sprites, then moves the highlight if the world is unlocked. A click on any other instance only
 * moves the racer highlight within the current world. UnselectRacer and SelectRacer toggle a
 * Highlighter outline on models and the name label colors on buttons.
 */
using HighlightingSystem;
using I2.Loc;
using UnityEngine;

public class SelectCharacter : MyMonoBehaviour
{
    public override void StartMe()
    {
        // Unlocked worlds hide the frame and show full color; locked ones show the frame over a
        // gray tint.
        if (CharacterManager.Instance.unlockTable.worlds[(int)this.selectedHomeworld])
        {
            this.frame.GetComponent<UISprite>().enabled = false;
            base.gameObject.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            this.frame.GetComponent<UISprite>().enabled = true;
            base.gameObject.GetComponent<UISprite>().color = Color.gray;
        }
        // Every instance runs this and writes the same statics, since they depend only on the
        // chosen save slot.
        if (SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character != null)
        {
            this.LoadCharacterWorld = SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character.homeworld;
        }
        else
        {
            this.LoadCharacterWorld = GameController.Worlds.Earth;
        }
        if (SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character != null)
        {
            this.LoadCharacterGender = SaverLoader.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Character.gender;
        }
        else
        {
            this.LoadCharacterGender = GameController.Gender.Male;
        }
        SelectCharacter.lastSelectedWorldIndex = (int)this.LoadCharacterWorld;
        SelectCharacter.selectedWorldIndex = (int)this.LoadCharacterWorld;
        SelectCharacter.selectedGenderIndex = (int)this.LoadCharacterGender;
        // With no saved character this gives 0 + 4 * 0 = 0; a saved world 3 with gender 1 gives 3
        // + 4 * 1 = 7.
        SelectCharacter.selectedCharacterIndex = SelectCharacter.selectedWorldIndex + 4 * SelectCharacter.selectedGenderIndex;
        // Only the instance for the saved world shows its racer name, recolors the label for the
        // saved gender and lights a spotlight.
        if (this.LoadCharacterWorld == this.selectedHomeworld)
        {
            this.racerName.SetActive(true);
            if (SelectCharacter.selectedGenderIndex == 0)
            {
                this.racerName_male.color = new Color(0.9647059f, 0.73333335f, 0.18431373f);
            }
            else
            {
                this.racerName_female.color = new Color(0.9647059f, 0.73333335f, 0.18431373f);
            }
            // The serialized bio and team strings are defaults; each of the four worlds in the
            // switch replaces them with localized text.
            this.racerBioLabel.text = this.racerBio;
            this.teamNameLabel.text = this.teamName;
            switch (this.selectedHomeworld)
            {
                case GameController.Worlds.Earth:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM EARTH DESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM EARTH");
                    break;
                case GameController.Worlds.Pirate:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM PIRATEDESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM PIRATE");
                    break;
                case GameController.Worlds.Robot:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM ROBOT DESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM ROBOT");
                    break;
                case GameController.Worlds.Alien:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM ALIEN DESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM ALIEN");
                    break;
            }
            // For worlds 1 and 3 the saved racer stands at the other spot (see StageState's layout).
            this.spotLight[(SelectCharacter.selectedWorldIndex == 1 || SelectCharacter.selectedWorldIndex == 3) ? 1 - SelectCharacter.selectedGenderIndex : SelectCharacter.selectedGenderIndex].SetActive(true);
        }
        // Each instance marks the saved world's slot, not itself, with the selected sprite and no
        // frame; slots is indexed by world, so it needs one entry per world in that order.
        GameObject savedWorldButton = GameObject.Find("NewStageObjects(Clone)").GetComponent<NewStageStateObjects>().slots[(int)this.LoadCharacterWorld].gameObject;
        savedWorldButton.GetComponent<UISprite>().spriteName = savedWorldButton.GetComponent<SelectCharacter>().buttonTexture[1].name;
        savedWorldButton.GetComponent<SelectCharacter>().frame.GetComponent<UISprite>().enabled = false;
        // Stored for the locked-world panel that OnClick fills in.
        this.unlocktime = BalancingController.Instance.UnlockTeam.UnlockTeamPortalsCount[(int)this.selectedHomeworld];
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizeFactor)
    {
    }

    public void OnClick()
    {
        SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
        // The Button tag marks a world button; other instances pick a racer within the already
        // selected world.
        if (base.gameObject.tag == "Button")
        {
            base.GetComponent<UISprite>().color = Color.white;
            // For both genders the previous world's models are pushed 1000 units along local z and
            // this world's are placed at the display spot; clicking the current world again still
            // works, because the second assignment sets the position outright.
            for (int i = 0; i < 2; i++)
            {
                GameObject previousModel = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[SelectCharacter.selectedWorldIndex + 4 * i];
                previousModel.transform.localPosition += new Vector3(0f, 0f, 1000f);
                GameObject model = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[(int)this.selectedHomeworld + 4 * i];
                model.transform.localPosition = new Vector3(0f, 0.1f, 0f);
                model.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            this.racerBioLabel.text = this.racerBio;
            this.teamNameLabel.text = this.teamName;
            switch (this.selectedHomeworld)
            {
                case GameController.Worlds.Earth:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM EARTH DESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM EARTH");
                    break;
                case GameController.Worlds.Pirate:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM PIRATEDESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM PIRATE");
                    break;
                case GameController.Worlds.Robot:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM ROBOT DESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM ROBOT");
                    break;
                case GameController.Worlds.Alien:
                    this.racerBioLabel.text = ScriptLocalization.Get("TEAM ALIEN DESCRIPTION");
                    this.teamNameLabel.text = ScriptLocalization.Get("TEAM ALIEN");
                    break;
            }
            // lastSelectedWorldIndex changes only on a real switch, so UnselectRacer below resets
            // the labels on the button that was left.
            if (SelectCharacter.selectedWorldIndex != (int)this.selectedHomeworld)
            {
                SelectCharacter.lastSelectedWorldIndex = SelectCharacter.selectedWorldIndex;
            }
            // selectedWorldIndex still names the previous world here and is overwritten only after
            // the sprites and frames are updated.
            GameObject previousButton = GameObject.Find("NewStageObjects(Clone)").GetComponent<NewStageStateObjects>().slots[SelectCharacter.selectedWorldIndex].gameObject;
            previousButton.GetComponent<UISprite>().spriteName = previousButton.GetComponent<SelectCharacter>().buttonTexture[0].name;
            previousButton.GetComponent<SelectCharacter>().racerName.SetActive(false);
            // buttonTexture holds the normal (0), selected (1) and hover (2) sprites, as OnHover
            // also shows.
            base.gameObject.GetComponent<UISprite>().spriteName = this.buttonTexture[1].name;
            this.racerName.SetActive(true);
            if (CharacterManager.Instance.unlockTable.worlds[(int)this.selectedHomeworld])
            {
                this.frame.GetComponent<UISprite>().enabled = false;
            }
            else
            {
                // A locked world raises this button to depth 4 and its frame to 5, and shows the
                // unlock panel with the portal count read in StartMe.
                this.frame.GetComponent<UISprite>().enabled = true;
                this.ChangeButtonDepth(4);
                this.characterInformation.SetActive(true);
                this.portalNumber2.text = this.unlocktime.ToString();
            }
            SelectCharacter.selectedWorldIndex = (int)this.selectedHomeworld;
            if (CharacterManager.Instance.unlockTable.worlds[SelectCharacter.selectedWorldIndex])
            {
                this.UnselectRacer(SelectCharacter.selectedCharacterIndex);
                // Worlds 1 and 3 flip the gender, matching the spotlight swap in StartMe: world 1
                // clicked on a gender 0 button gives index 1 + 4 * 1 = 5 and gender index 1.
                if (SelectCharacter.selectedWorldIndex != 0 && SelectCharacter.selectedWorldIndex != 2)
                {
                    SelectCharacter.selectedCharacterIndex = SelectCharacter.selectedWorldIndex + 4 * (1 - (int)this.selectedGender);
                    SelectCharacter.selectedGenderIndex = 1 - (int)this.selectedGender;
                }
                else
                {
                    SelectCharacter.selectedCharacterIndex = SelectCharacter.selectedWorldIndex + 4 * (int)this.selectedGender;
                    SelectCharacter.selectedGenderIndex = (int)this.selectedGender;
                }
                this.SelectRacer(SelectCharacter.selectedCharacterIndex, SelectCharacter.selectedWorldIndex);
                previousButton.GetComponent<SelectCharacter>().frame.GetComponent<UISprite>().enabled = false;
            }
            else
            {
                // For a locked world the highlight stays on the old racer and the previous button
                // shows its frame.
                previousButton.GetComponent<SelectCharacter>().frame.GetComponent<UISprite>().enabled = true;
            }
        }
        else
        {
            // Uses the world already in selectedWorldIndex, not this instance's selectedHomeworld,
            // together with this instance's gender.
            this.UnselectRacer(SelectCharacter.selectedCharacterIndex);
            if (SelectCharacter.selectedWorldIndex != 0 && SelectCharacter.selectedWorldIndex != 2)
            {
                SelectCharacter.selectedCharacterIndex = SelectCharacter.selectedWorldIndex + 4 * (1 - (int)this.selectedGender);
                SelectCharacter.selectedGenderIndex = 1 - (int)this.selectedGender;
            }
            else
            {
                SelectCharacter.selectedCharacterIndex = SelectCharacter.selectedWorldIndex + 4 * (int)this.selectedGender;
                SelectCharacter.selectedGenderIndex = (int)this.selectedGender;
            }
            this.SelectRacer(SelectCharacter.selectedCharacterIndex, SelectCharacter.selectedWorldIndex);
        }
    }

    private void UnselectRacer(int charIndex)
    {
        // A Highlighter is added on first use, so models need not carry one beforehand.
        GameObject model = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[charIndex];
        Highlighter highlighter = model.GetComponent<Highlighter>();
        if (highlighter == null)
        {
            highlighter = model.AddComponent<Highlighter>();
        }
        highlighter.ConstantOff();
        // Labels are reset on the last selected world's button, which may differ from the button
        // SelectRacer then colors.
        GameObject lastButton = GameObject.Find("NewStageObjects(Clone)").GetComponent<NewStageStateObjects>().slots[SelectCharacter.lastSelectedWorldIndex].gameObject;
        lastButton.GetComponent<SelectCharacter>().racerName_male.color = Color.white;
        lastButton.GetComponent<SelectCharacter>().racerName_female.color = Color.white;
    }

    private void SelectRacer(int charIndex, int worldIndex)
    {
        // Both labels go white before the one for selectedGenderIndex is recolored, so exactly one
        // stays colored.
        GameObject button = GameObject.Find("NewStageObjects(Clone)").GetComponent<NewStageStateObjects>().slots[worldIndex].gameObject;
        button.GetComponent<SelectCharacter>().racerName_male.color = Color.white;
        button.GetComponent<SelectCharacter>().racerName_female.color = Color.white;
        if (SelectCharacter.selectedGenderIndex == 0)
        {
            button.GetComponent<SelectCharacter>().racerName_male.color = new Color(0.9647059f, 0.73333335f, 0.18431373f);
        }
        else
        {
            button.GetComponent<SelectCharacter>().racerName_female.color = new Color(0.9647059f, 0.73333335f, 0.18431373f);
        }
        // The spotlight follows this instance's own gender field without the flip, and only this
        // instance's spotLight pair is switched.
        this.spotLight[(int)this.selectedGender].SetActive(true);
        this.spotLight[1 - (int)this.selectedGender].SetActive(false);
        GameObject model = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[charIndex];
        Highlighter highlighter = model.GetComponent<Highlighter>();
        if (highlighter == null)
        {
            highlighter = model.AddComponent<Highlighter>();
        }
        // ConstantOn keeps the outline shown until UnselectRacer calls ConstantOff on the same
        // model.
        highlighter.ConstantOn(new Color(0f, 0.8980392f, 1f, 1f));
    }

    public void OnHover(bool isOver)
    {
        if (base.gameObject.tag == "Button")
        {
            // The selected world's button keeps its selected sprite; only the other world buttons
            // swap between hover and normal.
            if (SelectCharacter.selectedWorldIndex != (int)this.selectedHomeworld)
            {
                if (isOver)
                {
                    base.gameObject.GetComponent<UISprite>().spriteName = this.buttonTexture[2].name;
                }
                else
                {
                    base.gameObject.GetComponent<UISprite>().spriteName = this.buttonTexture[0].name;
                }
            }
        }
    }

    public void ChangeButtonDepth(int newdepth)
    {
        base.gameObject.GetComponent<UISprite>().depth = newdepth;
        // The frame is kept one depth above the button so it draws on top.
        base.gameObject.GetComponent<SelectCharacter>().frame.GetComponent<UISprite>().depth = newdepth + 1;
    }

    public GameController.Worlds selectedHomeworld;
    public GameController.Gender selectedGender;
    /// <summary>
    /// These statics are shared by every SelectCharacter and are rewritten by each StartMe.
    /// </summary>
    public static int selectedCharacterIndex = 0;
    public static int selectedWorldIndex;
    public static int selectedGenderIndex;
    public static int lastSelectedWorldIndex;
    public string racerBio = "Bio:";
    public string teamName = "Teamname";
    public GameObject racerName;
    public UILabel racerName_male;
    public UILabel racerName_female;
    public UILabel teamNameLabel;
    public UILabel racerBioLabel;
    public GameObject frame;
    public GameController.Worlds LoadCharacterWorld;
    public GameController.Gender LoadCharacterGender;
    public Texture[] buttonTexture = new Texture[3];
    public Texture[] frameTexture = new Texture[4];
    public GameObject[] spotLight = new GameObject[2];
    public GameObject characterInformation;
    public int unlocktime;
    public UILabel portalNumber1;
    public UILabel portalNumber2;
}
