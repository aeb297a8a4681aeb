/*
 * Tracks which of four worlds' characters are unlocked and creates character prefabs.
 * CheckUnlockState unlocks world 0 always and worlds 1–3 when the selected save slot's high score
 * reaches the balancing thresholds. StartMe snapshots the unlock string for Reset and the unlock
 * count for NewCharacterUnlocked. Prefab lookups index a flat array by world and gender.
 */
using UnityEngine;

public class CharacterManager : Singleton<CharacterManager>
{
    public Character[] characterPrefabs;
    public StageCharacter[] stageCharacterPrefabs;

    public CharacterUnlockTable unlockTable;
    public int lastCharacterUnlocked;
    string resetString = string.Empty;

    public int CharactersUnlocked()
    {
        // Each world's enum integer value indexes the four-entry unlock array.
        int unlocks = 0;
        if (GetCharacterStatus(GameController.Worlds.Alien)) { unlocks++; }
        if (GetCharacterStatus(GameController.Worlds.Earth)) { unlocks++; }
        if (GetCharacterStatus(GameController.Worlds.Robot)) { unlocks++; }
        if (GetCharacterStatus(GameController.Worlds.Pirate)) { unlocks++; }
        return unlocks;
    }

    public override void StartMe()
    {
        // Reset later restores exactly this snapshot.
        resetString = GetAllCharactersStatus();
        lastCharacterUnlocked = CharactersUnlocked();
    }

    public override void UpdateMe() {

    }

    public override void RenderMe(float sizefactor) {

    }

    public bool NewCharacterUnlocked()
    {

        // Reports each rise only once: the count is stored, so a second call returns false until
        // another character unlocks.
        if (lastCharacterUnlocked < CharactersUnlocked())
        {
            lastCharacterUnlocked = CharactersUnlocked();
            return true;
        }
        return false;

    }

    public void CheckUnlockState() {
        // This method only sets flags to true and never clears them.
        unlockTable.worlds[0] = true;
        if (Singleton<SaverLoader>.Instance.SelectedSlot.HighScores != null) {
            // Thresholds are read from indices 1–3; index 0 is not consulted.
            if (Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore >= Singleton<BalancingController>.Instance.UnlockTeam.UnlockTeamPortalsCount[1]) {
                unlockTable.worlds[1] = true;
            }
            if (Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore >= Singleton<BalancingController>.Instance.UnlockTeam.UnlockTeamPortalsCount[2]) {
                unlockTable.worlds[2] = true;
            }
            if (Singleton<SaverLoader>.Instance.SelectedSlot.HighScores.HighScore >= Singleton<BalancingController>.Instance.UnlockTeam.UnlockTeamPortalsCount[3]) {
                unlockTable.worlds[3] = true;
            }
        }
    }

    public Character GetCharacter(GameController.Worlds world, GameController.Gender gender) {
        if (Singleton<Character>.hasInstance)
            Destroy(Singleton<Character>.Instance);

        // Index is world + gender × (number of Worlds values − 1). For example, with five Worlds
        // values, world 2 and gender 1 give 2 + 1 × 4 = 6.
        return Instantiate(characterPrefabs[(int)world + (int)gender * (System.Enum.GetValues(typeof(GameController.Worlds)).Length-1)]) as Character;
    }

    public Character GetCharacter(int characterIndex) {
        if (Singleton<Character>.hasInstance)
            Destroy(Singleton<Character>.Instance);

        return Instantiate(characterPrefabs[characterIndex]) as Character;
    }

    public StageCharacter GetStageCharacter(GameController.Worlds world, GameController.Gender gender) {
        // Uses the same indexing as GetCharacter but destroys nothing first.
        return Instantiate(stageCharacterPrefabs[(int)world + (int)gender * (System.Enum.GetValues(typeof(GameController.Worlds)).Length - 1)]) as StageCharacter;
    }

    public bool GetCharacterStatus(GameController.Worlds world) {
        // Throws for any world whose integer value is 4 or more.
        return unlockTable.worlds[(int)world];
    }

    public bool GetCharacterStatus(Character character) {
        return GetCharacterStatus(character.homeworld);
    }

    public bool GetCharacterStatus(StageCharacter character) {
        return GetCharacterStatus(character.homeworld);
    }

    public string GetAllCharactersStatus() {
        return unlockTable.ToString();
    }

    public void SetAllCharactersStatus(string valueString) {
        unlockTable.setValues(valueString);
    }

    public void Reset() {
        SetAllCharactersStatus(resetString);
    }
}

[System.Serializable]
public class CharacterUnlockTable
{

    public bool[] worlds = new bool[4];

    public override string ToString()
    {
        // Yields text like "True-False-False-False", which setValues parses back.
        return worlds[0] + "-" +
				worlds[1] + "-" +
				worlds[2] + "-" +
				worlds[3]
              ;
    }

    public void setValues(string valueString)
    {
        // Needs at least four '-'-separated parts; bool.Parse ignores case but throws on anything
        // other than true or false.
        string[] values = valueString.Split("-"[0]);

        worlds[0] = bool.Parse(values[0]);
        worlds[1] = bool.Parse(values[1]);
        worlds[2] = bool.Parse(values[2]);
        worlds[3] = bool.Parse(values[3]);
 
    }
}
