/*
 * Builds the save-slot selection screen from the four SaverLoader slots. Initialization
 * instantiates the menu objects, render settings and sounds. Starting clears incomplete slots,
 * then copies each slot's score, studs, unlock progress and last play time into a PlayerInfo and
 * into the matching menu slot. It also loads a spinning hovercraft, with its pilot on it, for each
 * non-empty slot. Running shows the 3D UI layer, fills the labels from slot 1 and swaps the
 * background music. If all four slots are empty, the atomic update selects slot 1, flags a
 * first-time player and jumps to STAGE.
 */
using UnityEngine;
using System.Collections;

public class LoadingState : GameState {

    /// <summary>
    /// Snapshot of the save slots, rebuilt on every start; index i matches SaverLoader.AllSlots[i].
    /// </summary>
    public PlayerInfo[] allSlots = new PlayerInfo[4];
    /// <summary>
    /// Board objects per slot index, read at indices 0 to 3, so the array needs at least four
    /// entries. A non-null entry is kept and not reloaded. Destroyed entries compare equal to null
    /// under Unity's equality, so a later start reloads them.
    /// </summary>
    public GameObject[]           loadedmodels;
    /// <summary>
    /// Pilot objects per slot index, parented to the board with the same index once placed.
    /// </summary>
    public GameObject[]           loadedCharacters;
    /// <summary>
    /// Static, so it survives leaving this state. Start resets it to false, and it becomes true
    /// only when every slot is empty.
    /// </summary>
    private static bool firstTimePlayer = false;
    
    public static bool FirstTimePlayer
    {
        set
        {
            firstTimePlayer = value;
        }
        get
        {
            return firstTimePlayer;
        }
    }

    public LoadingMenuObjects stateObjectPrefab;
    public LoadingMenuObjects stateObjects;

    public RenderSettingsController rendererSetting;
    public RenderSettingsController renderSettingPrefab;

    public GameObject   HighScore;
    public GameObject   StudsNumber;
    public GameObject   SlotName;


    public SoundsHolder soundsPrefab;
    private SoundsHolder sounds;

    /// <summary>
    /// Per-slot values copied from the save data. highScore stays 0 when a slot has no HighScores
    /// record.
    /// </summary>
    public class PlayerInfo {
        public int highScore;
        public int totalStuds;
        public int unlockProgress;
        public string lastTimePlay;
    }

    private GameObject MainCamera = null;

    /// <summary>
    /// The zero-second wait only makes this a coroutine that yields once after creating its
    /// objects.
    /// </summary>
    protected override IEnumerator InitializeMeImplementation() {

        this.stateObjects = (LoadingMenuObjects)Object.Instantiate(this.stateObjectPrefab);
        this.rendererSetting = (RenderSettingsController)Object.Instantiate(this.renderSettingPrefab);
        Singleton<GameCamera>.Instance.MyCamera.backgroundColor = Color.black;
        this.MainCamera = GameObject.Find("Main Camera(Clone)");
        this.sounds = (SoundsHolder)Object.Instantiate(this.soundsPrefab);
        yield return new WaitForSeconds(0.0f);
    }

    public override void StartMeImplementation() {
        // Hides the 3D UI layer from the state camera until RunImplementation sets the bit again.
        // For example, if that layer were 8, this clears mask bit 256.
        stateObjects.stateCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("3D UI"));

        LoadingState.FirstTimePlayer = false;

        Singleton<GameCamera>.Instance.MyCamera.clearFlags = CameraClearFlags.SolidColor;
        Singleton<GameCamera>.Instance.MyCamera.backgroundColor = Color.black;

        this.rendererSetting.SetValues();

        // GameObject.Find returns active objects only. These labels are written in
        // RunImplementation, so they must be present and active at start.
        this.HighScore = GameObject.Find("HighScore");
        this.StudsNumber = GameObject.Find("Studs");
        this.SlotName = GameObject.Find("Name");

        // Runs before the snapshot and the model and character loops, so a non-empty slot missing its
        // hovercraft or character is cleared first and shown as a new game.
        for (int i = 0; i < 4; i++)
        {
            if (!Singleton<SaverLoader>.Instance.AllSlots[i].IsEmpty)
            {
                if(Singleton<SaverLoader>.Instance.AllSlots[i].Hovercraft == null ||
                   Singleton<SaverLoader>.Instance.AllSlots[i].Character == null)
                    Singleton<SaverLoader>.Instance.AllSlots[i].Clear();
            }
        }

        for (int i = 0; i < 4; i++)
        {
            allSlots[i] = new PlayerInfo();
            if (Singleton<SaverLoader>.Instance.AllSlots[i].HighScores != null)
            {
                allSlots[i].highScore = (int)Singleton<SaverLoader>.Instance.AllSlots[i].HighScores.HighScore;
            }
            allSlots[i].totalStuds = Singleton<SaverLoader>.Instance.AllSlots[i].Studs;
            allSlots[i].unlockProgress = Singleton<SaverLoader>.Instance.AllSlots[i].UnlockProgress;
            allSlots[i].lastTimePlay = Singleton<SaverLoader>.Instance.AllSlots[i].LastPlayedGameTime;

            stateObjects.slots[i].studs = allSlots[i].totalStuds;
            stateObjects.slots[i].unlockProgress = allSlots[i].unlockProgress;
            stateObjects.slots[i].highscore = allSlots[i].highScore;
            stateObjects.slots[i].lastTimePlay = allSlots[i].lastTimePlay;

            // A value of -1 in either field marks an unplayed slot. For example, highScore 12 and
            // studs 340 give the text "12\n340".
            if (allSlots[i].highScore != -1 && allSlots[i].totalStuds != -1)
            {
                stateObjects.slotTexts[i].text = (allSlots[i].highScore + "\n" + allSlots[i].totalStuds);
            }
            else
            {
                stateObjects.slotTexts[i].text = "NEW GAME";
            }
        }


        // Called only after every menu slot has received its values.
        stateObjects.StartMe();


        for (int i = 0; i < 4; i++) {
            // Skips slots whose board is already loaded and slots that are empty.
            if (loadedmodels[i] == null && !Singleton<SaverLoader>.Instance.AllSlots[i].IsEmpty)
            {
                HovercraftModel loadedObject  = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<SaverLoader>.Instance.AllSlots[i].Hovercraft);
                if (loadedObject != null)
                {
                    loadedmodels[i] = loadedObject.gameObject;
                    loadedObject.transform.parent = stateObjects.modelHolder.transform;
                    // Boards and pilots share the same 0.08 scale, so the pilot fits the board's
                    // anchor.
                    loadedmodels[i].transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
                    loadedObject.gameObject.AddComponent<Spin>();
                    loadedObject.GetComponent<Spin>().rotationsPerSecond = new Vector3(0, 0.1f, 0);

                    // Particles are switched off on each module of the displayed board.
                    foreach (Module item in loadedObject.modules)
                    {
                        if (item != null)
                        {
                            item.deactivateParticles();
                        }
                    }
                }
            }
        }

        // Only slot 1's board is shifted 0.5 along local X; the other boards keep their default
        // placement.
        if (loadedmodels[0] != null)
        {
            loadedmodels[0].transform.localPosition = new Vector3(0.5f, 0, 0);
        }

        for (int i = 0; i < 4; i++) {
            // The pilot is placed on its slot's board, so a slot whose board did not load gets none.
            if (loadedCharacters[i] == null && loadedmodels[i] != null && !Singleton<SaverLoader>.Instance.AllSlots[i].IsEmpty && Singleton<SaverLoader>.Instance.AllSlots[i].Character != null)
            {
                Character loaded = Singleton<CharacterManager>.Instance.GetCharacter(Singleton<SaverLoader>.Instance.AllSlots[i].Character.homeworld, Singleton<SaverLoader>.Instance.AllSlots[i].Character.gender);

                if (loaded != null)
                {
                    //We need to start the character to initialize it
                    loaded.StartMe();
                    loadedCharacters[i] = loaded.gameObject;
                    loaded.transform.parent = stateObjects.modelHolder.transform;
                    loadedCharacters[i].transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
                    // The pilot is turned 90 degrees about Y before being placed.
                    loadedCharacters[i].transform.Rotate(new Vector3(0f, 90, 0));
                    // The anchor's world position is copied first and the pilot is parented
                    // afterwards, so it keeps that spot and turns with the spinning board.
                    loadedCharacters[i].transform.position = loadedmodels[i].GetComponent<HovercraftModel>().characterAnchor.transform.position;
                    loadedCharacters[i].transform.parent = loadedmodels[i].transform;
                }
            }
        }

        // Copies slot 1's anchor position to its pilot again, after the board shift made earlier.
        if (loadedCharacters[0] != null)
        {
            loadedCharacters[0].transform.position = loadedmodels[0].GetComponent<HovercraftModel>().characterAnchor.transform.position;
        }

        // An existing gameplay hovercraft is moved 10000 units along +X and −Z from the camera,
        // out of view of the menu.
        if (Singleton<Hovercraft>.hasInstance) {
            Vector3 pos = Singleton<GameCamera>.Instance.MyCamera.transform.position;
            pos.z -= 10000;
            pos.x += 10000;
            Quaternion rot = Quaternion.identity;
            Singleton<Hovercraft>.Instance.GoToPosition(pos, rot);
        }
    }

    public override void RunImplementation() {
        stateObjects.stateCamera.cullingMask |= 1 << LayerMask.NameToLayer("3D UI");

        // The clone is looked up by name, and its first slot supplies the values shown on entry.
        GameObject firstSlot = GameObject.Find("LoadingObjects(Clone)").GetComponent<LoadingMenuObjects>().slots[0].gameObject;

        // This text is replaced by the localized string on the next line.
        SlotName.GetComponent<UILabel>().text = "Slot 1";
        SlotName.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("SLOT 1");
        StudsNumber.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("STUD COUNT") + " " + firstSlot.GetComponent<NewLoadSlot>().studs.ToString();
        HighScore.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("PORTAL COUNT") + " " + firstSlot.GetComponent<NewLoadSlot>().highscore.ToString();

        // Home background music is stopped only if it is playing; then this state's sound 0 plays.
        if (Singleton<SoundManager>.Instance.standardSoundsHolder.sources[(int)SoundManager.StandardSounds.PLAYER_HOME_BG].isPlaying)
        {
            Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
        }
        Singleton<SoundManager>.Instance.PlayAudio(this.sounds, 0);
    }

    /// <summary>
    /// Runs on every call. When all four slots are empty there is nothing to choose, so the menu is
    /// skipped.
    /// </summary>
    public override void AtomicUpdateMe() {

        if (Singleton<SaverLoader>.Instance.AllSlots[0].IsEmpty &&
            Singleton<SaverLoader>.Instance.AllSlots[1].IsEmpty &&
            Singleton<SaverLoader>.Instance.AllSlots[2].IsEmpty &&
            Singleton<SaverLoader>.Instance.AllSlots[3].IsEmpty)
        {
            Singleton<SaverLoader>.Instance.SelectSlot(SaveSlot.SaveSlots.Slot_1);
            LoadingState.FirstTimePlayer = true;
            this.gameController.GoToState(GameController.States.STAGE, true);
        }
    }

    /// <summary>
    /// Moves STARTING to STARTED and STOPPING to STOPPED. Only the RUNNING state forwards updates
    /// to the base class and the menu objects.
    /// </summary>
    public override void UpdateMe() {
        if (this.state == GameState.GameStateStates.STARTING) {
            this.state = GameState.GameStateStates.STARTED;
        }
        if (this.state == GameState.GameStateStates.RUNNING) {
            base.UpdateMe();
            this.stateObjects.UpdateMe();
        }
        if (this.state == GameState.GameStateStates.STOPPING) {
            // Hides the 3D UI layer again before the state is marked STOPPED.
            stateObjects.stateCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("3D UI"));
            this.state = GameState.GameStateStates.STOPPED;
        }

        // Test mode only: releasing C deletes all PlayerPrefs.
        if (Input.GetKeyUp(KeyCode.C) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public override void RenderMe(float sizeFactor) {
        stateObjects.RenderMe(sizeFactor);
    }

    /// <summary>
    /// Destroying each board also destroys the pilot parented to it. The array entries are left in
    /// place.
    /// </summary>
    public override void StopMeImplementation() {

        for (int i = 0; i < this.loadedmodels.Length; i++)
        {
            if (this.loadedmodels[i] != null)
            {
                Object.Destroy(this.loadedmodels[i]);
            }
        }

        Singleton<SoundManager>.Instance.StopAudio(this.sounds, 0);
    }

    protected override IEnumerator DestroyMeImplementation() {
        // Waits one frame before destroying the render settings, menu objects and sounds.
        yield return null;

        if (this.rendererSetting != null)
        {
            Object.Destroy(this.rendererSetting.gameObject);
        }

        this.stateObjects.DestroyMe();
        if (this.sounds != null)
            Object.Destroy(this.sounds.gameObject);
    }

    /// <summary>
    /// Waits the given delay in seconds, sets the camera background to black, then switches to
    /// STAGE.
    /// </summary>
    private IEnumerator changeGameState(float delay) {
        yield return new WaitForSeconds(delay);
        Singleton<GameCamera>.Instance.MyCamera.backgroundColor = Color.black;
        this.gameController.GoToState(GameController.States.STAGE, true);
    }
}
