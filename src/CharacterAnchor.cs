/*
 * When started, spawns the stage character for the configured world and gender and attaches it
 * under this transform at zero local offset, unit scale and identity rotation.
 */
using UnityEngine;

public class CharacterAnchor : MyMonoBehaviour
{
	public GameController.Worlds characterToAdd;
	public GameController.Gender characterGenderToAdd;
	
	
	public override void StartMe()
	{
		StageCharacter stageCharacter = CharacterManager.Instance.GetStageCharacter(characterToAdd,characterGenderToAdd);
		stageCharacter.transform.parent = this.transform;
		stageCharacter.transform.localPosition = Vector3.zero;
		stageCharacter.transform.localScale = Vector3.one;
		stageCharacter.transform.localRotation = Quaternion.identity;
	}
	
	public override void UpdateMe()
	{

	}
	
	public override void RenderMe(float sizefactor)
	{
		
	}
}
