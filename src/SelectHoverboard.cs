/*
 * Drives one hoverboard selector button per world in the showroom, with the shown board kept in
 * the static selectedHoverboardIndex that every instance shares. StartMe seeds that index from the
 * saved slot's hovercraft homeworld and grays and frames locked boards with their price. It also
 * fills the name and bio labels on the matching button, computes the stat maxima and marks the
 * selected button's sprite. OnClick swaps the displayed model and button sprites, opens the unlock
 * popup for a locked board in a buy or not-enough-studs form, then records the new index and
 * updates the stat bars and labels. OnHover changes only unselected buttons' sprites.
 */
using UnityEngine;
using SmartLocalization;

public class SelectHoverboard : MyMonoBehaviour {
    public GameController.Worlds selectedHomeworld;
	/// <summary>
	/// Indices used: 0 normal, 1 selected, 2 hovered.
	/// </summary>
	public Texture[] buttonTexture = new Texture[3];
	public Texture[] frameTexture = new Texture[4];
	/// <summary>
	/// Holds a world index that also indexes loadedmodels and the selectChassis array, so it must
	/// stay within both.
	/// </summary>
	public static int selectedHoverboardIndex = 0;
    /// <summary>
    /// Takes the previous index only when a click changes the selection.
    /// </summary>
    public static int lastSelectedHoverboardIndex = 0;
    public GameObject frame;
	public GameObject studs;
	public GameObject studscount;
    public UISprite coin;
    public UIProgressBar boosterProgressBar;
    public UIProgressBar shieldProgressBar;
    public UIProgressBar wingProgressBar;
	public GameObject UnlockPopUp;

    public UILabel hovercraftNameLabel;
    public UILabel hovercraftBioLabel;
    public string hovercraftName="Name: ";
    public string hovercraftBio="Bio:";

    /// <summary>
    /// Filled in OnClick from the clicked board's HovercraftModel.
    /// </summary>
    private float baseBoosterValue;
    private float baseShieldValue;
    private float baseWingValue;

    /// <summary>
    /// Computed in StartMe and used as divisors for the stat bars.
    /// </summary>
    private float maxBoosterValue;
    private float maxShieldValue;
    private float maxWingValue;

	public override void StartMe() {

        // Reads the save slot chosen by NewLoadSlot.selectedslot; with no saved hovercraft, the
        // index falls back to 0.
        if (Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Hovercraft != null)
        {
            selectedHoverboardIndex = (int)Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Hovercraft.homeworld;
        }
        else
        {
            selectedHoverboardIndex = 0;
        }
        // Every instance's StartMe rewrites both statics with the same slot-derived value.
        lastSelectedHoverboardIndex = selectedHoverboardIndex;


        // worlds holds an unlock flag per world index. Unlocked boards get white and no frame;
        // locked ones get gray, the frame and the hovercraft price.
        if (Singleton<ModuleManager>.Instance.allHovercraftStatus.worlds[(int)selectedHomeworld] == true)
        {
            frame.GetComponent<UISprite>().enabled = false;
            gameObject.GetComponent<UISprite>().color = Color.white;

        }
        else
        {
            frame.GetComponent<UISprite>().enabled = true;
            gameObject.GetComponent<UISprite>().color = Color.gray;
            studscount.GetComponent<UILabel>().text = Singleton<BalancingController>.Instance.prices.hovercraft.ToString();
        }

        // Only the button for the saved board fills the labels, and the placeholder text stays for
        // a world not handled in the switch.
        if (selectedHoverboardIndex == (int)selectedHomeworld)
        {
            hovercraftNameLabel.text = hovercraftName;
            hovercraftBioLabel.text = hovercraftBio;

            switch (selectedHomeworld)
            {
                case (GameController.Worlds.Earth):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("EARTH BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("EARTH DESCRIPTION");
                    break;
                case (GameController.Worlds.Pirate):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("PIRATE BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("PIRATE DESCRIPTION");
                    break;
                case (GameController.Worlds.Robot):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("ROBOT BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("ROBOT DESCRIPTION");
                    break;
                case (GameController.Worlds.Alien):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("ALIEN BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("ALIEN DESCRIPTION");
                    break;

            }

        }

        // Each maximum is six level-3 modules plus the largest base value among the four boards.
        // For example, a level-3 booster of 10 and bases of 20, 25, 15 and 30 give 6 × 10 + 30 =
        // 90, so a board with base 25 fills 25 / 90 ≈ 0.28 of the booster bar.
        maxBoosterValue = Singleton<BalancingController>.Instance.moduleValues.level3BoosterValue * 6
            + Mathf.Max(Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftBoosterValue
                , Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftBoosterValue
                , Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftBoosterValue
                , Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftBoosterValue);

        maxShieldValue = Singleton<BalancingController>.Instance.moduleValues.level3ShieldValue * 6
            + Mathf.Max(Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftShieldValue
                , Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftShieldValue
                , Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftShieldValue
                , Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftShieldValue);

        maxWingValue = Singleton<BalancingController>.Instance.moduleValues.level3WingValue * 6
            + Mathf.Max(Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftWingValue
                , Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftWingValue
                , Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftWingValue
                , Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftWingValue);

        // Every instance runs this and marks the saved board's button as selected; indexing
        // selectChassis by world index relies on that array being ordered by world.
        GameObject go = GameObject.Find("NewShowroomObjects(Clone)").GetComponent<NewShowroomStateObjects>().selectChassis[selectedHoverboardIndex].gameObject;
        go.gameObject.GetComponent<UISprite>().spriteName = go.GetComponent<SelectHoverboard>().buttonTexture[1].name;
	}
	
	/// <summary>
	/// Nothing runs per frame.
	/// </summary>
	public override void UpdateMe() {}
	
	public override void RenderMe(float sizeFactor) {}

	public void OnClick () {
      	Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

        // The click sound plays for any tag, but only Button-tagged objects change the selection.
        if (this.gameObject.tag == "Button")
        {
		
          
            // Moves the currently shown model 1000 units along z; when the same button is clicked
            // again, the absolute position set next overrides this shift.
            GameObject go = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[selectedHoverboardIndex];
            go.transform.localPosition += new Vector3(0f, 0, 1000f);

            GameObject go1 = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[(int)selectedHomeworld];
            // Places this board's model at a fixed local position rather than restoring a saved
            // one.
            go1.transform.localPosition = new Vector3(0.7f, 0f, 0f);

            // The index still holds the old value here, since the static is updated further down.
            if (selectedHoverboardIndex != (int)selectedHomeworld)
                lastSelectedHoverboardIndex = selectedHoverboardIndex;

            // Restores the previously selected button to the normal sprite and shows its frame
            // only if that board is locked; both branches make it white.
            GameObject HB                                      = GameObject.Find("NewShowroomObjects(Clone)").GetComponent<NewShowroomStateObjects>().selectChassis[selectedHoverboardIndex].gameObject;
            HB.gameObject.GetComponent<UISprite>().spriteName  = HB.gameObject.GetComponent<SelectHoverboard>().buttonTexture[0].name;
            
            // This button turns white even when locked, though StartMe grayed it.
            gameObject.GetComponent<UISprite>().color          = Color.white;
            if (Singleton<ModuleManager>.Instance.allHovercraftStatus.worlds[selectedHoverboardIndex] == true)
            {
                HB.GetComponent<SelectHoverboard>().frame.GetComponent<UISprite>().enabled = false;
                HB.gameObject.GetComponent<UISprite>().color                                = Color.white;
            }
            else
            {
                HB.GetComponent<SelectHoverboard>().frame.GetComponent<UISprite>().enabled = true;
                HB.gameObject.GetComponent<UISprite>().color                                = Color.white;
            }
      
            gameObject.GetComponent<UISprite>().spriteName = buttonTexture[1].name;

            // An unlocked board hides the popup; a locked one shows it in one of two forms.
            if (Singleton<ModuleManager>.Instance.allHovercraftStatus.worlds[(int)selectedHomeworld] == true)
                UnlockPopUp.SetActive(false);
            else
            {
                UnlockPopUp.SetActive(true);

                // Equal counts suffice: 500 studs against a price of 500 gives the buy offer.
                if (Singleton<SaverLoader>.Instance.SelectedSlot.Studs >= Singleton<BalancingController>.Instance.prices.hovercraft)
                {

                    UnlockPopUp.GetComponent<BuyHoverboard>().price.text = Singleton<BalancingController>.Instance.prices.hovercraft.ToString();
                    // Raises this button to depth 4 and its frame, count and coin to 5.
                    ChangeButtonDepth(4);

                    UnlockPopUp.GetComponent<BuyHoverboard>().textContent.fontSize = 35;
                    // The English literal is replaced at once by the localized string, as are the
                    // button captions below.
                    UnlockPopUp.GetComponent<BuyHoverboard>().textContent.text = "Would you like to buy this hoverboard?";
                    UnlockPopUp.GetComponent<BuyHoverboard>().textContent.text = I2.Loc.ScriptLocalization.Get("BUY HOVERBOARD");

                   
                    UnlockPopUp.GetComponent<BuyHoverboard>().leftButton.GetComponentInChildren<UILabel>().text = "No";
                    UnlockPopUp.GetComponent<BuyHoverboard>().leftButton.GetComponentInChildren<UILabel>().text = I2.Loc.ScriptLocalization.Get("NO");

                    UnlockPopUp.GetComponent<BuyHoverboard>().rightButton.GetComponentInChildren<UILabel>().text = "Yes";
                    UnlockPopUp.GetComponent<BuyHoverboard>().rightButton.GetComponentInChildren<UILabel>().text = I2.Loc.ScriptLocalization.Get("YES");
                }
                else
                {
                    UnlockPopUp.GetComponent<BuyHoverboard>().price.text = Singleton<BalancingController>.Instance.prices.hovercraft.ToString();

                    UnlockPopUp.GetComponent<BuyHoverboard>().textContent.fontSize = 30;
                    UnlockPopUp.GetComponent<BuyHoverboard>().textContent.text = "You need to collect more Studs!";
                    UnlockPopUp.GetComponent<BuyHoverboard>().textContent.text = I2.Loc.ScriptLocalization.Get("COLLECT STUDS");

                    // Without enough studs, the yes and no buttons are hidden and only the OK
                    // button is offered.
                    UnlockPopUp.GetComponent<BuyHoverboard>().leftButton.gameObject.SetActive(false);
                    UnlockPopUp.GetComponent<BuyHoverboard>().rightButton.gameObject.SetActive(false);
                    UnlockPopUp.GetComponent<BuyHoverboard>().okButton.gameObject.SetActive(true);
                    ChangeButtonDepth(4);
                }
            }

            // Only now does the static index move to this board, after the earlier steps used the
            // previous value.
            selectedHoverboardIndex = (int)selectedHomeworld;
            GameObject go2 = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[(int)selectedHomeworld];
            // Base stats come from the HovercraftModel on the loaded model, and each bar shows the
            // base divided by the StartMe maximum.
            baseBoosterValue = go2.GetComponent<HovercraftModel>().Booster;
            baseShieldValue = go2.GetComponent<HovercraftModel>().Shield;
            baseWingValue = go2.GetComponent<HovercraftModel>().Wing;

            boosterProgressBar.value = baseBoosterValue / maxBoosterValue;
            shieldProgressBar.value = baseShieldValue / maxShieldValue;
            wingProgressBar.value = baseWingValue / maxWingValue;

            // Placeholders are set first and then overwritten for the four named worlds.
            hovercraftNameLabel.text = hovercraftName;
            hovercraftBioLabel.text = hovercraftBio;

            switch (selectedHomeworld)
            {
                case (GameController.Worlds.Earth):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("EARTH BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("EARTH DESCRIPTION");
                    break;
                case (GameController.Worlds.Pirate):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("PIRATE BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("PIRATE DESCRIPTION");
                    break;
                case (GameController.Worlds.Robot):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("ROBOT BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("ROBOT DESCRIPTION");
                    break;
                case (GameController.Worlds.Alien):
                    hovercraftNameLabel.text = I2.Loc.ScriptLocalization.Get("ALIEN BOARD");
                    hovercraftBioLabel.text = I2.Loc.ScriptLocalization.Get("ALIEN DESCRIPTION");
                    break;

            }

        }
    }

    /// <summary>
    /// The selected button keeps its selected sprite; the others switch between hover and normal
    /// sprites.
    /// </summary>
    public void OnHover(bool isOver)
    {
        if (selectedHoverboardIndex != (int)selectedHomeworld)
        {
            if (isOver)
            {
                 gameObject.GetComponent<UISprite>().spriteName = buttonTexture[2].name;
            }
            else
            {
                 gameObject.GetComponent<UISprite>().spriteName = buttonTexture[0].name;
            }
        }
    }
	
	/// <summary>
	/// Puts the frame, price label and coin one level above the button so they draw over it.
	/// </summary>
	public void ChangeButtonDepth(int newdepth)
	{
        gameObject.GetComponent<UISprite>().depth=newdepth;
		gameObject.GetComponent<SelectHoverboard>().frame.GetComponent<UISprite>().depth=newdepth+1;
		gameObject.GetComponent<SelectHoverboard>().studscount.GetComponent<UILabel>().depth=newdepth+1;
		gameObject.GetComponent<SelectHoverboard>().coin.depth=newdepth+1;
	}
}
