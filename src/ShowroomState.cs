/*
 * Sets up and runs the showroom screen, where the slot's hovercraft is shown spinning beside bars
 * for its booster, shield and wing values. Initialization copies the render settings and state
 * objects. StartMe fills loadedmodels from the ModuleManager, picks the slot's hovercraft by its
 * homeworld, and scales each bar against a maximum built from balancing values. The 3D UI layer is
 * hidden from the state camera during start and shown again in RunImplementation. UpdateMe
 * forwards updates to the state objects only while running, and blanks the state camera when
 * stopping.
 */
using System.Collections;
using UnityEngine;

public class ShowroomState : GameState
{
    public NewShowroomStateObjects statePrefab;
    public NewShowroomStateObjects stateObjects;
    public GameController.Worlds LoadHoverboardWorld;
	public SoundsHolder soundsPrefab;

    /// <summary>
    /// One model per chassis slot; entries are filled only while null, so models loaded on an
    /// earlier start stay in place when the state starts again.
    /// </summary>
    public GameObject[] loadedmodels = new GameObject[4];
    SoundsHolder sounds;

    public Studs totalstuds;

	RenderSettingsController rendererSetting;
	public RenderSettingsController renderSettingPrefab;

    public bool startZoomOut;

    public UIProgressBar boosterProgressBar;
    public UIProgressBar shieldProgressBar;
    public UIProgressBar wingProgressBar;

    private bool stateEndingPause;

    /// <summary>
    /// Base stat values of the shown hovercraft, read in StartMe and divided by the static maximums
    /// to fill the bars.
    /// </summary>
    private float baseBoosterValue;
    private float baseShieldValue;
    private float baseWingValue;

    /// <summary>
    /// Shared maximums: each is six level-3 module values plus the largest base value of the four
    /// hovercraft types, recomputed on each start.
    /// </summary>
    public static float maxBoosterValue;
    public static float maxShieldValue;
    public static float maxWingValue;

    protected override IEnumerator InitializeMeImplementation()
    {
        // Both prefabs are copied here, before StartMe uses stateObjects; RunImplementation later
        // applies the render settings.
        rendererSetting = (RenderSettingsController)Object.Instantiate(this.renderSettingPrefab);
        stateObjects = (NewShowroomStateObjects)Object.Instantiate(this.statePrefab);
		this.stateObjects.InitializeMe();
        // A zero-second wait still ends this coroutine on a later frame, not at once.
        yield return new WaitForSeconds(0.0f);
    }

    public override void StartMeImplementation()
    {
        Singleton<GameCamera>.Instance.MyCamera.clearFlags = CameraClearFlags.SolidColor;
        Singleton<GameCamera>.Instance.MyCamera.backgroundColor = Color.black;
        // Clears the Default layer bit, so the game camera stops drawing that layer and leaves the
        // black solid background behind the showroom.
        Singleton<GameCamera>.Instance.MyCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Default"));
        // Finds the instantiated showroom objects by the name Unity gives a prefab copy, and keeps
        // their Studs display so the test keys in RenderMe can refresh it.
        totalstuds = (GameObject.Find("NewShowroomObjects(Clone)")).GetComponent<NewShowroomStateObjects>().studs;
        stateObjects.StartMe();
        // Hides 3D UI from the state camera until RunImplementation sets the bit again.
        stateObjects.stateCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("3D UI")));

        // The ModuleManager gets the slot's hovercraft status before any model is requested from
        // it.
        Singleton<ModuleManager>.Instance.setAllHovercraftsStatus(Singleton<SaverLoader>.Instance.SelectedSlot.AllHovercraftsStatus);

        for (int i = 0; i < loadedmodels.Length; i++)
        {
        	if (loadedmodels[i] == null)
        	{
	            // Model for the homeworld chosen on chassis selector i; a null result leaves the
	            // entry empty.
	            HovercraftModel hovercraft = Singleton<ModuleManager>.Instance.GetHovercraftModel(stateObjects.selectChassis[i].selectedHomeworld);

	            if (hovercraft != null)
	            {
	                loadedmodels[i] = hovercraft.gameObject;
	                // Each model is parented to the first anchor, scaled to 0.15 and turned 90
	                // degrees about Y; the added Spin turns it 0.1 rotations per second, one full
	                // turn every ten seconds.
	                hovercraft.transform.parent = stateObjects.hovercraftAnchors[0].transform;
	                loadedmodels[i].transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
	                loadedmodels[i].transform.Rotate(new Vector3(0.0f, 90.0f, 0.0f));
	                hovercraft.gameObject.AddComponent<Spin>();
	                hovercraft.GetComponent<Spin>().rotationsPerSecond = new Vector3(0.0f, 0.1f, 0.0f);
	            }
	        }

        }

        // A slot without a saved hovercraft shows the Earth model.
        if (Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Hovercraft != null)
            LoadHoverboardWorld = Singleton<SaverLoader>.Instance.AllSlots[(int)NewLoadSlot.selectedslot].Hovercraft.homeworld;
        else
            LoadHoverboardWorld = GameController.Worlds.Earth;

        // The world's enum value is the index into loadedmodels; that model is moved 0.7 along the
        // anchor's local X.
        loadedmodels[(int)LoadHoverboardWorld].transform.localPosition = new Vector3(0.7f, 0.0f, 0.0f);

        stateObjects.stateCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("3D UI")));

        // Example: a level-3 booster value of 10 and a largest base booster of 40 give 10 * 6 + 40
        // = 100, so a base booster of 40 fills the bar to 0.4.
        maxBoosterValue = Singleton<BalancingController>.Instance.moduleValues.level3BoosterValue * 6
            + Mathf.Max(
                Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftBoosterValue,
                Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftBoosterValue,
                Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftBoosterValue,
                Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftBoosterValue);
        maxShieldValue = Singleton<BalancingController>.Instance.moduleValues.level3ShieldValue * 6
            + Mathf.Max(
                Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftShieldValue,
                Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftShieldValue,
                Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftShieldValue,
                Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftShieldValue);
        maxWingValue = Singleton<BalancingController>.Instance.moduleValues.level3WingValue * 6
            + Mathf.Max(
                Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftWingValue,
                Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftWingValue,
                Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftWingValue,
                Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftWingValue);

        GameObject hc = loadedmodels[(int)LoadHoverboardWorld];

        baseBoosterValue = hc.GetComponent<HovercraftModel>().Booster;
        baseShieldValue = hc.GetComponent<HovercraftModel>().Shield;
        baseWingValue = hc.GetComponent<HovercraftModel>().Wing;

        // The bars are looked up by object name in the scene, replacing whatever the public fields
        // held.
        boosterProgressBar = GameObject.Find("Booster_Showroom").GetComponent<UIProgressBar>();
        shieldProgressBar = GameObject.Find("Shield_Showroom").GetComponent<UIProgressBar>();
        wingProgressBar = GameObject.Find("Wing_Showroom").GetComponent<UIProgressBar>();

        boosterProgressBar.value = baseBoosterValue / maxBoosterValue;
        shieldProgressBar.value = baseShieldValue / maxShieldValue;
        wingProgressBar.value = baseWingValue / maxWingValue;
    }
    
    public override void RunImplementation()
    {
        rendererSetting.SetValues();
        // Shows the 3D UI layer that StartMeImplementation hid, so it appears only once the state
        // runs.
        stateObjects.stateCamera.cullingMask |= 1 << (LayerMask.NameToLayer("3D UI"));
    }

    public override void AtomicUpdateMe()
    {

    }

    public override void UpdateMe()
    {
        // The state completes its own handshakes: STARTING becomes STARTED, and STOPPING becomes
        // STOPPED after the state camera is set to draw nothing.
        if (state == GameState.GameStateStates.STARTING)
        {
            state = GameState.GameStateStates.STARTED;
        }
        if (state == GameState.GameStateStates.RUNNING)
        {
            stateObjects.UpdateMe();
        }
        if (state == GameState.GameStateStates.STOPPING)
        {
            stateObjects.stateCamera.cullingMask = 0;
            state = GameState.GameStateStates.STOPPED;
        }
    }

    public override void RenderMe(float sizeFactor)
    {
        stateObjects.RenderMe(sizeFactor);

		// Test-mode keys: up adds 50000 coins, down removes 50000, clamped at 0 before
		// saving.
		if (Input.GetKeyUp (KeyCode.UpArrow) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
		{
			// Save runs before the Studs display is refreshed, so the display shows the stored
			// total.
			Singleton<SaverLoader>.Instance.SelectedSlot.Studs += 50000;
			Singleton<SaverLoader>.Instance.SelectedSlot.Save();
			totalstuds.updateStuds(Singleton<SaverLoader>.Instance.SelectedSlot.Studs);
		}
		if (Input.GetKeyUp (KeyCode.DownArrow) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test)
		{
			Singleton<SaverLoader>.Instance.SelectedSlot.Studs -= 50000;
			if(Singleton<SaverLoader>.Instance.SelectedSlot.Studs < 0)
				Singleton<SaverLoader>.Instance.SelectedSlot.Studs = 0;
			Singleton<SaverLoader>.Instance.SelectedSlot.Save();
			totalstuds.updateStuds(Singleton<SaverLoader>.Instance.SelectedSlot.Studs);
		}
    }

    public override void StopMeImplementation()
    {
		// The coroutine sets stateEndingPause after two seconds; StopMe on the state objects runs
		// at once without waiting for it.
		StartCoroutine(waitBeforeExiting());
        stateObjects.StopMe();
        if (Singleton<Hovercraft>.hasInstance)
        {
            // If a hovercraft exists, its object is moved to layer 1 through NGUITools.SetLayer.
            NGUITools.SetLayer(Singleton<Hovercraft>.Instance.gameObject, 1);
        } 
    }

    protected override IEnumerator DestroyMeImplementation()
    {
        // Destruction is spread over frames: one frame passes before the render settings and state
        // objects go, and another before the sounds.
        yield return null;
        if (rendererSetting != null)
            Object.Destroy(rendererSetting.gameObject);
        stateObjects.DestroyMe();
        yield return null;
        if (sounds != null)
            Object.Destroy(sounds.gameObject);

    }
    IEnumerator waitBeforeExiting() {
    	yield return new WaitForSeconds(2);
    	stateEndingPause = true;
    }
}
