/*
 * Handles the hoverboard purchase popup in the showroom. OnBuyHoverboard tries to buy the board at
 * the static SelectHoverboard.selectedHoverboardIndex, and OnClose cancels and restores the
 * showroom to the board at lastSelectedHoverboardIndex. Both methods find the chassis buttons and
 * loaded models by scene object name. Both use the selected index as a GameController.Worlds value
 * and also as an array index, and both hide the UnlockHoverboard panel.
 */
using UnityEngine;

public class BuyHoverboard : MyMonoBehaviour 
{
	public GameObject UnlockHoverboard;

	
	
	public UILabel textContent;
	public UILabel price;
	public Studs studs;
	
	public UISprite backgroundOverlay;
	
	public UISprite leftButton;
	public UISprite rightButton;
	public UISprite okButton;
	
	public UILabel hoverboardName;
	public UILabel hoverboardBio;
	
	public UIProgressBar Booster;
	public UIProgressBar Shield;
	public UIProgressBar Wing;
	
	/// <summary>
	/// World of the board being bought, cast from the selected index in OnBuyHoverboard.
	/// </summary>
	private GameController.Worlds curworld;
	
	/// <summary>
	/// Raw stats of the restored board; OnClose divides them by the showroom maxima to fill the
	/// bars.
	/// </summary>
	private float baseBoosterValue;
	private float baseShieldValue;
	private float baseWingValue;
		
	public override void StartMe () 
	{
	}
	
	public override void UpdateMe ()
	{
		
	}
	
	public override void RenderMe (float sizefactor)
	{
		
	}
	
	public void OnBuyHoverboard()
	{
		curworld = (GameController.Worlds)SelectHoverboard.selectedHoverboardIndex;
		// When the board costs more than the player has, only the chassis button is tinted white
		// and nothing is bought.
		if(Singleton<ModuleManager>.Instance.GetHovercraftStatus(curworld) == ModuleManager.HovercraftStatus.TOO_EXPENSIVE)
		{
			GameObject chassisToUnlock = GameObject.Find("NewShowroomObjects(Clone)").GetComponent<NewShowroomStateObjects>().selectChassis[SelectHoverboard.selectedHoverboardIndex].gameObject;
			chassisToUnlock.gameObject.GetComponent<UISprite>().color = Color.white;
		}
		else if(Singleton<ModuleManager>.Instance.GetHovercraftStatus(curworld) == ModuleManager.HovercraftStatus.BUYABLE)
		{
			Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.BUY);
			GameObject chassisToUnlock = GameObject.Find("NewShowroomObjects(Clone)").GetComponent<NewShowroomStateObjects>().selectChassis[SelectHoverboard.selectedHoverboardIndex].gameObject;
			chassisToUnlock.gameObject.GetComponent<UISprite>().spriteName = chassisToUnlock.GetComponent<SelectHoverboard>().buttonTexture[1].name;
			chassisToUnlock.GetComponent<SelectHoverboard>().frame.GetComponent<UISprite>().enabled = false;
			chassisToUnlock.gameObject.GetComponent<UISprite>().color = Color.white;
			chassisToUnlock.GetComponent<SelectHoverboard>().studs.gameObject.SetActive(false);
			chassisToUnlock.GetComponent<SelectHoverboard>().ChangeButtonDepth(0);
			
			// The status flag is written after the purchase call, and the studs label and the save
			// run last so both reflect the purchase.
			Singleton<ModuleManager>.Instance.BuyHovercraftModel(curworld);
			Singleton<ModuleManager>.Instance.allHovercraftStatus.worlds[SelectHoverboard.selectedHoverboardIndex] = true;
			
			
			
			studs.updateStuds(SaverLoader.Instance.SelectedSlot.Studs);
			
			SaverLoader.Instance.SelectedSlot.Save();
		}
		
		// Reached for every status, including ones that match neither branch, so the popup always
		// closes.
		UnlockHoverboard.gameObject.SetActive(false);
		
		
		
		
	}
	
	public void OnClose()
	{
		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
		okButton.gameObject.SetActive(false);
		leftButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(true);


		UnlockHoverboard.gameObject.SetActive(false);
		
		// The board the player was looking at goes back to gray with its first texture, and the
		// previous board gets its second texture again.
		GameObject prevSelectHoverboard = GameObject.Find("NewShowroomObjects(Clone)").GetComponent<NewShowroomStateObjects>().selectChassis[SelectHoverboard.selectedHoverboardIndex].gameObject;
		prevSelectHoverboard.GetComponent<SelectHoverboard>().ChangeButtonDepth(0);
		prevSelectHoverboard.GetComponent<UISprite>().color = Color.gray;
		
		prevSelectHoverboard.gameObject.GetComponent<UISprite>().spriteName = prevSelectHoverboard.gameObject.GetComponent<SelectHoverboard>().buttonTexture[0].name;
		
		GameObject newSelectHoverboard = GameObject.Find("NewShowroomObjects(Clone)").GetComponent<NewShowroomStateObjects>().selectChassis[SelectHoverboard.lastSelectedHoverboardIndex].gameObject;
		newSelectHoverboard.gameObject.GetComponent<UISprite>().spriteName = newSelectHoverboard.GetComponent<SelectHoverboard>().buttonTexture[1].name;
		
		
		GameObject oldCraftModel = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[SelectHoverboard.selectedHoverboardIndex];
		// Shifts the cancelled model 1000 units along local z; the restored model is then placed
		// at (0.7, 0, 0).
		oldCraftModel.transform.localPosition += new Vector3(0,0,1000);
		
		GameObject newCraftModel = GameObject.Find("State_Showroom(Clone)").GetComponent<ShowroomState>().loadedmodels[SelectHoverboard.lastSelectedHoverboardIndex];
		newCraftModel.transform.localPosition = new Vector3(0.7f,0,0);
		
		
		baseBoosterValue = newCraftModel.GetComponent<HovercraftModel>().Booster;
		baseShieldValue = newCraftModel.GetComponent<HovercraftModel>().Shield;
		baseWingValue = newCraftModel.GetComponent<HovercraftModel>().Wing;
		
		// Bar values are fractions of the showroom maximum: a Booster of 6 with a maximum of 10
		// fills 0.6 of the bar.
		Booster.value = baseBoosterValue/ShowroomState.maxBoosterValue;
		Shield.value = baseShieldValue/ShowroomState.maxShieldValue;
		Wing.value = baseWingValue/ShowroomState.maxWingValue;
		
		hoverboardName.text = newSelectHoverboard.GetComponent<SelectHoverboard>().hovercraftName;
		hoverboardBio.text = newSelectHoverboard.GetComponent<SelectHoverboard>().hovercraftBio;
		
		// For the four listed worlds, the component's name and bio are replaced by localized
		// strings; any other value keeps the component text.
		switch((GameController.Worlds)SelectHoverboard.lastSelectedHoverboardIndex) {
		case GameController.Worlds.Earth:
			hoverboardName.text = I2.Loc.ScriptLocalization.Get("EARTH BOARD");
			hoverboardBio.text = I2.Loc.ScriptLocalization.Get("EARTH DESCRIPTION");
			break;
		case GameController.Worlds.Pirate:
			hoverboardName.text = I2.Loc.ScriptLocalization.Get("PIRATE BOARD");
			hoverboardBio.text = I2.Loc.ScriptLocalization.Get("PIRATE DESCRIPTION");
			break;
		case GameController.Worlds.Robot:
			hoverboardName.text = I2.Loc.ScriptLocalization.Get("ROBOT BOARD");
			hoverboardBio.text = I2.Loc.ScriptLocalization.Get("ROBOT DESCRIPTION");
			break;
		case GameController.Worlds.Alien:
			hoverboardName.text = I2.Loc.ScriptLocalization.Get("ALIEN BOARD");
			hoverboardBio.text = I2.Loc.ScriptLocalization.Get("ALIEN DESCRIPTION");
			break;
		}
		
		// Runs last because the code above still needs the old selected index to find the board
		// being cancelled.
		SelectHoverboard.selectedHoverboardIndex = SelectHoverboard.lastSelectedHoverboardIndex;
		
	}
	
}
