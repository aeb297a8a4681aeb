using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> script of the 3D object of the hovercraft </summary>
public class HovercraftModel : MyMonoBehaviour
{

    #region Editor_Members

    public Module[] modules; // Attached modules
    public GameObject[] connectors; // Module connectors
    public GameObject characterAnchor; // Transform to snap characters to
    public Renderer[] renderers; // List of renderers attached to the Hovercraft
    public SoundsHolder sounds; // Child with the AudioSource components
    public GameController.Worlds homeworld; // The homeworld of the Hovercraft
    public Shield shielding; //Represents the amount of damage the base hovercraft can take
    public GameObject HitSfxBlue; // Cube with HitDamagePlane, HitDamageWarningPlane and the HitBlue/Red components
    public GameObject HitSfxRed; // Cube with HitDamagePlane, HitDamageWarningPlane and the HitBlue/Red components
    public GameObject BoosterShield; //Holds a gameobject with an enabled effect
    public GameObject FireSparclesSmokePrefab; //Gas & sparcles particle emitters. Needs to be the prefab of the Fire, Smoke particle emitters holder object.
    public GameObject ModuleExplosionPrefab; //Mech-like explosion of a module, that triggers at the module position when the module is destroyed.
    public GameObject RightRumbleStripPlane; //The GameObject in the SceneHierarchy that represents the plane where the Materials for the right rumblestrip are applied.
    public GameObject LeftRumbleStripPlane; //The GameObject in the SceneHierarchy that represents the plane where a Materials for the left rumblestrip are applied.
    public GameObject RightRumbleStripObj; //The GameObject in the SceneHierarchy that represents the object with the original right rumblestrip mesh with its Renderers etc.
    public GameObject LeftRumbleStripObj; //The GameObject in the SceneHierarchy that represents the object with the original left rumblestrip mesh with its Renderers etc.
    public Color WarningColor; //Color of the rumblestrips starting at.
    public Color DangerColor; //Color that rumblestrips changes to when the collector is in danger.

    #endregion

    #region Private_Members

    private Material rumbleStripMaterial;

    Color currentRumbleStripsColor; // the current color of the rumblestrip, used to be able to lerp from it's current color to a new one

    private bool changerKeypad1;
    private bool changerKeypad2;
    private bool changerKeypad3;

    #endregion

    #region Public_Properties

    /// <returns>The Shield-value of the current hovercraft (depending on the homeworld).</returns>
    public float Shield
    {
        // Returns 0 for any homeworld other than Earth, Alien, Robot or Pirate, so an unlisted
        // world adds no base shield.
        get
        {
            switch (homeworld)
            {
                case GameController.Worlds.Earth: return Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftShieldValue;
                case GameController.Worlds.Alien: return Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftShieldValue;
                case GameController.Worlds.Robot: return Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftShieldValue;
                case GameController.Worlds.Pirate: return Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftShieldValue;
                default: return 0.0f;
            }
        }
    }

    /// <returns>The Booster-value of the current hovercraft (depending on the homeworld).</returns>
    public float Booster
    {
        // Same per-homeworld lookup as Shield, falling back to 0 for an unlisted world.
        get
        {
            switch (homeworld)
            {
                case GameController.Worlds.Earth: return Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftBoosterValue;
                case GameController.Worlds.Alien: return Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftBoosterValue;
                case GameController.Worlds.Robot: return Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftBoosterValue;
                case GameController.Worlds.Pirate: return Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftBoosterValue;
                default: return 0.0f;
            }
        }
    }

    /// <returns>The Wing-value of the current hovercraft (depending on the homeworld).</returns>
    public float Wing
    {
        // Same per-homeworld lookup as Shield and Booster, falling back to 0 for an unlisted
        // world.
        get
        {
            switch (homeworld)
            {
                case GameController.Worlds.Earth: return Singleton<BalancingController>.Instance.hovercraftValues.earthHovercraftWingValue;
                case GameController.Worlds.Alien: return Singleton<BalancingController>.Instance.hovercraftValues.alienHovercraftWingValue;
                case GameController.Worlds.Robot: return Singleton<BalancingController>.Instance.hovercraftValues.robotHovercraftWingValue;
                case GameController.Worlds.Pirate: return Singleton<BalancingController>.Instance.hovercraftValues.pirateHovercraftWingValue;
                default: return 0.0f;
            }
        }
    }

    // executes checks if all "RumbleStrip" references in the HovercraftPrefab are done correct.
    public bool HasRumbleStrips
    {
        // Every other rumble strip method returns early when this is false, so all four strip
        // references must be assigned before any strip visuals or sounds work.
        get
        {
            if (RightRumbleStripObj == null || LeftRumbleStripObj == null)
            {
                return false;
            }
            if (RightRumbleStripPlane == null || LeftRumbleStripPlane == null)
            {
                return false;
            }
            return true;
        }
    }

    public bool RumbleStripsActive
    {
        get
        {
            if (!HasRumbleStrips)
            {
                return false;
            }

            // True when at least one side is showing, e.g. while only the left plane is active.
            return LeftRumbleStripPlane.activeSelf || RightRumbleStripPlane.activeSelf;
        }
    }

    public HovercraftConfiguration Configuration
    {
        get
        {
            // The slot index advances even for empty slots, so configurations[i] always matches
            // modules[i] and empty positions stay null.
            int index = 0;
            // Six slots, matching the size StartMe gives modules; more than six modules would
            // overflow this array.
            ModuleConfiguration[] configurations = new ModuleConfiguration[6];
            foreach (Module module in modules)
            {
                if (module != null)
                {
                    configurations[index] = new ModuleConfiguration(module.world, module.Type, module.level);
                }
                ++index;
            }
            return new HovercraftConfiguration(homeworld, configurations);
        }
    }
    #endregion

    #region Public_Types

    public enum Position
    {
        All, Left, Right, Front, Back, Top, Bottom
    }

    public enum Sounds
    {
        HOVER = 0, CRASHDOWN = 1, EXPLOSION = 2, TUNNEL = 3, TUNNEL_END = 4, XP = 5, DEBUFF = 6, DOUBLE_STUDS = 7
    }

    #endregion

    GameObject[] FxOfLostModules;
    GameObject[] ModuleExplosions;

    ModuleExplosionController[] ControllerOfModuleExplosions;
    FireSparkSmokeController[] FxControllerOfLostModules;

    public EpicExplosionAssets epicExplosionAssetsPrefab;
    public EpicExplosionAssets epicExplosionAssets;

    public GameObject[] blueStudPool;

    public DoubleStudFly doubleStudFly;

    #region Public_Methods

    /// <summary> Start this instance </summary>
    public override void StartMe()
    {

        // Replaces any editor-assigned modules with six empty slots, so modules are only attached
        // afterwards through AddModule.
        modules = new Module[6];

        // Collected once here; renderers added to the craft later are not hidden or shown by Hide
        // and Show.
        renderers = GetComponentsInChildren<Renderer>();

        // Both Init methods index connectors by ModulePositions value, so connectors needs at
        // least as many entries as that enum has values.
        InitFxOfLostModules();
        InitModuleExplosions();

        //Sets the planes active no matter if the RumbleStripObj are set active or not.
        if (RightRumbleStripPlane != null)
        {
            RightRumbleStripPlane.GetComponent<MeshRenderer>().enabled = true;
        }


        if (LeftRumbleStripPlane != null)
        {
            LeftRumbleStripPlane.GetComponent<MeshRenderer>().enabled = true;
            // sharedMaterial is shared, so the colour and scroll changes below reach the right
            // plane only if it uses the same material.
            rumbleStripMaterial = LeftRumbleStripPlane.renderer.sharedMaterial;

            rumbleStripMaterial.SetColor("_Color", WarningColor);

            // Starting point for the lerp in UpdateRumbleStripsColor; it must match the colour
            // just set on the material.
            currentRumbleStripsColor = WarningColor;
        }


        int index = 0;
        foreach (var connectorObject in connectors)
        {
            Connector connector;
            // The Connector is read from each connector's parent, not from the connector object
            // itself.
            connector = connectorObject.transform.parent.gameObject.GetComponent<Connector>();
            // A connector's array index becomes its ModulePositions value, so the inspector order
            // of connectors must follow that enum.
            if (connector != null) { connector.modulePosition = (Hovercraft.ModulePositions)index; connector.StartMe(); }
            ++index;
        }

        // Created only once per model; OnDestroy destroys it along with the model.
        if (epicExplosionAssets == null)
        {
            epicExplosionAssets = (EpicExplosionAssets)Instantiate(epicExplosionAssetsPrefab);
            epicExplosionAssets.StartMe();
        }
    }

    public override void UpdateMe()
    {
        foreach (Module module in modules)
        {
            if (module != null)
            {
                // Modules get their update from here, so a module that is not attached is never
                // updated.
                module.UpdateMe();
            }
        }

        if (Singleton<GameController>.Instance.CurrentState == GameController.States.RACE)
        {

            // The first source is treated as the looping craft sound; it is paused during a game
            // pause and resumed afterwards.
            if (GameTime.Paused && sounds.sources[(int)Sounds.HOVER].isPlaying)
            {
                Singleton<SoundManager>.Instance.PauseAudio(sounds.sources[(int)Sounds.HOVER]);
            }

            // The enabled check keeps a source that was switched off on purpose from being
            // restarted.
            if (!GameTime.Paused && sounds.sources[(int)Sounds.HOVER].enabled && !sounds.sources[(int)Sounds.HOVER].isPlaying)
            {
                Singleton<SoundManager>.Instance.PlayAudio(sounds.sources[(int)Sounds.HOVER]);
            }
        }
        else
        {
            // Outside the RACE state the sound is only paused, never stopped, so it resumes from
            // the same point in the next race.
            if (sounds.sources[(int)Sounds.HOVER].isPlaying)
            {
                Singleton<SoundManager>.Instance.PauseAudio(sounds.sources[(int)Sounds.HOVER]);
            }
        }

    }

    public override void RenderMe(float sizefactor) {}


    public void PlayModuleExplosion(int moduleIndex)
    {
        // The explosion sound plays even when there is no explosion prefab.
        Singleton<SoundManager>.Instance.PlayAudio(sounds.sources[(int)Sounds.EXPLOSION]);

        // With no prefab, ControllerOfModuleExplosions was never created, so the coroutine would
        // fail.
        if (ModuleExplosionPrefab == null)
            return;

        StartCoroutine(ExplodeAndUnparentParts(moduleIndex));
    }
    IEnumerator ExplodeAndUnparentParts(int moduleIndex)
    {
        // The steps are 0.1 s to the explosion, 0.45 s more to unparent and 0.75 s more to
        // reparent, about 1.3 s in all. The delays use Unity time, so they slow down with
        // timeScale.
        yield return new WaitForSeconds(0.1f);
        ControllerOfModuleExplosions[moduleIndex].Explode();
        yield return new WaitForSeconds(0.45f);
        ControllerOfModuleExplosions[moduleIndex].UnparentParts();
        yield return new WaitForSeconds(0.75f);
        ControllerOfModuleExplosions[moduleIndex].ReparentParts();
    }

    /// <summary> Activates the boosterShield of the current hovercraft</summary>
    public void ActivateBoosterShield(bool activate)
    {
        if (BoosterShield == null)
            return;
        BoosterShield.SetActive(activate);
    }

    // changes the speed of the rumblestrips, so that they appear to slide subtly differently.
    public void UpdateRumbleStripsSpeed(float speed)
    {
        if (!HasRumbleStrips)
        {
            return;
        }
        // The scroll is set on the shared material, so both planes scroll at the same speed.
        rumbleStripMaterial.SetFloat("_ScrollY", speed);
    }

    /// <summary> updates the current rumblestrip colors depending on danger level </summary>
    /// <param name="danger">Used to decide wheter to change color from current color to DangerColor or WarningColor.</param>
    /// <param name="reset">the color reset is only executed once, when true, otherwise it changes every frame the rumbletrips are in danger or warning mode.</param>
    public void UpdateRumbleStripsColor(bool danger, bool reset = false)
    {
        if (!HasRumbleStrips)
        {
            return;
        }
        if (reset)
        {
            // A reset snaps straight to WarningColor and skips the lerp, so the next danger fade
            // starts from the warning colour.
            currentRumbleStripsColor = WarningColor;
            rumbleStripMaterial.SetColor("_Color", WarningColor);
            return;
        }

        if (danger)
        {
            // The factor is deltaTime over the duration, e.g. 0.016/0.5 = 0.032 of the remaining
            // gap per frame. This eases toward DangerColor and never fully reaches it.
            currentRumbleStripsColor = Color.Lerp(currentRumbleStripsColor, DangerColor, GameTime.DeltaTime / Singleton<BalancingController>.Instance.gamePlayValues.rumbleStripsChangeColorDuration);
        }
        else
        {
            // Leaving danger snaps back to WarningColor at once; only the change into danger
            // fades.
            currentRumbleStripsColor = WarningColor;
        }

        rumbleStripMaterial.SetColor("_Color", currentRumbleStripsColor);

    }

    public void ActivateRumbleStripPlane(Position pos, bool activate)
    {
        if (!HasRumbleStrips)
        {
            return;
        }

        // The rumble sound is stopped on any deactivation, even when only one side is switched
        // off.
        if(!activate)
            Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.RUMBLE);

        // Front, Back, Top and Bottom are not handled here and change nothing.
        switch (pos)
        {
            case Position.All:
                LeftRumbleStripPlane.SetActive(activate);
                RightRumbleStripPlane.SetActive(activate);
                break;
            case Position.Left:
                // Turning one side on always turns the other side off, so Left or Right shows only
                // a single strip.
                if (activate)
                {
                    RightRumbleStripPlane.SetActive(false);
                }
                LeftRumbleStripPlane.SetActive(activate);
                break;
            case Position.Right:
                if (activate)
                {
                    LeftRumbleStripPlane.SetActive(false);
                }
                RightRumbleStripPlane.SetActive(activate);
                break;
        }


    }

    public void ResetRumbleStripPlanesParent(Transform parentTransform = null)
    {
        if (!HasRumbleStrips)
        {
            return;
        }
        if (parentTransform == null)
        {
            // Position and rotation are copied before reparenting, so the plane ends up exactly on
            // its strip object's mesh.
            RightRumbleStripPlane.transform.position = RightRumbleStripObj.transform.position;
            RightRumbleStripPlane.transform.rotation = RightRumbleStripObj.transform.rotation;
            RightRumbleStripPlane.transform.parent = RightRumbleStripObj.transform;

            LeftRumbleStripPlane.transform.position = LeftRumbleStripObj.transform.position;
            LeftRumbleStripPlane.transform.rotation = LeftRumbleStripObj.transform.rotation;
            LeftRumbleStripPlane.transform.parent = LeftRumbleStripObj.transform;
        }
        else
        {
            // A given parent only reparents the planes. Their world position stays where it was.
            LeftRumbleStripPlane.transform.parent = parentTransform;
            RightRumbleStripPlane.transform.parent = parentTransform;
        }
    }

    public void FlyBlueStudEffect()
    {
        int i = 0;
        // Takes the first inactive pooled stud. If every stud is still flying, this hit flies and
        // credits none.
        while (i < blueStudPool.Length && blueStudPool[i].activeSelf)
        {
            i++;
        }
        if (i == blueStudPool.Length)
            return;
        this.blueStudPool[i].SetActive(true);
        this.blueStudPool[i].transform.position = transform.position;
        // The stud's own collect routine runs as a coroutine on this model, so it stops if this
        // model is disabled or destroyed.
        StartCoroutine(blueStudPool[i].GetComponent<Stud>().BoosterCollisionCollect());
    }

    public void FlyDoubleStuds()
    {
        doubleStudFly.gameObject.SetActive(true);
        doubleStudFly.gameObject.transform.position = transform.position;
        // Only one double-stud object exists, so a second call restarts that same object.
        StartCoroutine(doubleStudFly.Collected(transform));
    }

    /// <summary> Plays the red/blue hit effect (only if both objects != null)</summary>
    public void PlayHitEffect(bool damage = true)
    {
        if (HitSfxRed == null || HitSfxBlue == null) return;

        if (damage)
        {
            // Turning it off and on again restarts the effect even while a previous hit is still
            // playing.
            HitSfxRed.gameObject.SetActive(false);
            HitSfxRed.gameObject.SetActive(true);
        }
        else
        {
            HitSfxBlue.gameObject.SetActive(false);
            HitSfxBlue.gameObject.SetActive(true);
        }
    }



    /// <summary> Adds the gameObject to the corresponding connector at given position</summary>
    /// <param name="position">The target position</param>
    /// <param name="module">The module</param>
    public void AddModule(Hovercraft.ModulePositions position, Module module)
    {
        // Any module already in that slot is destroyed, so each position holds at most one module.
        if (modules[(int)position] != null)
        {
            Destroy(modules[(int)position].gameObject);
        }
        modules[(int)position] = module;
        module.position = position;
        // Snapping to identity under the connector lets the connector's transform fully decide
        // where the module sits.
        module.gameObject.transform.parent = connectors[(int)position].transform;
        module.gameObject.transform.localPosition = Vector3.zero;
        module.gameObject.transform.localRotation = Quaternion.identity;
        module.gameObject.transform.localScale = Vector3.one;

        // Stats are recalculated only when a Hovercraft singleton exists, so models outside a race
        // skip this step.
        if (Singleton<Hovercraft>.hasInstance)
        {
            Singleton<Hovercraft>.Instance.HovercraftStats.UpdateValues();
        }

        // InitModuleExplosions builds the controllers only when ModuleExplosionPrefab is set.
        if (ModuleExplosionPrefab != null)
            ControllerOfModuleExplosions[(int)position].SetExplosionPartsColors(module.world);

        // Only level 1 Pirate wings on the three right-side slots are turned 180 degrees about Z.
        if (homeworld != GameController.Worlds.Pirate)
            return;
        if (module.Type != ModuleManager.ModuleType.Wing)
            return;
        if (module.level != ModuleManager.Levels.LEVEL_1)
            return;

        switch (position)
        {
            case Hovercraft.ModulePositions.BACK_TOP_RIGHT:
            case Hovercraft.ModulePositions.BACK_BOTTOM_RIGHT:
            case Hovercraft.ModulePositions.FRONT_RIGHT:
                module.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                break;
            default:
                break;
        }
    }

    /// <summary> Removes one random module, shields first while any are left. Starts the blink routine afterwards. </summary>
    public bool LooseModule(bool activateLostFxOnHit)
    {
        int index = 0;
        bool picked = false;
        // Keeps picking random slots until one fits: a shield while any shields remain, otherwise
        // any filled slot. With no modules at all this loop never ends.
        while (!picked)
        {
            index = UnityEngine.Random.Range(0, 6);
            if (ShieldsLeft() > 0)
            {
                picked = modules[index] != null && modules[index].Type == ModuleManager.ModuleType.Shield;
            }
            else
            {
                picked = modules[index] != null;
            }

            // Smoke can start on the same slot more than once only if the loop picks it again
            // after success, which cannot happen since the loop exits.
            if (picked && activateLostFxOnHit)
            {
                ActivateModuleLostFX(index, FireSparkSmokeController.FxSystem.Smoke, true);
            }
        }
        // When the last module is lost the HUD does not blink, and false tells the caller the
        // craft has no modules left.
        if (getModulesLeft() == 1)
        {
            modules[index].LooseModule(index);
            modules[index] = null;
            return false;                                 //No active modules after this, game should be lost
        }

        modules[index].LooseModule(index);            //Remove the module

        StartCoroutine(Singleton<Hud>.Instance.BlinkHUD(index));         //Blink HUD
        modules[index] = null;
        return true;
    }

    void InitFxOfLostModules()
    {
        if (FireSparclesSmokePrefab == null) return;

        // The number of effect holders comes from the enum size, not from connectors.Length.
        int nOfConnectors = Enum.GetValues(typeof(Hovercraft.ModulePositions)).Length;

        FxOfLostModules = new GameObject[nOfConnectors];
        FxControllerOfLostModules = new FireSparkSmokeController[nOfConnectors];

        for (int i = 0; i < nOfConnectors; i++)
        {
            FxOfLostModules[i] = (GameObject)Instantiate(FireSparclesSmokePrefab);
            FxOfLostModules[i].transform.position = connectors[i].transform.position;
            FxOfLostModules[i].transform.rotation = connectors[i].transform.rotation;
            FxOfLostModules[i].transform.parent = connectors[i].transform;

            // The two back top slots keep the effect at the connector. All other slots push it
            // 0.45 units along local z.
            switch ((Hovercraft.ModulePositions)i)
            {
                case Hovercraft.ModulePositions.BACK_TOP_LEFT:
                case Hovercraft.ModulePositions.BACK_TOP_RIGHT:
                    break;
                default:
                    Vector3 pos = FxOfLostModules[i].transform.localPosition;
                    pos.z += 0.45f;
                    FxOfLostModules[i].transform.localPosition = pos;
                    break;

            }

            FxControllerOfLostModules[i] = FxOfLostModules[i].GetComponent(typeof(FireSparkSmokeController)) as FireSparkSmokeController;
        }




    }

    /// <summary>
    /// Built the same way as the lost-module effects, but each explosion starts inactive until it
    /// is triggered.
    /// </summary>
    void InitModuleExplosions()
    {
        if (ModuleExplosionPrefab == null) return;

        int nOfConnectors = Enum.GetValues(typeof(Hovercraft.ModulePositions)).Length;

        ModuleExplosions = new GameObject[nOfConnectors];
        ControllerOfModuleExplosions = new ModuleExplosionController[nOfConnectors];

        for (int i = 0; i < nOfConnectors; i++)
        {
            ModuleExplosions[i] = (GameObject)Instantiate(ModuleExplosionPrefab);
            ModuleExplosions[i].transform.position = connectors[i].transform.position;
            ModuleExplosions[i].transform.rotation = connectors[i].transform.rotation;
            ModuleExplosions[i].transform.parent = connectors[i].transform;

            switch ((Hovercraft.ModulePositions)i)
            {
                case Hovercraft.ModulePositions.BACK_TOP_LEFT:
                case Hovercraft.ModulePositions.BACK_TOP_RIGHT:
                    break;
                default:
                    Vector3 pos = ModuleExplosions[i].transform.localPosition;
                    pos.z += 0.45f;
                    ModuleExplosions[i].transform.localPosition = pos;
                    break;

            }

            ControllerOfModuleExplosions[i] = ModuleExplosions[i].GetComponent(typeof(ModuleExplosionController)) as ModuleExplosionController;
            ModuleExplosions[i].SetActive(false);
        }

    }

    /// <summary> Activates the fire, sparkles, smoke - FxSystem</summary>
    /// <param name="index">Index of the connector in the 'connectors[]'</param>
    /// <param name="all">Defines if all FxSystems will be turned on</param>
    public void ActivateModuleLostFX(int index, bool activate, bool all = false)
    {
        if (FireSparclesSmokePrefab == null) return;

        // With all set, the index is ignored and every connector's effect is switched on or off.
        if (all)
            ActivateModuleLostFX(0, FireSparkSmokeController.FxSystem.All, activate, true);
        else
            ActivateModuleLostFX(index, FireSparkSmokeController.FxSystem.All, activate);
    }

    /// <summary> Activates the fire, sparkles, smoke - FxSystem</summary>
    /// <param name="index">Index of the connector in the 'connectors[]'</param>
    /// <param name="fxSystem">FxSystem of the modules</param>
    /// <param name="all">Defines if all FxSystems will be turned on</param>
    public void ActivateModuleLostFX(int index, FireSparkSmokeController.FxSystem fxSystem, bool activate, bool all = false)
    {
        if (FireSparclesSmokePrefab == null) return;

        if (all)
        {
            // This needs InitFxOfLostModules to have run; the null check on the prefab above
            // protects that.
            foreach (FireSparkSmokeController controller in FxControllerOfLostModules)
            {
                controller.ActivateFxSystem(fxSystem, activate);
            }
        }
        else
        {
            FxControllerOfLostModules[index].ActivateFxSystem(fxSystem, activate);
        }
    }

    /// <summary> Activate the fire, sparkles, smoke - FxSystem on empty connectors </summary>
    public void ActivateModuleLostFXonEmptyConnectors()
    {

        // Assumes each ModulePositions value is below 6, the size of modules.
        foreach (Hovercraft.ModulePositions position in Enum.GetValues(typeof(Hovercraft.ModulePositions)))
        {

            if (modules[(int)position] == null)
                ActivateModuleLostFX((int)position, FireSparkSmokeController.FxSystem.All, true);
        }

    }

    /// <summary> Activates the jetbeams of the booster modules </summary>
    public void ActivateJetBeams(bool activate)
    {
        foreach (Module module in modules)
        {
            if (module != null)
            {
                if (module.Type == ModuleManager.ModuleType.Booster)
                {
                    module.ActivateJetBeam = activate;
                }
            }
        }
    }

    /// <returns>Returns the current shield left</returns>
    public int ShieldsLeft()
    {
        int alive = 0;
        foreach (Module module in modules)
        {
            if (module != null && module.Type == ModuleManager.ModuleType.Shield)
            {
                ++alive;
            }
        }
        return alive;
    }
    /// <returns>Returns the current modules left</returns>
    public int getModulesLeft()
    {
        int i = 0;
        foreach (Module module in modules)
        {
            if (module != null)
            {
                ++i;
            }
        }
        return i;
    }

    /// <summary> Hides the renderers of the modules/hovercrafts to create the crash effect </summary>
    public void Hide()
    {
        foreach (Renderer rend in renderers)
        {
            rend.enabled = false;
        }

        ActivateModuleLostFX(0, FireSparkSmokeController.FxSystem.All, false, true);
    }
    /// <summary> Shows the renderers of the modules/hovercrafts </summary>
    public void Show()
    {
        foreach (Renderer rend in renderers)
        {
            rend.enabled = true;
        }
    }

    void OnDestroy()
    {
        if (epicExplosionAssets != null)
            Destroy(epicExplosionAssets.gameObject);

        // Pooled studs are destroyed with the model, so they must not be shared with other objects
        // that outlive it.
        for (int i = 0; i < blueStudPool.Length; i++)
        {
            if (blueStudPool[i] != null)
            {
                Destroy(blueStudPool[i].gameObject);
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns the slot index, or -1 when the module is not attached.
    /// </summary>
    public int getModulePosition(Module module)
    {
        int index = 0;
        bool found = false;
        foreach (Module attached in modules)
        {
            if (attached == module)
            {
                found = true;
                break;
            }
            ++index;
        }
        return found ? index : -1;
    }

    /// <summary>
    /// Adds the balancing value for each attached module of this type by its level. Any level other
    /// than 1 or 2 counts as level 3. Example: two level-2 wings give 2 × level2WingValue.
    /// </summary>
    public float GetModuleSumValue(ModuleManager.ModuleType type)
    {
        float sum = 0.0f;
        foreach (Module module in modules)
        {
            if (module != null && module.Type == type)
            {
                switch (module.Type)
                {
                    case ModuleManager.ModuleType.Shield:
                        sum += module.level != ModuleManager.Levels.LEVEL_1 ? (module.level != ModuleManager.Levels.LEVEL_2 ? Singleton<BalancingController>.Instance.moduleValues.level3ShieldValue : Singleton<BalancingController>.Instance.moduleValues.level2ShieldValue) : Singleton<BalancingController>.Instance.moduleValues.level1ShieldValue;
                        break;
                    case ModuleManager.ModuleType.Booster:
                        sum += module.level != ModuleManager.Levels.LEVEL_1 ? (module.level != ModuleManager.Levels.LEVEL_2 ? Singleton<BalancingController>.Instance.moduleValues.level3BoosterValue : Singleton<BalancingController>.Instance.moduleValues.level2BoosterValue) : Singleton<BalancingController>.Instance.moduleValues.level1BoosterValue;
                        break;
                    case ModuleManager.ModuleType.Wing:
                        sum += module.level != ModuleManager.Levels.LEVEL_1 ? (module.level != ModuleManager.Levels.LEVEL_2 ? Singleton<BalancingController>.Instance.moduleValues.level3WingValue : Singleton<BalancingController>.Instance.moduleValues.level2WingValue) : Singleton<BalancingController>.Instance.moduleValues.level1WingValue;
                        break;
                }

            }
        }
        return sum;
    }

    public void initializeModules(ModuleManager.Levels moduleLevel)
    {
        // This local dictionary hides the modules field; modules are attached through the
        // Hovercraft singleton, not directly here.
        var modules = new Dictionary<Hovercraft.ModulePositions, ModuleManager.ModuleType>();
        modules.Add(Hovercraft.ModulePositions.BACK_TOP_LEFT, ModuleManager.ModuleType.Booster);
        modules.Add(Hovercraft.ModulePositions.BACK_TOP_RIGHT, ModuleManager.ModuleType.Booster);
        modules.Add(Hovercraft.ModulePositions.BACK_BOTTOM_LEFT, ModuleManager.ModuleType.Wing);
        modules.Add(Hovercraft.ModulePositions.BACK_BOTTOM_RIGHT, ModuleManager.ModuleType.Wing);

        // First-time players get no front-left shield, so they start with five modules.
        if (!LoadingState.FirstTimePlayer)
        {
            modules.Add(Hovercraft.ModulePositions.FRONT_LEFT, ModuleManager.ModuleType.Shield);
        }

        modules.Add(Hovercraft.ModulePositions.FRONT_RIGHT, ModuleManager.ModuleType.Shield);

        foreach (Hovercraft.ModulePositions position in modules.Keys)
        {
            // Modules are built for the singleton Hovercraft's homeworld, not for this model's
            // homeworld field.
            ModuleConfiguration config = new ModuleConfiguration(Singleton<Hovercraft>.Instance.Homeworld, modules[position], moduleLevel);
            Module module = Singleton<ModuleManager>.Instance.GetModule(config);
            module.StartMe();
            Singleton<Hovercraft>.Instance.AddModule(position, module);
        }
    }
}
