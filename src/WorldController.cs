/*
 * Keeps the unlock state of four worlds, indexed by GameController.Worlds. StartMe snapshots the
 * table as a string, and Reset writes that snapshot back. CheckUnlockState raises flags from the
 * selected slot's high score.
 */
using UnityEngine;

public class WorldController : Singleton<WorldController>
{

	public WorldUnlockTable unlockTable;
		
		
	private string resetString = string.Empty;

	public override void StartMe() {
		resetString = GetAllWorldsStatus();
	}
	
	public bool GetWorldStatus(GameController.Worlds world)
	{
		return unlockTable.worlds[(int) world];
	}
	
	public void CheckUnlockState()
	{
		// Flags are only set, never cleared: a high score of 2 unlocks worlds 0, 1 and 2 and
		// leaves world 3 as it was.
		unlockTable.worlds[0] = true;
		
		if(SaverLoader.Instance.SelectedSlot.HighScores != null)
		{
			if(SaverLoader.Instance.SelectedSlot.HighScores.HighScore >= 1)
			{
				unlockTable.worlds[1] = true;
			}
			
			if(SaverLoader.Instance.SelectedSlot.HighScores.HighScore >= 2)
			{
				unlockTable.worlds[2] = true;
			}

			if(SaverLoader.Instance.SelectedSlot.HighScores.HighScore >= 3)
			{
				unlockTable.worlds[3] = true;
			}
		}
	}
	
	public override void UpdateMe()
	{
	}
	
	public override void RenderMe(float sizefactor)
	{
	}

	public void Reset()
	{
		SetAllWorldsStatus(resetString);
	}

	#region get set
	public string GetAllWorldsStatus()
	{
		return unlockTable.ToString();
	}

	public void SetAllWorldsStatus(string valueString)
	{
		unlockTable.setValues(valueString);
	}
	#endregion
	
}

[System.Serializable]
public class WorldUnlockTable {
	
	public bool[] worlds = new bool[4];
	
	public override string ToString()
	{
		// Gives text such as True-False-False-False, the form setValues parses back.
		return worlds[0] + "-" + worlds[1] + "-" + worlds[2] + "-" + worlds[3];
	}
	
	public void setValues(string valueString)
	{
		// Needs at least four dash-separated parts, each accepted by bool.Parse, or parsing
		// throws.
		string[] values = valueString.Split(new char[]{'-'});
		
		worlds[0] = bool.Parse(values[0]);
		worlds[1] = bool.Parse(values[1]);
		worlds[2] = bool.Parse(values[2]);
		worlds[3] = bool.Parse(values[3]);
	}
}
