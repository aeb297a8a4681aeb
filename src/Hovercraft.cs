/*
 * Drives the player's hovercraft in two modes, chosen by assigning HovercraftState. In RACE, each
 * UpdateMe copies the track's smoothed car pose onto the root. A chain of child objects (steering,
 * height, curve tilt, hover bob, spin) then stacks each effect on its own transform. In
 * WAREHOUSE_PITSTOP_WORMHOLE, it damps toward a pose set by GoToPositionSmooth. StartMe must run
 * after a model is assigned, because it snapshots the local poses that RemoveRacingGameObjects
 * restores. MoveOnRaceTrack feeds steering and rumble strip logic, HitItem applies damage, debuffs
 * and power-ups, and InitHovercraft wires the character, model and starter modules in the required
 * order.
 */
using UnityEngine;

public class Hovercraft : Singleton<Hovercraft>, ICurveAdaptable
{

    /// <summary>
    /// Scroll speed for the rumble strip planes, scaled by race speed in AdaptToCurve's sibling
    /// AdjustRumbleStripsSpeed; for example, a speed of 6.1 gives 0.5 + 0.5 = 1.0, then negated.
    /// </summary>
    private const float RumbleStripsBaseSpeed = 0.5f;
    private const float RumbleStripsAddSpeed = 0.5f;

    /// <summary>
    /// Tilt in degrees that AdaptToCurve targets when crookedness is at +1 or -1.
    /// </summary>
    private float neigungMax = 25f;
    /// <summary>
    /// Turn rate of the track per second that CheckCrookedness maps to a crookedness of 1; faster
    /// turns are clamped.
    /// </summary>
    private float maxCrookedness = 50f;
    /// <summary>
    /// Lateral steering speed, in local units per second, that CheckSteering maps to a full value
    /// of 1.
    /// </summary>
    private float steeringmax = 35;
    /// <summary>
    /// Degrees of spin taken from rotationToDo each RaceUpdate call.
    /// </summary>
    public float rotationspeed = 5f;

    // Positions
    private HovercraftStates hovercraftState;
    /// <summary>
    /// Cached by StartMe; RaceUpdate, HitItem and CheckRumbleStrips dereference it, so StartMe must
    /// have run first.
    /// </summary>
    private RaceState racestate;

    // Objects
    public HovercraftModel hoverCraftModel;
    private GameObject steeringObject;  // used for Steering
    private GameObject hoveringObject;  // used for Floating
    private GameObject heightObject;    // used for height diff for bonus maybe used sometime
    /// <summary>
    /// Tilted around local x by AdaptToCurve.
    /// </summary>
    private GameObject curveAdaptionObject;
    /// <summary>
    /// Innermost link of the race chain; spun around y from rotationToDo and parent of the model,
    /// collider and character anchor during races.
    /// </summary>
    private GameObject rotationObject;
    /// <summary>
    /// During races both camera anchors sit under heightObject, so they follow steering and height
    /// but not tilt, bob or spin.
    /// </summary>
    public GameObject cameraAnchor;
    public GameObject cameraAnchorBonus;
    public GameObject raceCameraPosition;
    public GameObject raceCameraLookAt;
    public HovercraftShadow shadowPrefab;
    /// <summary>
    /// Instance created once by StartMe from shadowPrefab and destroyed in OnDestroy.
    /// </summary>
    private HovercraftShadow shadow;
    public HovercraftStats hovercraftStats;
    public Collider hovercraftCollider;

    // Targets for Smoothing
    private Vector3 positionToGoTo;
    /// <summary>
    /// Used by the warehouse branch of UpdateMe as the SmoothDamp time toward positionToGoTo and
    /// rotationToGoTo.
    /// </summary>
    private float goToSmoothTime;
    private Quaternion rotationToGoTo;
    /// <summary>
    /// Race height target, set in RaceUpdate to 3 on ground, 4 in booster and 11 in bonus races.
    /// </summary>
    private float heightToGoTo;

    // Velocities for Smoothing
    private Vector3 velocities = Vector3.zero;
    /// <summary>
    /// Each SmoothDamp velocity below belongs to exactly one damped value; sharing one would let
    /// the two motions disturb each other.
    /// </summary>
    private Vector3 rotationVelocities = Vector3.zero;
    private float heightVelocity;
    private float heightSmoothtime = 0.3f;
    public float steeringSmoothtime = 0.1f;
    /// <summary>
    /// hoveringSmoothtime and hoveringVelocity drive the curve tilt in AdaptToCurve, not the bob in
    /// Hover.
    /// </summary>
    private float hoveringSmoothtime = 0.1f;
    private float hoveringVelocity;
    private float steeringVelocity;
    /// <summary>
    /// Kept apart from steeringVelocity so that CenterOnRaceTrack and MoveOnRaceTrack each keep
    /// their own damping state.
    /// </summary>
    private float steeringCenteringVelocity;

    // Curves
    private float crookedness;
    private float crookednessResetVelocity;

    // Floating
    private float hoverAmplitude = 0.1f;
    /// <summary>
    /// The bob swings plus or minus 0.1 units at 1.3 cycles per second before GameTime.TimeFactor
    /// scaling.
    /// </summary>
    private float frequency = 1.3f;

    // Steering
    private float lastPositionZ;

    // Curve
    private Vector3 lastRight;

    // Rotation
    public Vector3 rotationToDo = new Vector3();

    // Bonus Situation
    public bool reachedPosition;

    // Invincibility after hit
    public float bonusInvincibilityTime = 0f;
    /// <summary>
    /// Seconds left on the rotate debuff; UpdateMe undoes the spin once this drops below zero.
    /// </summary>
    public float bonusdebuffTime = 0f;
    public float flashfrequency = 0.1f;
    public float flashTime = 1f;
    private float flashtimer = 0f;

    // Anchors etc exposed to models
    private GameObject characterAnchor;

    // To restore backup
    private Quaternion modelRotation;
    /// <summary>
    /// Local poses snapshotted by StartMe before the race chain reparents anything;
    /// RemoveRacingGameObjects writes them back.
    /// </summary>
    private Quaternion characterAnchorRotation;
    private Quaternion colliderRotation;
    private Quaternion cameraAnchorBonusRotation;
    private Quaternion cameraAnchorRotation;
    private Vector3 modelPosition;
    private Vector3 characterAnchorPosition;
    private Vector3 colliderPosition;
    private Vector3 cameraAnchorBonusPosition;
    private Vector3 cameraAnchorPosition;

    // Start called
    private bool started = false;

    // use obstacle start for fx to loose modules
    public bool StartLooseFxOnHit = false;

    // Rumblistrips
    [SerializeField]
    private float rumbleStripsSpeed;
    /// <summary>
    /// Rumble strip countdowns: reloaded from balancing values on every call while on track, and
    /// counted down while in the edge zone.
    /// </summary>
    private float rumbleStripTimer;
    private float brakeDownTimer;
    private float colorChangeTimer;
    private float handBrakeTimer;

    /// <summary>
    /// Recomputed on every CheckRumbleStrips call that passes the ignore checks.
    /// </summary>
    private bool offTrack = true;

    // Properties
    public bool MustBrakeDown { get; private set; }
    public bool HandBrake { get; private set; }

    #region Interplay
    /// <summary>
    /// Needs a model, characterAnchor, collider and both camera anchors in place, or the snapshot
    /// lines throw.
    /// </summary>
    public override void StartMe()
    {
        if (started)
            return;
        started = true;

        // The states array is indexed by the States enum value.
        racestate = (RaceState)GameController.Instance.states[(int)GameController.States.RACE];

        // save stuff to restore
        modelRotation = HoverCraftModelObj.transform.localRotation;
        characterAnchorRotation = characterAnchor.transform.localRotation;
        colliderRotation = hovercraftCollider.transform.localRotation;
        cameraAnchorBonusRotation = cameraAnchorBonus.transform.localRotation;
        cameraAnchorRotation = cameraAnchor.transform.localRotation;
        modelPosition = HoverCraftModelObj.transform.localPosition;
        characterAnchorPosition = characterAnchor.transform.localPosition;
        colliderPosition = hovercraftCollider.transform.localPosition;
        cameraAnchorBonusPosition = cameraAnchorBonus.transform.localPosition;
        cameraAnchorPosition = cameraAnchor.transform.localPosition;

        // Shadow
        if (shadow == null)
        {
            shadow = (HovercraftShadow)Instantiate(shadowPrefab);
            shadow.StartMe();
        }

        // Stats
        hovercraftStats.StartMe();

        // Each connector's parent may carry a Connector component; parents without one are
        // skipped.
        foreach (GameObject connector in HoverCraftModelObj.connectors)
        {
            Connector attachedModule = connector.transform.parent.GetComponent<Connector>();
            if (attachedModule != null)
                attachedModule.StartMe();
        }

    }

    /// <summary>
    /// The model and stats update on every call whatever the state; only the movement logic depends
    /// on hovercraftState.
    /// </summary>
    public override void UpdateMe()
    {
        // Update model
        if (hoverCraftModel != null)
            hoverCraftModel.UpdateMe();

        // Check Stats
        hovercraftStats.UpdateMe();

        switch (hovercraftState)
        {
            case HovercraftStates.RACE:
                RaceUpdate();

                // Debuff Invincibility
                if (bonusInvincibilityTime > 0f)
                {
                    // Timers may go below zero; invincibility is only compared against zero, so
                    // the small negative remainder is harmless.
                    bonusInvincibilityTime -= GameTime.DeltaTime;
                }

                // Debuff Timer
                if (bonusdebuffTime > 0f)
                {
                    bonusdebuffTime -= GameTime.DeltaTime;
                }
                // Example: 0.01 left with a delta of 0.02 gives -0.01; the debuff sound stops, a
                // spin back to 0 degrees is queued, and the reset to 0 makes this fire once.
                if (bonusdebuffTime < 0f)
                {
                    SoundManager.Instance.StopAudio(hoverCraftModel.sounds.sources[(int)HovercraftModel.Sounds.DEBUFF]);
                    RotateToAngle(0);
                    bonusdebuffTime = 0f;
                }

                break;
            // Warehouse mode has no track pose to follow, so the root itself damps toward the
            // target set by GoToPositionSmooth.
            case HovercraftStates.WAREHOUSE_PITSTOP_WORMHOLE:
                if (this.HoverCraftModelObj != null)
                    HoverCraftModelObj.ActivateBoosterShield(false);
                // for moving around on the warehouse
                transform.position = Vector3.SmoothDamp(transform.position, positionToGoTo, ref velocities, goToSmoothTime);
                transform.eulerAngles = MyUtilities.SmoothDampVectorEuler(transform.eulerAngles, rotationToGoTo.eulerAngles, ref rotationVelocities, goToSmoothTime);
                // check if position is reached
                if (Vector3.Distance(positionToGoTo, gameObject.transform.position) < 1f)
                {
                    reachedPosition = true;
                }
                break;
        }

    }

    public override void RenderMe(float sizefactor)
    {

    }
    #endregion

    #region Parameters
    /// <summary>
    /// Smooth time of the height damping in RaceUpdate; ResetHeightSmoothtime restores 0.3.
    /// </summary>
    public float HeightSmoothtime
    {
        get
        {
            return heightSmoothtime;
        }
        set
        {
            heightSmoothtime = value;
        }
    }

    /// <summary>
    /// In a bonus race, when set and RaceState.HoldSpeedAfterBonus is true, the craft uses ground
    /// height and curve tilt instead of the bonus height of 11.
    /// </summary>
    public bool SmoothHeightAfterBonus { get; set; }

    /// <summary>
    /// The setter expects a non-null model: it destroys the previous model at once, parents the new
    /// one at the root's origin and copies its character anchor pose.
    /// </summary>
    public HovercraftModel HoverCraftModelObj
    {
        get
        {
            if (hoverCraftModel != null)
            {
                return hoverCraftModel;
            }
            return null;
        }
        set
        {
            if (hoverCraftModel != null)
            {
                // DestroyImmediate removes the old model in the same frame, before the new one
                // takes its place under the root.
                DestroyImmediate(hoverCraftModel.gameObject);
            }
            hoverCraftModel = value;
            hoverCraftModel.transform.parent = gameObject.transform;
            hoverCraftModel.transform.localRotation = Quaternion.identity;
            hoverCraftModel.transform.localPosition = Vector3.zero;
            // The anchor is created only on the first assignment and reused afterwards.
            if (characterAnchor == null)
            {
                characterAnchor = new GameObject();
            }
            characterAnchor.transform.parent = gameObject.transform;
            characterAnchor.transform.localPosition = hoverCraftModel.characterAnchor.transform.localPosition;
            characterAnchor.transform.localRotation = hoverCraftModel.characterAnchor.transform.localRotation;
        }
    }

    public HovercraftStats HovercraftStats
    { 
        get 
        {
            return hovercraftStats; 
        }
    }

    public GameObject CharacterAnchor
    {
        get
        {
            return characterAnchor;
        }
    }

    /// <summary>
    /// Without a model, the getter reports All and the setter does nothing.
    /// </summary>
    public GameController.Worlds Homeworld
    {
        get
        {
            if (hoverCraftModel != null)
                return hoverCraftModel.homeworld;
            return GameController.Worlds.All;
        }
        set
        {
            if (hoverCraftModel != null)
                hoverCraftModel.homeworld = value;
        }
    }

    private Character _character;
    /// <summary>
    /// Public to write but private to read; RaceUpdate uses it to tilt the character with the
    /// curve.
    /// </summary>
    public Character character
    {
        private get { return _character; }
        set { _character = value; }
    }

    /// <summary>
    /// The model's own slot array; empty slots are null, which getFreeModulePosition and RaceUpdate
    /// rely on.
    /// </summary>
    public Module[] Modules
    {
        get
        {
            return HoverCraftModelObj.modules;
        }
    }

    public HovercraftConfiguration Configuration
    {
        get
        {
            return HoverCraftModelObj.Configuration;
        }
    }

    /// <summary>
    /// Side effects run on every assignment, even when the value matches the current state, and the
    /// field is written after them.
    /// </summary>
    public HovercraftStates HovercraftState
    {
        get { return hovercraftState; }
        set
        {
            switch (value)
            {
                // Entering RACE builds the transform chain that RaceUpdate, MoveOnRaceTrack and
                // the rotation methods use.
                case HovercraftStates.RACE:
                    if (this.HoverCraftModelObj != null)
                        SoundManager.Instance.PlayAudio(hoverCraftModel.sounds.sources[(int)HovercraftModel.Sounds.XP]);
                    CreateRacingGameObjects();
                    break;
                // Leaving for the warehouse restores parents and poses; RemoveRacingGameObjects
                // returns early if no chain exists.
                case HovercraftStates.WAREHOUSE_PITSTOP_WORMHOLE:
                    if (this.HoverCraftModelObj != null)
                        SoundManager.Instance.StopAudio(hoverCraftModel.sounds.sources[(int)HovercraftModel.Sounds.XP]);
                    RemoveRacingGameObjects();
                    break;
            }
            hovercraftState = value;
        }
    }

    //modules

    public float Shield
    {
        get
        {
            if (hoverCraftModel != null)
                return hoverCraftModel.Shield;
            return 0;
        }
    }

    /// <summary>
    /// Like Shield, Booster and Wing forward the model's value and read 0 when no model is
    /// assigned.
    /// </summary>
    public float Booster
    {
        get
        {
            if (hoverCraftModel != null)
                return hoverCraftModel.Booster;
            return 0;
        }
    }

    public float Wing
    {
        get
        {
            if (hoverCraftModel != null)
                return hoverCraftModel.Wing;
            return 0;
        }
    }

    #endregion

    /// <summary>
    /// The shadow is a separate instance made in StartMe, so it is destroyed here with the craft.
    /// </summary>
    private void OnDestroy()
    {
        if (shadow != null)
        {
            Destroy(shadow.gameObject);
        }
    }

    public void ResetHeightSmoothtime()
    {
        heightSmoothtime = 0.3f;
    }

    #region Race
    /// <summary>
    /// Runs once per race frame: choose height and crookedness by race type, snap the root to the
    /// track, then let the child chain add spin, height, tilt and bob.
    /// </summary>
    private void RaceUpdate()
    {
        // Reset Crookedness
        crookedness = 0;

        switch (racestate.currentRaceType)
        {
            case RaceState.RaceTypes.RACE_GROUND:
                HoverCraftModelObj.ActivateBoosterShield(false);
                // Reset Height
                heightToGoTo = 3f;
                // Set curve adaption
                crookedness = CheckCrookedness();
                // Track curvature and steering speed each lie in -1..1, and their sum is clamped;
                // for example, a curve of 0.6 plus steering of 0.7 gives 1.3, then 1.
                crookedness = Mathf.Clamp(crookedness + CheckSteering(), -1f, 1f);
                break;

            case RaceState.RaceTypes.RACE_BONUS:
                HoverCraftModelObj.ActivateBoosterShield(false);
                // Both a flag on this craft and the race state's HoldSpeedAfterBonus must be set
                // to keep ground behaviour during a bonus race.
                if (SmoothHeightAfterBonus && ((RaceState)GameController.Instance.states[(int)GameController.States.RACE]).HoldSpeedAfterBonus)
                {
                    // Reset Height
                    heightToGoTo = 3f;
                    // Set curve adaption
                    crookedness = CheckCrookedness();
                    crookedness = Mathf.Clamp(crookedness + CheckSteering(), -1f, 1f);
                }
                else
                {
                    // Reset Height
                    heightToGoTo = 11f;
                    // Set curve adaption
                    crookedness = Mathf.SmoothDamp(crookedness, 0, ref crookednessResetVelocity, 0.5f);
                }
                break;
            case RaceState.RaceTypes.RACE_BOOSTER:
                // The booster shield shows unless stats report it blinking.
                if (!hovercraftStats.BlinkingBooster)
                    HoverCraftModelObj.ActivateBoosterShield(true);
                // Reset Height
                heightToGoTo = 4f;
                // Set curve adaption
                crookedness = CheckCrookedness();
                crookedness = Mathf.Clamp(crookedness + CheckSteering(), -1f, 1f);
                break;
        }

        // The root takes the track's smoothed car pose each frame, so all visible offsets must
        // live on the child objects to survive this overwrite.
        transform.position = Singleton<RaceTrack>.Instance.raceTrackPath.carPosition.SmoothedObject.transform.position;
        transform.rotation = Singleton<RaceTrack>.Instance.raceTrackPath.carPosition.SmoothedObject.transform.rotation;

        //limit rotationToDo to 360 degrees
        rotationToDo.y = rotationToDo.y % 360;	
		
        //rotate some degree in either direction based on rotationspeed per frame, until rotationToDo is depleted
        if(rotationToDo.y>0)
        {
            // Turns rotationspeed per frame, and only what is left in the last step. With 5, a
            // 180 degree spin takes 36 frames.
            float step = Mathf.Min(rotationspeed, rotationToDo.y);
            // Rotates rotationObject around its own y by step degrees.
            rotationObject.gameObject.transform.Rotate(new Vector3(0,step,0),Space.Self);
            rotationToDo.y -= step;
        }

        // C# % keeps the sign, so -450 becomes -90; after either branch the remainder cannot cross
        // zero, so at most one branch turns per frame.
        if(rotationToDo.y<0)
        {
            float step = Mathf.Min(rotationspeed, -rotationToDo.y);
            rotationObject.gameObject.transform.Rotate(new Vector3(0,-step,0),Space.Self);
            rotationToDo.y += step;
        }

        // do height adaption
        heightObject.transform.localPosition = new Vector3(0, Mathf.SmoothDamp(heightObject.transform.localPosition.y, heightToGoTo, ref heightVelocity, heightSmoothtime), 0);


        // In race situation adapt the modules and the character to the curve
        if (GameController.Instance.CurrentState == GameController.States.RACE)
        {
            // Curve tilt for the craft, modules and character runs only while the global game
            // state is RACE; null module slots are skipped.
            AdaptToCurve(crookedness);
            foreach (Module module in Modules)
            {
                if (module != null)
                {
                    module.AdaptToCurve(crookedness);
                }
            }
            if (character != null)
            {
                character.AdaptToCurve(crookedness);
            }
        }

        // Hover needs hoveringObject, and the shadow needs StartMe to have created it.
        Hover();
        shadow.UpdateMe();
    }
    #endregion

    #region setup
    /// <summary>
    /// Builds steering, height, curveAdaption, hovering and rotation objects, each nested in the
    /// one before. Each copies its parent's world pose before parenting, so its local offset starts
    /// at zero. It needs StartMe to have created the shadow and a model to be assigned.
    /// </summary>
    private void CreateRacingGameObjects()
    {
        // create gameobjects
        steeringObject = new GameObject();
        steeringObject.transform.parent = gameObject.transform;
        steeringObject.transform.localRotation = Quaternion.identity;
        steeringObject.transform.localPosition = Vector3.zero;
        steeringObject.name = "steeringObject";

        heightObject = new GameObject();
        heightObject.transform.rotation = steeringObject.gameObject.transform.rotation;
        heightObject.transform.position = steeringObject.gameObject.transform.position;
        heightObject.transform.parent = steeringObject.gameObject.transform;
        heightObject.name = "heightObject";

        curveAdaptionObject = new GameObject();
        curveAdaptionObject.transform.rotation = heightObject.gameObject.transform.rotation;
        curveAdaptionObject.transform.position = heightObject.gameObject.transform.position;
        curveAdaptionObject.transform.parent = heightObject.gameObject.transform;
        curveAdaptionObject.name = "curveAdaptionObject";

        hoveringObject = new GameObject();
        hoveringObject.transform.rotation = curveAdaptionObject.gameObject.transform.rotation;
        hoveringObject.transform.position = curveAdaptionObject.gameObject.transform.position;
        hoveringObject.transform.parent = curveAdaptionObject.gameObject.transform;
        hoveringObject.name = "hoveringObject";

        rotationObject = new GameObject();
        rotationObject.transform.rotation = hoveringObject.gameObject.transform.rotation;
        rotationObject.transform.position = hoveringObject.gameObject.transform.position;
        rotationObject.transform.parent = hoveringObject.gameObject.transform;
        rotationObject.name = "rotationObject";

        // Parent all Model Parts to the rotation object
        hovercraftCollider.gameObject.transform.parent = rotationObject.transform;
        HoverCraftModelObj.gameObject.transform.parent = rotationObject.transform;
        characterAnchor.gameObject.transform.parent = rotationObject.transform;
        // The cameras go under heightObject, not rotationObject, so spin, bob and tilt do not
        // shake them.
        cameraAnchorBonus.transform.parent = heightObject.transform;
        cameraAnchor.transform.parent = heightObject.transform;
        // The shadow rides under the model, turned 90 degrees on y, and is reset the same way on
        // removal.
        shadow.transform.parent = HoverCraftModelObj.transform;
        shadow.transform.localEulerAngles = new Vector3(0, 90, 0);
        shadow.transform.localPosition = Vector3.zero;

        // Clears any spin left over from a previous race.
        rotationToDo = Vector3.zero;

        // The model's rumble strip planes are given the root as parent here and null in
        // RemoveRacingGameObjects.
        HoverCraftModelObj.ResetRumbleStripPlanesParent(gameObject.transform);
    }

    public void FinishBonus()
    {
    }

    /// <summary>
    /// Undoes CreateRacingGameObjects. The hoveringObject check returns early when the chain was
    /// never built or has already been destroyed.
    /// </summary>
    private void RemoveRacingGameObjects()
    {
        if (hoveringObject == null)
            return;
        HoverCraftModelObj.ResetRumbleStripPlanesParent(null);
        shadow.transform.parent = transform;
        shadow.transform.localEulerAngles = new Vector3(0, 90, 0);
        shadow.transform.localPosition = Vector3.zero;
        hovercraftCollider.transform.parent = transform;
        HoverCraftModelObj.transform.parent = transform;
        characterAnchor.transform.parent = transform;
        cameraAnchorBonus.transform.parent = transform;
        cameraAnchor.transform.parent = transform;
        // Parents are restored before the local poses, so the snapshot values are read in the
        // root's space.
        hovercraftCollider.transform.localPosition = colliderPosition;
        HoverCraftModelObj.transform.localPosition = modelPosition;
        characterAnchor.transform.localPosition = characterAnchorPosition;
        cameraAnchorBonus.transform.localPosition = cameraAnchorBonusPosition;
        cameraAnchor.transform.localPosition = cameraAnchorPosition;

        hovercraftCollider.transform.localRotation = colliderRotation;
        HoverCraftModelObj.transform.localRotation = modelRotation;
        characterAnchor.transform.localRotation = characterAnchorRotation;
        cameraAnchorBonus.transform.localRotation = cameraAnchorBonusRotation;
        cameraAnchor.transform.localRotation = cameraAnchorRotation;

        // The root takes the innermost object's world pose before the chain is destroyed, so the
        // craft stays where it was visibly, including steering offset and height.
        transform.position = rotationObject.transform.position;
        transform.rotation = rotationObject.transform.rotation;

        // Destroy is deferred to the end of the frame; the fields keep pointing at the objects
        // until then.
        Destroy(steeringObject);
        Destroy(heightObject);
        Destroy(curveAdaptionObject);
        Destroy(hoveringObject);
        Destroy(rotationObject);
        rotationToDo = Vector3.zero;
    }
    #endregion

    public int getModulesLeft()
    {
        return HoverCraftModelObj.getModulesLeft();
    }

    #region Bonus/Obstacles

    /// <summary>
    /// Records whether the last obstacle hit counted as damage.
    /// </summary>
    public bool ObstacleHitDamage { get; private set; }

    /// <summary>
    /// Items are ignored outside the RACE state.
    /// </summary>
    public void HitItem(RaceTrackItem item)
    {
        if (hovercraftState == HovercraftStates.RACE)
        {
            switch (item.Type)
            {
                // Setting bonusdebuffTime straight to 0 bypasses UpdateMe's expiry branch, which
                // only fires below zero.
                case RaceTrackItem.ItemType.PORTAL:
                    ResetRumbleStrips();
                    Hovercraft.Instance.bonusdebuffTime = 0;
                    Hovercraft.Instance.bonusInvincibilityTime = 0;
                    break;
                case RaceTrackItem.ItemType.RAMP:
                    // Queues a spin back to local y of 0 through RotationReset.
                    RotationReset();
                    break;
                case RaceTrackItem.ItemType.OBSTACLE:
                    // Both obstacle statistics count every hit, damaging or not.
                    Statistics.Increase(Statistics.StatisticsEntry.ObstaclesHit);
                    Statistics.Increase(Statistics.StatisticsEntry.ObstaclesHitRun);
                    // Only if not invincible and has not been hit for x time
                    if (bonusInvincibilityTime <= 0f && item.tag != "Foresight" && racestate.currentRaceType == RaceState.RaceTypes.RACE_GROUND)
                    {
                        ((RaceState)GameController.Instance.states[(int)GameController.States.RACE]).HitObstacle(1);
                        // When stats report damage, a module is lost; if none can be lost the race
                        // ends, and the camera shakes either way.
                        if (hovercraftStats.SufferedDamage())
                        {
                            if (!LooseModule())
                                ((RaceState)GameController.Instance.states[(int)GameController.States.RACE]).GameOver();
                            GameCamera.Instance.startShakeSequence(1.0f, false);
                        }
                        HoverCraftModelObj.PlayHitEffect(true);
						// Adds one second on top of what remains; for example, a leftover of -0.01
						// becomes 0.99.
						bonusInvincibilityTime += 1.0f;
						ObstacleHitDamage = true;
                    }
                    else
                    {
                        // A hit that causes no damage still plays the lighter effect, but only in
                        // ground races.
                        if (racestate.currentRaceType == RaceState.RaceTypes.RACE_GROUND)
                            HoverCraftModelObj.PlayHitEffect(false);
						ObstacleHitDamage = false;
					}

                    // Relax if you fly a bonus mission
                    if (racestate.currentRaceType == RaceState.RaceTypes.RACE_BOOSTER)
                    {
                        HoverCraftModelObj.FlyBlueStudEffect();
                    }
                    break;
                case RaceTrackItem.ItemType.ENERGYPACK:
                    hovercraftStats.HitBoosterField();
                    break;
                case RaceTrackItem.ItemType.POWERUP_DOUBLESTUD:
                    Statistics.Increase(Statistics.StatisticsEntry.DoubleStudGot);
                    // Sets the race's double stud timer to the balancing effect time rather than
                    // adding to it.
                    racestate.bonusTimeStud = BalancingController.Instance.gamePlayValues.powerUpEffectTime;
                    HoverCraftModelObj.FlyDoubleStuds();
                    Hud.Instance.ActivateDoubleStudAnimation(true);
                    SoundManager.Instance.PlayAudio(hoverCraftModel.sounds.sources[(int)HovercraftModel.Sounds.DOUBLE_STUDS]);
                    break;
                case RaceTrackItem.ItemType.DEBUFF_ROTATE:
                    Statistics.Increase(Statistics.StatisticsEntry.DebufGot);
                    // Applied only on the ground and without invincibility. Two debuffs landing
                    // before one RaceUpdate sum to 360, and the modulo there turns that into no
                    // spin.
                    if (racestate.currentRaceType == RaceState.RaceTypes.RACE_GROUND && bonusInvincibilityTime <= 0f)
                    {
                        bonusdebuffTime = BalancingController.Instance.gamePlayValues.powerUpEffectTime;
                        rotationToDo.y += 180;
                        SoundManager.Instance.PlayAudio(hoverCraftModel.sounds.sources[(int)HovercraftModel.Sounds.DEBUFF]);
                    }
                    break;
            }

        }
    }

    #endregion

    #region Race

    /// <summary>
    /// Input 0..1 maps to -1..1 and then to a local z offset. For example, with a track width of 40
    /// an input of 1 targets z = -(40 / 2 - 6) = -14, and 0.5 targets the centre.
    /// </summary>
    public void MoveOnRaceTrack(float relativeHorizontalPosition)
    {
        // Out-of-range input is clamped first, so the target never passes the track edge minus 6.
        relativeHorizontalPosition = Mathf.Clamp01(relativeHorizontalPosition) * 2 - 1;
        AdjustRumbleStripsSpeed();
        CheckRumbleStrips(relativeHorizontalPosition);
        // steeringObject exists only while racing, so outside races only the rumble strip logic
        // runs.
        if (steeringObject != null)
        {
            steeringObject.transform.localPosition = new Vector3(
                0,
                0,
                Mathf.SmoothDamp(steeringObject.transform.localPosition.z, -relativeHorizontalPosition * (Singleton<RaceTrack>.Instance.Width / 2 - 6), ref steeringVelocity, steeringSmoothtime));
        }
    }

    public void ResetRumbleStrips()
    {
        HoverCraftModelObj.ActivateRumbleStripPlane(HovercraftModel.Position.All, false);
    }

    /// <summary>
    /// Below speed 2 only the base of 0.5 applies. Speed 12.2 gives 0.5 + 0.5 * 2 = 1.5, negated
    /// before it is sent to the model.
    /// </summary>
    private void AdjustRumbleStripsSpeed()
    {
        rumbleStripsSpeed = RumbleStripsBaseSpeed;
        if (RaceState.Speed >= 2)
        {
            rumbleStripsSpeed += RumbleStripsAddSpeed * (RaceState.Speed / 6.1f);
        }
        rumbleStripsSpeed = -rumbleStripsSpeed;
        HoverCraftModelObj.UpdateRumbleStripsSpeed(rumbleStripsSpeed);
    }

    private void CheckRumbleStrips(float relativeHorizontalPosition, bool debuffed = false)
    {
        if (!HoverCraftModelObj.HasRumbleStrips)
            return;
        bool ignore = false;
        // A pending spin over 3 degrees, a non-ground race or active invincibility hides the
        // planes and returns before the timers or brake flags change.
        if (rotationToDo.y >= 3f || rotationToDo.y <= -3f)
            ignore = true;
        if (racestate.currentRaceType != RaceState.RaceTypes.RACE_GROUND)
            ignore = true;
        if (bonusInvincibilityTime > 0)
            ignore = true;
        if (ignore)
        {
            HoverCraftModelObj.ActivateRumbleStripPlane(HovercraftModel.Position.All, false);
            return;
        }

        // The edge zone is the outer rumbleStripsWidth of the -1..1 range; with a width of 0.1,
        // any position with a magnitude of 0.9 or more counts as off track.
        if (1 - Mathf.Abs(relativeHorizontalPosition) <= BalancingController.Instance.gamePlayValues.rumbleStripsWidth)
        {
            offTrack = true;
        }
        else
        {
            // Reloading every on-track frame makes each excursion start all delays fresh.
            offTrack = false;
            rumbleStripTimer = BalancingController.Instance.gamePlayValues.rumbleStripsSideFxStartDelay;
            brakeDownTimer = BalancingController.Instance.gamePlayValues.rumbleStripsBrakeDownStartDelay;
            colorChangeTimer = BalancingController.Instance.gamePlayValues.rumbleStripsChangeColorDelay;
            handBrakeTimer =  BalancingController.Instance.gamePlayValues.rumbleStripsBrakeDownStartDelay;
        }
        if (offTrack)
        {
            rumbleStripTimer -= GameTime.DeltaTime;
            if (rumbleStripTimer <= 0f)
            {
                brakeDownTimer -= GameTime.DeltaTime;
                colorChangeTimer -= GameTime.DeltaTime;
                // The hand brake counts only after the brake delay expires, and both load the same
                // delay. With a side delay of 0.5 and a brake delay of 1, side effects start at
                // 0.5 s, braking at 1.5 s and the hand brake at 2.5 s.
                handBrakeTimer -= (brakeDownTimer <= 0 ? GameTime.DeltaTime : 0);
                // The sign picks the plane side; positive input is right.
                bool isright = relativeHorizontalPosition > 0;
                HoverCraftModelObj.ActivateRumbleStripPlane((isright ? HovercraftModel.Position.Right : HovercraftModel.Position.Left), true);
                if (colorChangeTimer <= 0f)
                {
                    HoverCraftModelObj.UpdateRumbleStripsColor(true, false);
                }
            }
        }
        else
        {
            HoverCraftModelObj.ActivateRumbleStripPlane(HovercraftModel.Position.All, false);
            HoverCraftModelObj.UpdateRumbleStripsColor(true, true);
        }

        // While brakeDownTimer is at or below zero the rumble sound is requested on every call.
        if (brakeDownTimer <= 0f)
        {
            SoundManager.Instance.PlayStandardAudio(SoundManager.StandardSounds.RUMBLE);
        }

        MustBrakeDown = brakeDownTimer <= 0f;
        HandBrake = handBrakeTimer <= 0f;

    }

    /// <summary>
    /// Damps to the centre over 2 seconds using its own velocity, separate from player steering.
    /// </summary>
    public void CenterOnRaceTrack()
    {
        if (steeringObject != null)
        {
            steeringObject.transform.localPosition = new Vector3(0, 0, Mathf.SmoothDamp(steeringObject.transform.localPosition.z, 0, ref steeringCenteringVelocity, 2f));
        }
    }

    /// <summary>
    /// Returns the signed turn of the root's right vector per second, divided by maxCrookedness.
    /// For example, 1 degree in 0.02 s gives 50 per second and so 1.0. lastRight is not updated on
    /// the early return, nor while RaceUpdate skips this call in a plain bonus race, so the next
    /// valid call measures the turn since then, clamped to 1.
    /// </summary>
    private float CheckCrookedness()
    {
        float angle = MyUtilities.AngleSigned(gameObject.transform.right, lastRight, gameObject.transform.up);

        // Do not set crooked
        if (float.IsNaN(angle) || float.IsInfinity(angle) || GameTime.DeltaTime == 0)
        {
            return 0f;
        }

        angle /= GameTime.DeltaTime;
        lastRight = gameObject.transform.right;

        return Mathf.Clamp(1.0f / maxCrookedness * angle, -1.0f, 1.0f);
    }

    /// <summary>
    /// Returns lateral steering speed divided by steeringmax; for example, a 0.7 move in 0.02 s
    /// gives 35 per second and so 1.0. It needs the race chain, and a zero delta returns before
    /// lastPositionZ is updated.
    /// </summary>
    private float CheckSteering()
    {
        // The sign is current minus last z, so moving toward positive local z is positive.
        float steeringSpeed = -(this.lastPositionZ - steeringObject.transform.localPosition.z);

        if (GameTime.DeltaTime == 0)
        {
            return 0.0f;
        }

        steeringSpeed /= GameTime.DeltaTime;
        this.lastPositionZ = steeringObject.transform.localPosition.z;

        return Mathf.Clamp(1.0f / steeringmax * steeringSpeed, -1.0f, 1.0f);
    }

    #endregion

    #region modules
    public void AddModule(ModulePositions position, Module module)
    {
        HoverCraftModelObj.AddModule(position, module);
    }

    public bool LooseModule()
    {
        return HoverCraftModelObj.LooseModule(StartLooseFxOnHit);
    }
    #endregion

    #region movements
    /// <summary>
    /// The bob is a sine of Time.time, scaled by GameTime.TimeFactor, so it flattens to zero when
    /// that factor is 0.
    /// </summary>
    private void Hover()
    {
        float idleTimeAmp = hoverAmplitude * (Mathf.Sin(2 * Mathf.PI * frequency * (Time.time - GameTime.DeltaTime)));

        hoveringObject.transform.localPosition = new Vector3(0, idleTimeAmp * GameTime.TimeFactor, 0);
    }

    /// <summary>
    /// Only stores targets; UpdateMe moves the craft toward them while in the warehouse state.
    /// </summary>
    public void GoToPositionSmooth(Vector3 position, Quaternion rotation, float smoothTime)
    {
        goToSmoothTime = smoothTime;
        positionToGoTo = position;
        rotationToGoTo = rotation;
        reachedPosition = false;
    }

    /// <summary>
    /// Places the craft at once and sets the smoothing targets to the same pose, so a later
    /// warehouse update holds still.
    /// </summary>
    public void GoToPosition(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
        positionToGoTo = position;
        rotationToGoTo = rotation;
        reachedPosition = true;
    }

    #endregion

    #region modules
    /// <summary>
    /// Returns the index of the first null slot as a ModulePositions value; slots [m, m, null, ...]
    /// give 2, which is BACK_BOTTOM_LEFT.
    /// </summary>
    public ModulePositions getFreeModulePosition()
    {
        int i = 0;
        bool foundEmpty = false;
        foreach (Module module in HoverCraftModelObj.modules)
        {
            if (module == null)
            {
                foundEmpty = true;
                break;
            }
            i++;
        }
        if (foundEmpty)
        {
            return (ModulePositions)i;
        }
        else
        {
            // will never be used if module number in the hangar gets correct.
            return ModulePositions.BACK_TOP_LEFT;
        }
    }
    #endregion

    #region Rotation
    /// <summary>
    /// Sets the world rotation, not the local one, so it ignores the track orientation of the chain
    /// above.
    /// </summary>
    public void ResetRotation()
    {
        rotationObject.gameObject.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Queues the difference from the current local y, with no shortest-path wrap: going from 270
    /// to 0 queues -270 rather than +90. It does nothing outside races.
    /// </summary>
    public void RotateToAngle(int nAngle)
    {
        if (rotationObject != null)
        {
            rotationToDo.y = nAngle - (rotationObject.gameObject.transform.localEulerAngles.y);
        }
    }

    /// <summary>
    /// Adds to any spin already pending instead of replacing it.
    /// </summary>
    public void RotateForAngle(int nAngle)
    {
        rotationToDo.y += nAngle;
    }

    /// <summary>
    /// Same effect as RotateToAngle(0).
    /// </summary>
    public void RotationReset()
    {
        if (rotationObject != null)
        {
            rotationToDo.y = (-rotationObject.gameObject.transform.localEulerAngles.y);
        }
    }
    #endregion

    public void Hide()
    {
        HoverCraftModelObj.Hide();
    }

    public void Show()
    {
        HoverCraftModelObj.Show();
    }

    #region Initialization

    /// <summary>
    /// Order matters: the model comes from the character singleton's homeworld and must be assigned
    /// before StartMe snapshots its poses. The craft is then placed at the origin before the six
    /// starter modules are added.
    /// </summary>
    public static void InitHovercraft()
    {
        Singleton<CharacterManager>.Instance.GetCharacter(GameController.Worlds.Earth, (GameController.Gender.Male));
        HovercraftModel hoverCraftModel = Singleton<ModuleManager>.Instance.GetHovercraftModel(Singleton<Character>.Instance.homeworld);
        Singleton<ModuleManager>.Instance.GetHovercraftInstance();
        Singleton<Hovercraft>.Instance.HoverCraftModelObj = hoverCraftModel;
        Singleton<Hovercraft>.Instance.StartMe();
        Singleton<Hovercraft>.Instance.GoToPosition(Vector3.zero, Quaternion.identity);
        AddModules(6);
    }

    /// <summary>
    /// Modules are cumulative in a fixed order: 1 and 2 are back wings, 3 and 4 are back boosters,
    /// 5 and 6 are front shields. Each is the first entry ModuleManager returns for the homeworld,
    /// at the GameController level when useSetting is true and level 1 otherwise.
    /// </summary>
    private static void AddModules(int numberOfModules, bool useSetting = true)
    {
        ModuleManager.Levels level = (useSetting ? Singleton<GameController>.Instance.ModulesInitLevel : ModuleManager.Levels.LEVEL_1);
        if (numberOfModules >= 1)
        {
            Module wingBackLeft = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld, ModuleManager.ModuleType.Wing, level)[0];
            Singleton<Hovercraft>.Instance.AddModule(ModulePositions.BACK_BOTTOM_LEFT, wingBackLeft);
        }
        if (numberOfModules >= 2)
        {
            Module wingBackRight = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld, ModuleManager.ModuleType.Wing, level)[0];
            Singleton<Hovercraft>.Instance.AddModule(ModulePositions.BACK_BOTTOM_RIGHT, wingBackRight);
        }
        if (numberOfModules >= 3)
        {
            Module boosterBackLeft = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld, ModuleManager.ModuleType.Booster, level)[0];
            Singleton<Hovercraft>.Instance.AddModule(ModulePositions.BACK_TOP_LEFT, boosterBackLeft);
        }
        if (numberOfModules >= 4)
        {
            Module boosterBackRight = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld, ModuleManager.ModuleType.Booster, level)[0];
            Singleton<Hovercraft>.Instance.AddModule(ModulePositions.BACK_TOP_RIGHT, boosterBackRight);
        }
        if (numberOfModules >= 5)
        {
            Module shieldFrontLeft = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld, ModuleManager.ModuleType.Shield, level)[0];
            Singleton<Hovercraft>.Instance.AddModule(ModulePositions.FRONT_LEFT, shieldFrontLeft);
        }
        if (numberOfModules >= 6)
        {
            Module shieldFrontRight = Singleton<ModuleManager>.Instance.GetModules(Singleton<Hovercraft>.Instance.Homeworld, ModuleManager.ModuleType.Shield, level)[0];
            Singleton<Hovercraft>.Instance.AddModule(ModulePositions.FRONT_RIGHT, shieldFrontRight);
        }
    }

    #endregion

    #region PathAdaption

    /// <summary>
    /// Damps the x tilt toward neigungMax times crookedness; for example, 0.5 targets 12.5 degrees.
    /// SmoothDampAngle treats a local angle of 350 as -10, and a NaN result is skipped so the
    /// transform is never given an invalid angle.
    /// </summary>
    public void AdaptToCurve(float crookedness)
    {
        float desiredAngle = neigungMax * crookedness;
        float newAngle = Mathf.SmoothDampAngle(curveAdaptionObject.transform.localEulerAngles.x, desiredAngle, ref hoveringVelocity, hoveringSmoothtime);
        if (!float.IsNaN(newAngle))
        {
            curveAdaptionObject.transform.localEulerAngles = new Vector3(newAngle, 0, 0);
        }
    }

    #endregion

    /// <summary>
    /// The values match the indexes of the model's modules array, which getFreeModulePosition
    /// depends on.
    /// </summary>
    public enum ModulePositions
    {
        BACK_TOP_LEFT = 0,
        BACK_TOP_RIGHT = 1,
        BACK_BOTTOM_LEFT = 2,
        BACK_BOTTOM_RIGHT = 3,
        FRONT_LEFT = 4,
        FRONT_RIGHT = 5,
    }

    public enum HovercraftStates
    {
        WAREHOUSE_PITSTOP_WORMHOLE,
        RACE
    }

    public enum HovercraftSounds
    {
        FLOATING,
        CRASHDOWN,
        EXPLOSION
    }
}
