/*
 * Persists one of four save slots in PlayerPrefs and moves its data between storage and the game's
 * manager singletons. Every stored value lives under a key built as "Slot_" plus the slot's enum
 * number plus a suffix, so Slot_3 (value 2) writes "Slot_2Studs". Load fills the properties from
 * storage, Activate pushes the loaded status strings into the managers, and Save pulls fresh
 * status strings back from them, computes an unlock percentage and writes everything out. Clear
 * marks the slot empty and deletes its keys. StartMe or Load must run before Save or Clear, since
 * both walk HovercraftConfigurations.
 */
using UnityEngine;
using System;

public class SaveSlot : MyMonoBehaviour {

	/// <summary>
	/// Set only by Load and Clear; Save does not touch it, so it keeps its value until the next
	/// Load or Clear.
	/// </summary>
	private bool isEmpty; 

	public bool IsEmpty{
		get{ return isEmpty;}
        set { isEmpty = value; }
	}

    public enum SaveSlots
    {
        Slot_1,
        Slot_2,
        Slot_3,
        Slot_4
    }
	
	/// <summary>
	/// Chooses the key prefix used by Save and Clear; Load overwrites it with its argument before
	/// reading.
	/// </summary>
	public SaveSlots slot;

    public int Studs { get; set; }
    public HighScores HighScores { get; set; }
    public CharacterConfiguration Character { get; set; }
    public HovercraftConfiguration Hovercraft { get; set; }
	/// <summary>
	/// Created with four entries wherever this class creates it; each non-null entry is stored
	/// under its own numbered key.
	/// </summary>
	public HovercraftConfiguration[] HovercraftConfigurations;
    /// <summary>
    /// Serialized status tables produced and consumed by the manager singletons; an empty string
    /// tells Activate to reset that manager instead of restoring it.
    /// </summary>
    public string AllModulesStatus { get; set; }
    public string AllHovercraftsStatus { get; set; }
    public string AllCharacterStatus { get; set; }
    public string AllWorldStatus { get; set; }
    public string LastPlayedGameTime { get; set; }
    public int UnlockProgress { get; set; }
    public string SurveyStatus { get; set; }
	
	
	public void Save()
	{
		Debug.Log("Save!");

        // The unlock checks run first so that the status strings and unlock tables read below come
        // after them.
        Singleton<WorldController>.Instance.CheckUnlockState();
        Singleton<CharacterManager>.Instance.CheckUnlockState();

        AllModulesStatus = Singleton<ModuleManager>.Instance.getAllModulesStatus();
        AllHovercraftsStatus = Singleton<ModuleManager>.Instance.getAllHovercraftsStatus();
        AllCharacterStatus = Singleton<CharacterManager>.Instance.GetAllCharactersStatus();
        AllWorldStatus = Singleton<WorldController>.Instance.GetAllWorldsStatus();

        // The survey state is stored as whatever SurveyController's ToString returns, and Activate
        // later feeds that same text to SetSurveyInformation.
        SurveyStatus = Singleton<SurveyController>.Instance.ToString();

        // Stored only as display text in local time; nothing here parses it back.
        LastPlayedGameTime = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");
				

        // The progress percentage has three weighted parts: maps worth up to 50 points, level-2
        // modules worth 12.5 per 12 modules and level-3 modules worth 37.5 per 12.
        float numberOfMapsUnlockedCoefficient = 0;
        float numberOfModulesUnlocked2Coefficient = 0;
        float numberOfModulesUnlocked3Coefficient = 0;

        // Index 0 of each world table is not counted; indices 1 to 3 of the two tables give at
        // most six set flags.
        for (int i = 1; i < 4; i++)
        {
            if (Singleton<CharacterManager>.Instance.unlockTable.worlds[i])
                numberOfMapsUnlockedCoefficient++;
            if (Singleton<ModuleManager>.Instance.allHovercraftStatus.worlds[i])
                numberOfMapsUnlockedCoefficient++;
        }

        // Each flag is worth 50/6 points, so six flags give 50 and three give 25.
        numberOfMapsUnlockedCoefficient *= 50 / (6.0f);

        numberOfModulesUnlocked2Coefficient = Singleton<ModuleManager>.Instance.GetNumberOfUnlockedModules(ModuleManager.Levels.LEVEL_2);

        numberOfModulesUnlocked3Coefficient = Singleton<ModuleManager>.Instance.GetNumberOfUnlockedModules(ModuleManager.Levels.LEVEL_3);

        // With 12 modules unlocked at each level these give 12.5 and 37.5, so the three parts add
        // to 100.
        numberOfModulesUnlocked2Coefficient *= 12.5f / (12.0f);
        numberOfModulesUnlocked3Coefficient *= 37.5f / (12.0f);

        float percentage = 
            (numberOfMapsUnlockedCoefficient
            + numberOfModulesUnlocked2Coefficient
            + numberOfModulesUnlocked3Coefficient);

        // Rounds half up by hand: 25 + 4 × 12.5/12 + 2 × 37.5/12 = 35.42 truncates to 35 and stays
        // there, while 35.5 would become 36.
        UnlockProgress = (int)percentage;

        if ((percentage - UnlockProgress) >= 0.5f)
            UnlockProgress += 1;


        // This marker is what Load checks to decide whether the slot holds data.
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "Status", "notEmpty");
        Singleton<SaverLoader>.Instance.SetInt("Slot_" + (int)slot + "Studs", Studs);
        Singleton<SaverLoader>.Instance.SetInt("Slot_" + (int)slot + "UnlockProgress", UnlockProgress);



        // Null objects are skipped, which leaves any value saved earlier under that key in place.
        if (HighScores != null)
            Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "HighScores", HighScores.ToString());


        if (Character != null)
            Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "Character", Character.ToString());


        if (Hovercraft != null)
            Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "Hovercraft", Hovercraft.ToString());

        // Throws if HovercraftConfigurations was never assigned; null entries are skipped the same
        // way as above.
        for (int i = 0; i < HovercraftConfigurations.Length; i++)
        {
            if (HovercraftConfigurations[i] != null)
                Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "HovercraftConfiguration_" + i,HovercraftConfigurations[i].ToString());
        }
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "ModuleTable", AllModulesStatus);
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "CharacterTable", AllCharacterStatus);
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "WorldTable", AllWorldStatus);
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "HovercraftTable", AllHovercraftsStatus);
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "LastPlayedTime", LastPlayedGameTime);
        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "Survey", SurveyStatus);


        // Writes the pending PlayerPrefs changes to disk.
        PlayerPrefs.Save();
	}
	
	/// <summary>
	/// A missing status key or the stored text "empty" both count as an empty slot.
	/// </summary>
	public void Load(SaveSlots slot)
	{
        this.slot = slot;
        if (!PlayerPrefs.HasKey("Slot_" + (int)slot + "Status") || Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Status").Equals("empty"))
		{
			
			// An empty slot gets default values, and its status key is written so later checks
			// find it.
			isEmpty = true;
            Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "Status", "empty");
			
            Studs = 0;
            HighScores = new HighScores();
            Character = null;
            Hovercraft = null;
            AllModulesStatus = AllHovercraftsStatus = AllCharacterStatus = AllWorldStatus = SurveyStatus = LastPlayedGameTime = string.Empty;

            UnlockProgress = 0;

            HovercraftConfigurations = new HovercraftConfiguration[4];

		}
		else
		{
			// Keys are read only when their stored text is longer than one character; for the
			// others the property keeps whatever it held before this call, except HighScores,
			// which gets a fresh default.
			isEmpty = false;
            Studs = Singleton<SaverLoader>.Instance.GetInt("Slot_" + (int)slot + "Studs");
            UnlockProgress = Singleton<SaverLoader>.Instance.GetInt("Slot_" + (int)slot + "UnlockProgress");

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "HighScores") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "HighScores").Length>1)
                HighScores = new HighScores(Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "HighScores")); 
            else
                HighScores = new HighScores();

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "Character") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Character").Length > 1)
                Character = new CharacterConfiguration(Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Character")); 

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "Hovercraft") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Hovercraft").Length > 1)
                Hovercraft = new HovercraftConfiguration(Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Hovercraft")); 

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "ModuleTable") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "ModuleTable").Length > 1)
                AllModulesStatus = Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "ModuleTable", AllModulesStatus);

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "HovercraftTable") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "HovercraftTable").Length > 1)
                AllHovercraftsStatus = Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "HovercraftTable");

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "CharacterTable") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "CharacterTable").Length > 1)
                AllCharacterStatus = Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "CharacterTable");

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "WorldTable") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "WorldTable").Length>1)
                AllWorldStatus = Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "WorldTable");

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "LastPlayedTime") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "LastPlayedTime").Length > 1)
                LastPlayedGameTime = Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "LastPlayedTime");

            if (PlayerPrefs.HasKey("Slot_" + (int)slot + "Survey") && Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Survey").Length > 1)
                SurveyStatus = Singleton<SaverLoader>.Instance.GetString("Slot_" + (int)slot + "Survey");

            // An existing array is reused, so entries with no stored text keep their earlier
            // contents.
            if (HovercraftConfigurations == null)
                HovercraftConfigurations = new HovercraftConfiguration[4];

			for (int i=0; i<HovercraftConfigurations.Length; i++)
			{
                string s = "Slot_" + (int)slot + "HovercraftConfiguration_" + i;
                if (PlayerPrefs.HasKey(s) && Singleton<SaverLoader>.Instance.GetString(s).Length > 1)
                    HovercraftConfigurations[i] = new HovercraftConfiguration(Singleton<SaverLoader>.Instance.GetString(s));
			}
		}
	}
	
	/// <summary>
	/// Marks the slot empty in storage and deletes each of its keys that exists, resetting the
	/// matching property only when its key was present.
	/// </summary>
	public void Clear()
	{
		isEmpty = true;

        Singleton<SaverLoader>.Instance.SetString("Slot_" + (int)slot + "Status", "empty");

        if (PlayerPrefs.HasKey("Slot_"+(int)slot+"Studs"))
		{
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "Studs");
            Studs = 0;
		}

		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"UnlockProgress"))
		{
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "UnlockProgress");
			UnlockProgress = 0;
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"HighScores"))
		{
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "HighScores");
			HighScores = new HighScores();
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"Character"))
		{
			Character = null;
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "Character");
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"Hovercraft"))
		{
			Hovercraft = null;
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "Hovercraft");
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"ModuleTable"))
		{
			AllModulesStatus = string.Empty;
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "ModuleTable");
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"HovercraftTable"))
		{
			AllHovercraftsStatus = string.Empty;
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "HovercraftTable");
		}

		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"CharacterTable"))
		{
			AllCharacterStatus = string.Empty;
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "CharacterTable");
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"WorldTable"))
		{
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "WorldTable");
			AllWorldStatus = string.Empty;
		}
		
		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"LastPlayedTime")){
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "LastPlayedTime");
			LastPlayedGameTime = string.Empty;
		}

		if (PlayerPrefs.HasKey("Slot_"+(int)slot+"Survey")){
            PlayerPrefs.DeleteKey("Slot_" + (int)slot + "Survey");
			SurveyStatus = string.Empty;
		}

		if (HovercraftConfigurations != null)
			HovercraftConfigurations = new HovercraftConfiguration[4];

		// Deletes as many numbered configuration keys as the array holds, four when it is created
		// in this class.
		for (int i=0;i<HovercraftConfigurations.Length;i++)
		{
            string s = "Slot_" + (int)slot + "HovercraftConfiguration_" + i;
            if (PlayerPrefs.HasKey(s))
                PlayerPrefs.DeleteKey(s);
		}

        Debug.Log("clear");
	}
	
	/// <summary>
	/// Pushes each stored status string into its manager; a null or empty string instead resets
	/// that manager and captures its fresh default string, so a later Save writes real tables.
	/// </summary>
	public void Activate()
	{
		if (AllModulesStatus != null && !AllModulesStatus.Equals(string.Empty))
		{
			ModuleManager.Instance.setAllModulesStatus(AllModulesStatus);
		}
		else
		{
			ModuleManager.Instance.Reset();
            AllModulesStatus = ModuleManager.Instance.getAllModulesStatus();
		}
		
		if (AllHovercraftsStatus != null && !AllHovercraftsStatus.Equals(string.Empty))
		{
			ModuleManager.Instance.setAllHovercraftsStatus(AllHovercraftsStatus);
		}
		else
		{
			ModuleManager.Instance.Reset();
            AllHovercraftsStatus = ModuleManager.Instance.getAllHovercraftsStatus();
		}

		if (AllCharacterStatus != null && !AllCharacterStatus.Equals(string.Empty))
		{
			CharacterManager.Instance.SetAllCharactersStatus(AllCharacterStatus);
		}
		else
		{
			CharacterManager.Instance.Reset();
            AllCharacterStatus = CharacterManager.Instance.GetAllCharactersStatus();
		}

		if (AllWorldStatus != null && !AllWorldStatus.Equals(string.Empty))
		{
			WorldController.Instance.SetAllWorldsStatus(AllWorldStatus);
		}
		else
		{
			WorldController.Instance.Reset();
            AllWorldStatus = WorldController.Instance.GetAllWorldsStatus();
		}

		// Survey text restores the survey and then checks it; without text the survey controller
		// is cleared.
		if (SurveyStatus != null && !SurveyStatus.Equals(string.Empty))
		{
			SurveyController.Instance.SetSurveyInformation(SurveyStatus);
            SurveyController.Instance.CheckForSurvey();
		}
		else{
			SurveyController.Instance.Clear();
		}
		
		// Flushes pending PlayerPrefs changes, such as the status key Load writes for an empty
		// slot.
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Gives the status strings and configuration array their defaults so Save and Activate work
	/// even before any Load.
	/// </summary>
	public override void StartMe (){
        AllModulesStatus = string.Empty;
        AllHovercraftsStatus = string.Empty;
        AllCharacterStatus = string.Empty;
        AllWorldStatus = string.Empty;

		HovercraftConfigurations = new HovercraftConfiguration[4];
    }
	public override void UpdateMe (){}
	public override void RenderMe (float sizefactor){
    }
}
