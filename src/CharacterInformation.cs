/*
 * Closes the racer information panel and moves the stage highlight. The slot at selectedWorldIndex
 * is dimmed and its models pushed back, and the slot at lastSelectedWorldIndex is highlighted and
 * its models shown. The panel labels are refilled with that team's localized text, and
 * selectedWorldIndex takes the new value. Objects are looked up by clone name on every call, so
 * the NewStageObjects and State_Stage instances must exist.
 */
using UnityEngine;

public class CharacterInformation : MyMonoBehaviour
{
	public GameObject characterInformation;
	public UILabel racerNameLabel;
	public UILabel teamNameLabel;
	public UILabel racerBioLabel;
	

	
	public override void StartMe ()
	{
	
	}

	public override void UpdateMe ()
	{

	}

	public override void RenderMe (float sizefactor)
	{

	}

	public void OnClose()
	{
		SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);
		characterInformation.SetActive(false);
		
		// Despite the variable name, this is the slot at selectedWorldIndex, the team being left.
		var lastSelectedSlot = GameObject.Find("NewStageObjects(Clone)").GetComponent<NewStageStateObjects>().slots[SelectCharacter.selectedWorldIndex].gameObject;
		lastSelectedSlot.GetComponent<SelectCharacter>().ChangeButtonDepth(0);
		lastSelectedSlot.gameObject.GetComponent<UISprite>().spriteName = lastSelectedSlot.gameObject.GetComponent<SelectCharacter>().buttonTexture[0].name;
		lastSelectedSlot.GetComponent<SelectCharacter>().frame.GetComponent<UISprite>().enabled = true;
		lastSelectedSlot.gameObject.GetComponent<UISprite>().color = Color.gray;
		lastSelectedSlot.GetComponent<SelectCharacter>().racerName.SetActive(false);
		
		var currentSelectedSlot = GameObject.Find("NewStageObjects(Clone)").GetComponent<NewStageStateObjects>().slots[SelectCharacter.lastSelectedWorldIndex].gameObject;
		currentSelectedSlot.gameObject.GetComponent<UISprite>().spriteName = currentSelectedSlot.GetComponent<SelectCharacter>().buttonTexture[1].name;
		currentSelectedSlot.GetComponent<SelectCharacter>().frame.GetComponent<UISprite>().enabled = false;
		currentSelectedSlot.GetComponent<SelectCharacter>().racerName.SetActive(true);
		
		// loadedmodels holds two racers per world, four entries apart, so world 1 uses entries 1
		// and 5.
		for(int i = 0; i < 2; i++)
		{
		var lastSelectedCharacter = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[SelectCharacter.selectedWorldIndex + (4 * i)];
		// The offset is added, so a model left twice ends up 2000 units back.
		lastSelectedCharacter.transform.localPosition += new Vector3(0,0,1000);
		
		var currentSelectedCharacter = GameObject.Find("State_Stage(Clone)").GetComponent<StageState>().loadedmodels[SelectCharacter.lastSelectedWorldIndex+ (4 * i)];
		currentSelectedCharacter.transform.localPosition = new Vector3(0,0.1f,0);
		currentSelectedCharacter.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		}
		
		
		
		
		// Slot text is the default, and the switch below overrides it for the four named worlds.
		racerBioLabel.text = currentSelectedSlot.GetComponent<SelectCharacter>().racerBio;
		teamNameLabel.text = currentSelectedSlot.GetComponent<SelectCharacter>().teamName;
		
		switch((GameController.Worlds)SelectCharacter.lastSelectedWorldIndex)
		{
			case(GameController.Worlds.Earth):
			{
				racerBioLabel.text = I2.Loc.ScriptLocalization.Get("TEAM EARTH DESCRIPTION");
				teamNameLabel.text = I2.Loc.ScriptLocalization.Get("TEAM EARTH");
				break;
			}
			case(GameController.Worlds.Pirate):
			{
				racerBioLabel.text = I2.Loc.ScriptLocalization.Get("TEAM PIRATEDESCRIPTION");
				teamNameLabel.text = I2.Loc.ScriptLocalization.Get("TEAM PIRATE");
				break;
			}
			case(GameController.Worlds.Robot):
			{
				racerBioLabel.text = I2.Loc.ScriptLocalization.Get("TEAM ROBOT DESCRIPTION");
				teamNameLabel.text = I2.Loc.ScriptLocalization.Get("TEAM ROBOT");
				break;
			}
			case(GameController.Worlds.Alien):
			{
				racerBioLabel.text = I2.Loc.ScriptLocalization.Get("TEAM ALIEN DESCRIPTION");
				teamNameLabel.text = I2.Loc.ScriptLocalization.Get("TEAM ALIEN");
				break;
			}
		
		}
		
		SelectCharacter.selectedWorldIndex = SelectCharacter.lastSelectedWorldIndex;		
	}
}
