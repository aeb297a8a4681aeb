using System.Collections;
using UnityEngine;
using HovermodelSounds = HovercraftModel.Sounds;

public class RaceState : GameState
{
    public enum RaceTypes
    {
        RACE_GROUND,
        RACE_BONUS,
        RACE_BOOSTER,
        ENDING_GO_INTO_GATE,
        ENDING_EPIC_EXPLOSION,
        ENDING_QUIT
    }

    public enum StateSounds
    {
        BACKGROUND = 0
    }

    public const float minSpeed = 2f;
    public const float maxSpeed = 6.10f;
    private const float SmoothingOffset = 0.25f;

    public RaceTrack RaceTrackPrefab;
    public Hovercraft HovercraftPrefab;

    public RaceTypes currentRaceType;

    private RaceTrack raceTrack;
    private Hovercraft hovercraft;
    private GameCamera gameCamera;
    private InputController inputController;
    private Hud hud;
    private Character character;

    int studs;
    static bool studFlareBlinking = false;
    public Vector3 flareSize;
    public float bonusTimeStud = 0;
    public int studmultiplyer = 1;
    private int lastMultiplier = 1;

    private float metercounter;

    public static int difficulty = 0;

    private static GameController.Worlds currentLevel = GameController.Worlds.All;
    private static GameController.Worlds lastLevel = GameController.Worlds.All;

    public static float calcSpeed { get; private set; }
    private static float displaySpeed = minSpeed;
    private static float speedToUse = 0;
    private static float speedBalancingFactor = 0.0f;

    GroundPlane ground;
    WorldAssetHolder assets = null;

    public float bonusLevelSpeed = 2f;
    [Range(0.0887f, 0.2535f)]
    public float speedMultiplier = 0.15f;

    [Range(1, 5)]
    public int assesedPlayerSkill = 1;

    [Range(0.0f, 3.0f)]
    public float BonusOverSmoothTime = 1.2f;

    public static float Speed
    {
        get
        {
            return speedToUse;
        }
    }
    public static GameController.Worlds Level
    {
        get
        {
            return RaceState.currentLevel;
        }
    }

    /// <summary>
    /// True only while the first tutorial statistic is below 1 and the loading state reports a
    /// first-time player. It makes the opening fade longer.
    /// </summary>
    public bool FirstTimeRacing
    {
        get
        {
            bool isFirstPlayer = true;
            return (Statistics.Get(Statistics.StatisticsEntry.TutorialOne) < 1) && LoadingState.FirstTimePlayer == isFirstPlayer;
        }
    }

    public EpicExplosion epicExplosion;
    #region run stuff
    protected override IEnumerator InitializeMeImplementation()
    {
        // A race entered with no craft (a development start) gets the racer and the craft with its
        // model here, as WormholeState does, before the racer's homeworld picks the world.
        if (!Singleton<Hovercraft>.hasInstance)
        {
            Hovercraft.InitHovercraft();
        }
        int sceneIndex = -1;
        if (RaceState.lastLevel == GameController.Worlds.All)
        {
            // The scene index is the world value plus one, so the scene build order must keep the
            // same offset.
            sceneIndex = (int)Singleton<Character>.Instance.homeworld + 1;
            RaceState.currentLevel = Singleton<Character>.Instance.homeworld;
            initialStartWorld = RaceState.currentLevel;
            currentCycleWorld = RaceState.currentLevel;
            cyclingThroughWorlds = true;
            RaceState.lastLevel = RaceState.currentLevel;
        }
        else
        {
            // Rolls again until the world differs from the one just left. lastLevel is set by
            // GoToPitStop, so every portal trip changes the world.
            while (RaceState.currentLevel == RaceState.lastLevel)
            {
                RaceState.currentLevel = GetWorldFromCycleOrRandom();
                sceneIndex = (int)RaceState.currentLevel + 1;
            }
        }

        LightmapSettings.lightmaps = new LightmapData[0];
        AsyncOperation scene = Application.LoadLevelAdditiveAsync(sceneIndex);
        yield return scene;
        Debug.Log("Loading Level " + RaceState.currentLevel + " complete");


        raceTrack = (RaceTrack)Instantiate(RaceTrackPrefab);

        yield return new WaitForSeconds(0);
        Singleton<Hovercraft>.Instance.HoverCraftModelObj.ActivateModuleLostFXonEmptyConnectors();
        Singleton<Character>.Instance.StartMe();

        yield return new WaitForSeconds(0);
    }

    public override void StartMeImplementation()
    {
        flareSize = new Vector3(4.0f, 4.0f, 4.0f);

        assets = FindObjectOfType<WorldAssetHolder>();
        gameCamera = Singleton<GameCamera>.Instance;
        hovercraft = Singleton<Hovercraft>.Instance;
        character = Singleton<Character>.Instance;
        inputController = Singleton<InputController>.Instance;

        if (assets != null)
        {
            ground = assets.groundPlane;
        }

        hud = Singleton<Hud>.Instance;


        inputController.VirtualFieldOfView = Singleton<BalancingController>.Instance.gamePlayValues.headMovementSensitivity;

        if (ground != null)
        {
            ground.StartMe();
        }
        speedBalancingFactor = Singleton<BalancingController>.Instance.gamePlayValues.speedFactor;

        calcSpeed = displaySpeed;
        speedToUse = displaySpeed * speedBalancingFactor;

        hovercraft.HoverCraftModelObj.ActivateJetBeams(true);
    }
    #region game running
    public override void RunImplementation()
    {
        Singleton<Character>.Instance.ActivateFaceLayer(true);

        LightmapSettings.lightmapsMode = LightmapsMode.Single;

        // clear garbage assets before
        Resources.UnloadUnusedAssets();

        gameCamera.MyCamera.clearFlags = CameraClearFlags.Skybox;
        // Layer 31 is added to the culling mask. 1u << 31 does not fit in a positive int, so the
        // cast has to be unchecked.
        gameCamera.MyCamera.cullingMask |= unchecked((int)(1u << 31));

        raceTrack.StartMe();
        hovercraft.HovercraftState = Hovercraft.HovercraftStates.RACE;

        // the face
        character.headRenderer.gameObject.layer = LayerMask.NameToLayer("Face");
        character.transform.position = hovercraft.CharacterAnchor.transform.position;
        character.transform.rotation = hovercraft.CharacterAnchor.transform.rotation;
        character.transform.parent = hovercraft.CharacterAnchor.transform;
        hovercraft.character = character;
        character.SetBonusMode(false);
        character.Race();

        hud.StartMe();
        hud.hovercraftStats = hovercraft.HovercraftStats;

        currentRaceType = RaceTypes.RACE_GROUND;
        Singleton<SoundManager>.Instance.PlayAudio(assets.sounds, (int)StateSounds.BACKGROUND);
        assets.renderSettings.SetValues();

        assets.ActivateLights(true);
        Singleton<GameController>.Instance.LightManager.StartMe();

        // Dead is set at the start of a race as well as in GameOver.
        Statistics.Set(Statistics.StatisticsEntry.Dead, 1);

        hovercraft.GoToPosition(raceTrack.raceTrackPath.carPosition.gameObject.transform.position, raceTrack.raceTrackPath.carPosition.gameObject.transform.rotation);
        hovercraft.UpdateMe();

        gameCamera.Smoothing = 0.0f;
        // The camera is placed at once with smoothing 0, then smoothing goes back to 0.05 below.
        // Without this it would glide over from wherever it was in the last state.
        gameCamera.PositionImmediate = raceTrack.raceTrackPath.cameraPosition.gameObject.transform.position + new Vector3(0.0f, 12.0f, 0.0f);
        gameCamera.LookAtPosition = hovercraft.gameObject.transform.position;

        gameCamera.UpdateMe();
        gameCamera.Smoothing = 0.05f;

        if (assets.cameraScripts != null)
        {
            gameCamera.AddComponents(assets.cameraScripts.cameraComponents);
        }

        gameOver = false;
        GameTime.Paused = false;

        if(resetGUAValues)
        {
            racingTime = 0;

            hitPortals = 0;
            missedBonusJumps = 0;

            for(int i=0; i< racingInLevels.Length; i++)
                racingInLevels[i] = 0;
            for(int i = 0; i < lostTrackingInLevels.Length; i++)
                lostTrackingInLevels[i] = 0;
        }

        raceWasQuit = false;
        resetGUAValues = false;

        prevTrackingStatus = inputController.isHeadTracking;


        // First-time players get a 2.5 s fade instead of 1.5 s.
        float delay = this.FirstTimeRacing ? 2.5f : 1.5f;
        Singleton<GameController>.Instance.InstantFade(delay);
    }

    private GameController.Worlds currentCycleWorld;
    private bool cyclingThroughWorlds;

    GameController.Worlds GetWorldFromCycleOrRandom()
    {
        // Steps to the next world and wraps at All, which marks the end of the enum. The cycle
        // stops once it comes back round to the start world, and from then on worlds are random.
        currentCycleWorld = (GameController.Worlds)currentCycleWorld + 1;
        if(currentCycleWorld == GameController.Worlds.All)
        {
            currentCycleWorld = GameController.Worlds.Earth;
        }

        if(currentCycleWorld == initialStartWorld)
        {
            cyclingThroughWorlds = false;
        }

        if (cyclingThroughWorlds)
            return currentCycleWorld;
        // The int overload of Random.Range excludes the maximum, so this gives 0 to 3.
        return (GameController.Worlds)Mathf.FloorToInt(Random.Range(0, 4));
    }

    public override void AtomicUpdateMe()
    {
        character.UpdateMe();
    }

    bool restoreGameSpeed = false;
    private float currentRestoredGameSpeed = 0;
    private float toBeRestoredSpeed = 0;
    private float refSpeed = 0;

    public bool HoldSpeedAfterBonus = false;
    public bool CenterInactiveHovercraft = false;

    private int toBeRestoredMultiplier = 0;

    private float rumbleStripNextShake = 0f;
    private float looseModuleTimer = 0f;
    private float waitAfterModuleOff = 0f;

    private bool raceWasQuit = false;
    private bool gameOver = false;

    private bool resetGUAValues = false;

    private GameController.Worlds initialStartWorld;

    private bool prevTrackingStatus = false;
    private int hitPortals = 0;
    private int missedBonusJumps = 0;
    private float[] racingInLevels = new float[5];
    private int[] lostTrackingInLevels = new int[5];
    private float nextDistanceMsg = 0;
    private float racingTime = 0;

    public override void UpdateMe()
    {
        switch (state)
        {
            case GameStateStates.STARTING:
                hovercraft.RotateToAngle(0);
                state = GameStateStates.STARTED;
                break;

            case GameStateStates.RUNNING:

                hud.UpdateMe();

                #region studMultipleAndFlareSize
                StudFlareSizeUpdate();
                #endregion

                #region headtrackingStatistics
                // Head position reads mirrored, so a low x counts as the right side.
                if (inputController.RelativeHeadPosition.x < 0.3f)
                    Statistics.Set(Statistics.StatisticsEntry.HeadTrackingRightDone, 1.0f);
                if (inputController.RelativeHeadPosition.x > 0.7f)
                    Statistics.Set(Statistics.StatisticsEntry.HeadTrackingLeftDone, 1.0f);
                #endregion

                metercounter += speedToUse * GameTime.DeltaTime;

                // The remainder is dropped when reset, so DistanceRun counts slightly fewer than
                // the actual meters.
                if (metercounter > 1.0f)
                {
                    Statistics.Increase(Statistics.StatisticsEntry.DistanceRun);
                    metercounter = 0;
                }

                Statistics.Increase(Statistics.StatisticsEntry.DistanceOverall, displaySpeed * GameTime.DeltaTime);

                #region bonus studs activity
                if (bonusTimeStud > 0)
                {
                    bonusTimeStud -= GameTime.DeltaTime;
                }
                else
                {
                    bonusTimeStud = 0;
                }
                #endregion

                #region studustipcatorPos
                if (currentRaceType == RaceTypes.RACE_GROUND)
                {
                    // Multiplier from the whole speed step, for example displaySpeed 5 gives 5 - 2
                    // = 3. The range 0 to 4 is also used to index racingInLevels and
                    // lostTrackingInLevels, which both have 5 entries.
                    studmultiplyer = Mathf.Clamp(Mathf.RoundToInt(displaySpeed - minSpeed), 0, 4);
                }
                #endregion

                if (ground != null)
                {
                    ground.UpdateMe();
                }

                raceTrack.UpdateMe();
                hovercraft.UpdateMe();

                hud.Studs = studs;
                hud.StudMultiplyer = studmultiplyer;

                hud.UpdateMe();

                #region hovercrafStatics & tracking evaluation
                if (prevTrackingStatus != inputController.isHeadTracking)
                {
                    prevTrackingStatus = inputController.isHeadTracking;
                    // A tracking loss is counted against the speed level active when it happens.
                    if (!inputController.isHeadTracking)
                        lostTrackingInLevels[studmultiplyer]++;
                }


                if (inputController.isHeadTracking)
                {
                    racingTime += GameTime.DeltaTime;
                    // Time in bonus is left out of the per-level racing times.
                    if (currentRaceType != RaceTypes.RACE_BONUS)
                        racingInLevels[studmultiplyer] += GameTime.DeltaTime;

                    nextDistanceMsg -= GameTime.DeltaTime;
                    if (nextDistanceMsg <= 0)
                    {
                        nextDistanceMsg = 10f;
                        Singleton<Analytics>.Instance.Messages.DistanceToCam((int)inputController.HeadDistance);
                    }
                }
                #endregion
                #region updateHovercraftMethodPerState
                switch (currentRaceType)
                {
                    case RaceTypes.RACE_GROUND:

                        gameCamera.Position = hovercraft.raceCameraPosition.transform.position;
                        gameCamera.LookAtGameObject = hovercraft.raceCameraLookAt;

                        if (hovercraft.HoverCraftModelObj.HasRumbleStrips && hovercraft.MustBrakeDown)
                        {
                            looseModuleTimer -= GameTime.DeltaTime;
                            if (looseModuleTimer <= 0)
                            {
                                // While braking on rumble strips, one module is lost every 3
                                // seconds. If no module can be lost, the game ends.
                                looseModuleTimer = 3.0f;
                                if (!hovercraft.LooseModule())
                                {
                                    Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.RUMBLE);
                                    GameOver();
                                    // Leaves UpdateMe at once so nothing else runs this frame
                                    // after GameOver has switched states.
                                    return;
                                }
                                Singleton<GameCamera>.Instance.startShakeSequence(3.0f, true);
                                waitAfterModuleOff = 0.5f;
                            }
                            waitAfterModuleOff -= GameTime.DeltaTime;
                            if (waitAfterModuleOff <= 0)
                            {
                                Singleton<GameCamera>.Instance.startShakeSequence(0.5f, false);
                            }
                        }
                        else
                        {
                            waitAfterModuleOff = 0f;
                            looseModuleTimer = 3.0f;

                            // Speed grows by speedMultiplier per second. At 0.15, going from 2 to
                            // 6.1 takes about 27 seconds of braking-free racing.
                            calcSpeed = Mathf.Clamp(calcSpeed + GameTime.DeltaTime * speedMultiplier, minSpeed, maxSpeed);
                        }
                        // Speed only changes in whole steps. For example calcSpeed 4.9 gives
                        // displaySpeed 4, and speedToUse becomes 4 × speedFactor.
                        displaySpeed = Mathf.FloorToInt(calcSpeed);
                        speedToUse = displaySpeed * speedBalancingFactor;
                        if (GameTime.Paused)
                        {
                            if (hovercraft.HoverCraftModelObj.RumbleStripsActive)
                            {
                                hovercraft.ResetRumbleStrips();
                            }
                        }
                        else
                        {

                            if (restoreGameSpeed)
                            {
                                // After a bonus, speed eases from bonusLevelSpeed back to the
                                // saved ground speed. It stops once it is within 0.1 of the
                                // target, and it only advances while not paused.
                                currentRestoredGameSpeed = Mathf.SmoothDamp(currentRestoredGameSpeed, toBeRestoredSpeed, ref refSpeed, BonusOverSmoothTime);
                                speedToUse = currentRestoredGameSpeed;
                                if (currentRestoredGameSpeed >= toBeRestoredSpeed - 0.1f)
                                {
                                    restoreGameSpeed = false;
                                }
                            }

                            // Engine pitch follows speed. For example speedToUse 2.8 gives pitch
                            // 2.
                            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.HOVER].pitch = speedToUse / 1.4f;
                            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.HOVER].volume = 0.2f;

                            raceTrack.raceTrackPath.Speed = speedToUse;
                            if (inputController.isHeadTracking)
                            {
                                if (hovercraft.bonusdebuffTime > 0)
                                {
                                    hovercraft.MoveOnRaceTrack(inputController.RelativeHeadPosition.x);
                                }
                                else
                                {
                                    // Head x is mirrored here. While bonusdebuffTime is positive,
                                    // the unmirrored value is used, so steering is reversed.
                                    hovercraft.MoveOnRaceTrack(1 - inputController.RelativeHeadPosition.x);
                                }
                            }
                            else if (CenterInactiveHovercraft)
                            {
                                hovercraft.CenterOnRaceTrack();
                            }
                        }
                        break;

                    case RaceTypes.RACE_BOOSTER:
                        gameCamera.Position = hovercraft.raceCameraPosition.transform.position;
                        gameCamera.LookAtGameObject = hovercraft.raceCameraLookAt;
                        // Booster uses a fixed speed and ignores the balancing factor.
                        speedToUse = 5.1f;
                        if (!GameTime.Paused)
                        {
                            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.HOVER].pitch = speedToUse / 1.4f;
                            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.HOVER].volume = 0.5f;

                            raceTrack.raceTrackPath.Speed = speedToUse;

                            if (inputController.isHeadTracking)
                            {
                                hovercraft.MoveOnRaceTrack(1 - inputController.RelativeHeadPosition.x);
                            }
                            else if (CenterInactiveHovercraft)
                            {
                                hovercraft.CenterOnRaceTrack();
                            }
                        }
                        break;

                    case RaceTypes.RACE_BONUS:


                        gameCamera.Position = (hovercraft.SmoothHeightAfterBonus) ? hovercraft.raceCameraPosition.transform.position : hovercraft.cameraAnchor.transform.position;
                        gameCamera.LookAtGameObject = (hovercraft.SmoothHeightAfterBonus) ? hovercraft.raceCameraLookAt : hovercraft.cameraAnchorBonus;
                        if (!GameTime.Paused)
                        {
                            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.HOVER].pitch = bonusLevelSpeed / 1.4f;
                            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.HOVER].volume = 0.0f;

                            raceTrack.raceTrackPath.Speed = bonusLevelSpeed;
                            if (hovercraft.SmoothHeightAfterBonus)
                            {
                                if (inputController.isHeadTracking)
                                {
                                    hovercraft.MoveOnRaceTrack(1 - inputController.RelativeHeadPosition.x);
                                }
                                else if (CenterInactiveHovercraft)
                                {
                                    hovercraft.CenterOnRaceTrack();
                                }
                            }
                            else
                            {
                                hovercraft.MoveOnRaceTrack(0.5f);
                            }
                            if (inputController.BlopArea == BlopInput.BlopAreas.RIGHT)
                            {
                                character.setBend(Character.BendPositions.BendRight);
                                Statistics.Set(Statistics.StatisticsEntry.HandTrackingRightDone, 1.0f);
                            }
                            else if (inputController.BlopArea == BlopInput.BlopAreas.LEFT)
                            {
                                character.setBend(Character.BendPositions.BendLeft);
                                Statistics.Set(Statistics.StatisticsEntry.HandTrackingLeftDone, 1.0f);
                            }
                            else
                            {
                                character.setBend(Character.BendPositions.NoBend);
                            }
                        }
                        break;
                }
                #endregion
                if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
                {
                    // Pause only toggles when the track's pause control is not in use, but the
                    // menu message is sent either way.
                    if (!raceTrack.pause.inUse)
                    {
                        GameTime.Paused = (!GameTime.Paused);
                    }
                    Singleton<Analytics>.Instance.Messages.EnterMenuState(GameController.States.RACE, string.Empty, GameTime.Paused);
                }
                if (gameController.Mode == GameController.ReleaseMode.Test)
                {
                    RaceDebug();
                }
                break;

            case GameStateStates.STOPPING:

                hovercraft.UpdateMe();
                raceTrack.UpdateMe();

                switch (currentRaceType)
                {
                    case RaceTypes.ENDING_GO_INTO_GATE:
                        if (hovercraft.reachedPosition)
                        {
                            if (assets.cameraScripts != null)
                            {
                                gameCamera.RemoveComponents(assets.cameraScripts.cameraComponents);
                            }
                            state = GameStateStates.STOPPED;
                        }
                        break;
                    case RaceTypes.ENDING_EPIC_EXPLOSION:
                        epicExplosion.UpdateMe();
                        if (!epicExplosion.isRunning)
                        {
                            if (assets.cameraScripts != null)
                            {
                                gameCamera.RemoveComponents(assets.cameraScripts.cameraComponents);
                            }
                            epicExplosion.Reset();
                            character.Idle();
                            hovercraft.Show();
                            state = GameStateStates.STOPPED;
                        }
                        break;

                    case RaceTypes.ENDING_QUIT:
                        state = GameStateStates.STOPPED;
                        break;
                }
                break;
        }
    }

    public override void RenderMe(float sizeFactor)
    {
        if (bonusTimeStud > 0)
        {
            // The HUD flag follows the remaining bonus time, which UpdateMe counts down.
            hud.bonusStuds = true;
        }
        else
        {
            hud.bonusStuds = false;
        }
        switch (state)
        {
            case GameStateStates.RUNNING:
                hud.RenderMe(sizeFactor);
                break;
            case GameStateStates.STOPPING:
                switch (currentRaceType)
                {
                    case RaceTypes.ENDING_EPIC_EXPLOSION:
                        epicExplosion.RenderMe(sizeFactor);
                        break;
                }
                break;
        }
        raceTrack.RenderMe(sizeFactor);
    }
    #endregion
    public override void StopMeImplementation()
    {
        Singleton<Character>.Instance.ActivateFaceLayer(false);

        // Every stop takes 2 off the static speed. After a portal, the next world starts two speed
        // steps slower, and StartMeImplementation carries the lowered value over.
        calcSpeed -= 2;
        displaySpeed = Mathf.FloorToInt(calcSpeed);
        speedToUse = displaySpeed * speedBalancingFactor;

        raceTrack.raceTrackPath.Speed = 0f;

        Singleton<SoundManager>.Instance.StopAudioFromAllObstacles();
        Singleton<SoundManager>.Instance.StopHovercraftFloating();
    }

    protected override IEnumerator DestroyMeImplementation()
    {
        // The counters are cleared for the next run only after a quit or game over. Portal trips
        // between worlds keep adding to the same totals.
        resetGUAValues = (raceWasQuit || gameOver);
        if (raceWasQuit || gameOver)
        {
            Singleton<Analytics>.Instance.Messages.HitPortalsCount(hitPortals);
            Singleton<Analytics>.Instance.Messages.MissedBonusCount(missedBonusJumps);
            Singleton<Analytics>.Instance.Messages.RacingDuration((int)racingTime);
            Singleton<Analytics>.Instance.Messages.RacingInLevels(racingInLevels);
            Singleton<Analytics>.Instance.Messages.TrackingLostInLevels(lostTrackingInLevels);
        }

        character.transform.parent = null;
        yield return null;
        Destroy(Singleton<RaceTrack>.Instance.gameObject);
    }
    #endregion
    #region flareSizeUpdate
    void StudFlareSizeUpdate()
    {
        if (lastMultiplier != studmultiplyer)
        {
            lastMultiplier = studmultiplyer;
            // The static flag keeps a second flare animation from starting while one is running.
            if (!studFlareBlinking)
            {
                StartCoroutine("FlareSizeChange", 0f);
            }
        }

        if (bonusTimeStud > 0)
        {
            if (!studFlareBlinking)
            {
                // During bonus time the flare stays large for the power-up effect time before
                // shrinking.
                StartCoroutine("FlareSizeChange", Singleton<BalancingController>.Instance.gamePlayValues.powerUpEffectTime);
            }
        }
    }
    #endregion
    #region studsFlareChange

    /// <summary>
    /// Grows the flare to 8, holds it for time seconds if time is not 0, then shrinks it back to 4.
    /// </summary>
    private IEnumerator FlareSizeChange(float time)
    {
        float speed = 15f;
        studFlareBlinking = true;
        // A lerp only nears its target, so the loops end within a hundredth of it.
        while (flareSize.x < 7.99f)
        {
            flareSize = Vector3.Lerp(flareSize, new Vector3(8, 8, 8), Time.deltaTime * speed);
            yield return null;
        }
        if (time != 0f)
        {
            yield return new WaitForSeconds(time);
        }
        while (flareSize.x > 4.01f)
        {
            flareSize = Vector3.Lerp(flareSize, new Vector3(4, 4, 4), Time.deltaTime * speed);
            yield return null;
        }
        studFlareBlinking = false;
    }
    #endregion
    #region Bonus
    public void StartBonusTime()
    {
        // A running booster is ended first, which puts the state back to ground so the bonus can
        // start below.
        if(currentRaceType == RaceTypes.RACE_BOOSTER)
        {
            EndBoosterTime();
        }
        if (currentRaceType == RaceTypes.RACE_GROUND)
        {
            // The multiplier is saved so EndBonusTime can restore it. During the bonus it is 0,
            // which makes coins count single.
            toBeRestoredMultiplier = studmultiplyer;
            studmultiplyer = 0;

            character.SetBonusMode(true);
            gameCamera.FieldOfView = 80f;

            hovercraft.bonusdebuffTime = -1.0f;
            hovercraft.bonusInvincibilityTime = 0;


            currentRaceType = RaceTypes.RACE_BONUS;
            gameCamera.Smoothing = 0.1f;



            float dimValue = 0.0f;
            switch(RaceState.currentLevel)
            {
                case GameController.Worlds.Earth:
                case GameController.Worlds.Pirate:
                    dimValue = 0.2f;
                    break;
                case GameController.Worlds.Robot:
                case GameController.Worlds.Alien:
                    dimValue = 0.5f;
                    break;
            }

            Singleton<GameController>.Instance.LightManager.DimMainLightsIntensity(dimValue, 0.5f, true);
            StartCoroutine(StartBonusTransitionEnd());
        }
    }
    public void IncreaseMissedBonus()
    {
        missedBonusJumps++;
    }

    IEnumerator StartBonusTransitionEnd()
    {
        yield return new WaitForSeconds(1f);
        gameCamera.LookAtGameObject = hovercraft.cameraAnchorBonus;
        gameCamera.Smoothing = 0.0f;
    }

    /// <summary>
    /// Resetting the ramp counter keeps a new bonus from coming up right after this one.
    /// </summary>
    public void EndBonusTime()
    {
        // to not get multiple bonuses in a short time
        SpawnlogicStd.sincelastRamp = 0;

        // Invincibility covers the smoothing time plus an offset. With the defaults that is 1.2 +
        // 0.25 = 1.45 s, while the height settles in 1.2 - 0.25 = 0.95 s.
        hovercraft.bonusInvincibilityTime += BonusOverSmoothTime + SmoothingOffset;

        hovercraft.SmoothHeightAfterBonus = true;
        hovercraft.HeightSmoothtime = BonusOverSmoothTime - SmoothingOffset;

        character.SetBonusMode(false);

        gameCamera.SmoothingTime = BonusOverSmoothTime;
        gameCamera.Smoothing = 0.3f;
        gameCamera.FieldOfView = 60f;

        currentRestoredGameSpeed = bonusLevelSpeed;
        // speedToUse is not changed in the bonus case, so it still holds the ground speed from
        // before the bonus.
        toBeRestoredSpeed = speedToUse;
        studmultiplyer = toBeRestoredMultiplier;

        // When HoldSpeedAfterBonus is set, the ground state and speed restore wait until
        // EndBonusTransitionEnd.
        if (!HoldSpeedAfterBonus)
        {
            restoreGameSpeed = true;
            currentRaceType = RaceTypes.RACE_GROUND;
        }
        gameCamera.LookAtGameObject = hovercraft.raceCameraLookAt;

        Singleton<GameController>.Instance.LightManager.ResetMainLightsIntensity(0.5f);
        StartCoroutine(EndBonusTransitionEnd());
    }

    IEnumerator EndBonusTransitionEnd()
    {
        // Waits for the full smoothing time before handing the camera and height back to normal.
        yield return new WaitForSeconds(BonusOverSmoothTime);

        if (HoldSpeedAfterBonus)
        {
            currentRaceType = RaceTypes.RACE_GROUND;
        }
        hovercraft.ResetHightSmoothtime();

        gameCamera.LookAtGameObject = hovercraft.cameraAnchorBonus;
        gameCamera.ResetSmoothingTime();
        gameCamera.Smoothing = 0.05f;

        hovercraft.SmoothHeightAfterBonus = false;
    }

    #endregion


    #region Booster

    public void StartBoosterTime()
    {
        if (currentRaceType == RaceTypes.RACE_GROUND)
        {
            toBeRestoredMultiplier = studmultiplyer;
            // Booster forces the highest multiplier. EndBoosterTime puts back the saved value.
            studmultiplyer = 4;

            hovercraft.bonusdebuffTime = -1.0f;
            gameCamera.IncreaseSpeedEffect();
            hovercraft.hoverCraftModel.sounds.sources[(int)HovermodelSounds.TUNNEL].Play();

            currentRaceType = RaceTypes.RACE_BOOSTER;
        }
    }

    /// <summary>
    /// The multiplier comes from the value saved by StartBoosterTime. Resetting the energy pack
    /// counter spaces out the next booster.
    /// </summary>
    public void EndBoosterTime()
    {
        studmultiplyer = toBeRestoredMultiplier;
        SpawnlogicStd.sincelastEnergyPack = 0;
        currentRaceType = RaceTypes.RACE_GROUND;
        // Gives one extra second of invincibility when leaving the booster.
        hovercraft.bonusInvincibilityTime++;
        Singleton<GameCamera>.Instance.DecreaseSpeedEffect();
    }

    #endregion
    #region gameRelevant methods

    public void GotCoin(int number)
    {
        int mult = 1;
        if (bonusTimeStud > 0)
        {
            mult = 2;
        }
        // For example 3 coins at multiplier 2 during bonus time give 3 × 3 × 2 = 18.
        int studgain = number * (studmultiplyer + 1) * mult;

        studs = studs + studgain;
    }

    public void HitObstacle(int nStrength)
    {
        // When the path runs at displaySpeed × speedFactor, this is displaySpeed - 1. For example
        // speed step 4 gives skill 3.
        int currentSkill = Mathf.FloorToInt(raceTrack.raceTrackPath.Speed/Singleton<BalancingController>.Instance.gamePlayValues.speedFactor) - 1;
        // Skill and ramp rate move by one step, or two when the gap is larger than one. Each step
        // changes the rate by 0.025 per second.
        if(currentSkill > assesedPlayerSkill && assesedPlayerSkill < 5)
        {
            speedMultiplier += 0.025f;
            assesedPlayerSkill++;
            if((currentSkill - 1) > assesedPlayerSkill)
            {
                speedMultiplier += 0.025f;
                assesedPlayerSkill++;
            }
        }
        else if(currentSkill < assesedPlayerSkill && assesedPlayerSkill > 1 && assesedPlayerSkill > Statistics.Get(Statistics.StatisticsEntry.PortalsUsedRun))
        {
            speedMultiplier -= 0.025f;
            assesedPlayerSkill--;
            if ((currentSkill + 1) < assesedPlayerSkill)
            {
                speedMultiplier -= 0.025f;
                assesedPlayerSkill--;
            }
        }
        // Every hit costs two speed steps. The ground clamp keeps it at minSpeed or more.
        calcSpeed -= 2f;
    }

    public void GoToPitStop(GameObject gateLocation)
    {
        gameCamera.Smoothing = 1.5f;
        hitPortals++;
        Statistics.Increase(Statistics.StatisticsEntry.PortalsUsedRun, 1);
        Singleton<SoundManager>.Instance.StopAudio(assets.sounds, (int)StateSounds.BACKGROUND);

        currentRaceType = RaceTypes.ENDING_GO_INTO_GATE;
        hovercraft.HovercraftState = Hovercraft.HovercraftStates.WAREHOUSE_PITSTOP_WORMHOLE;
        hovercraft.GoToPositionSmooth(gateLocation.transform.position, gateLocation.transform.rotation, 0.3f);
        gameController.GoToState(GameController.States.WORMHOLE, false);
        // A craft with fewer than 6 modules goes to the pit stop. Otherwise it goes straight back
        // into a race.
        if (hovercraft.getModulesLeft() < 6)
        {
            WormholeState.stateToGoTo = GameController.States.PITSTOP;
        }
        else
        {
            WormholeState.stateToGoTo = GameController.States.RACE;
        }
        // Records the world being left so the next InitializeMeImplementation picks a different
        // one.
        RaceState.lastLevel = RaceState.currentLevel;
    }


    public void GameOver()
    {
        GameTime.Paused = false;
        Singleton<SoundManager>.Instance.StopAudio(assets.sounds, (int)StateSounds.BACKGROUND);

        currentRaceType = RaceTypes.ENDING_EPIC_EXPLOSION;
        hovercraft.ResetRotation();
        epicExplosion.StartMe();
        hovercraft.HovercraftState = Hovercraft.HovercraftStates.WAREHOUSE_PITSTOP_WORMHOLE;

        hovercraft.bonusInvincibilityTime = 0;
        hovercraft.bonusdebuffTime = 0;

        hovercraft.ResetRumbleStrips();

        // Coins are banked into the totals and the save slot before the count is cleared.
        Statistics.Increase(Statistics.StatisticsEntry.CoinCollectedAlltime, studs);
        Statistics.Set(Statistics.StatisticsEntry.CoinCollectedRun, studs);
        Singleton<SaverLoader>.Instance.SelectedSlot.Studs += studs;

        difficulty = 0;
        SpawnlogicStd.traveledDistance = 0;
        studs = 0;
        studmultiplyer = 0;
        displaySpeed = minSpeed;
        // Speed is set to 0 here, but the ground clamp raises calcSpeed back to minSpeed on the
        // first running update.
        calcSpeed = (minSpeed - minSpeed);

        Singleton<BalancingController>.Instance.spawningValues.mindistanceObs = Singleton<BalancingController>.Instance.spawningValues.mindistanceObsStartGame;
        Singleton<BalancingController>.Instance.spawningValues.maxdistanceObs = Singleton<BalancingController>.Instance.spawningValues.maxdistanceObsStartGame;

        GameOverState.IsReturnedFromRace = true;

        gameController.GoToState(GameController.States.WORMHOLE, false);
        // The target state is set just after GoToState. This relies on WORMHOLE reading
        // stateToGoTo later, not during the call.
        WormholeState.stateToGoTo = GameController.States.GAMEOVER;
        WormholeState.blackScreen = true;
        hovercraft.bonusInvincibilityTime = 0;
        Statistics.Increase(Statistics.StatisticsEntry.RoundsPlayed);
        Statistics.Set(Statistics.StatisticsEntry.Dead, 1);
        // Clearing lastLevel makes the next race start at the home world again and restart the
        // cycle.
        RaceState.lastLevel = GameController.Worlds.All;
        Singleton<Character>.Instance.ActivateFaceLight(true);

        gameOver = true;
    }

    public void QuitRace()
    {
        QuitReset();
        Singleton<SoundManager>.Instance.StopAudio(assets.sounds, (int)StateSounds.BACKGROUND);

        currentRaceType = RaceTypes.ENDING_QUIT;
        hovercraft.HovercraftState = Hovercraft.HovercraftStates.WAREHOUSE_PITSTOP_WORMHOLE;

        gameController.GoToState(GameController.States.WORMHOLE, true);
        WormholeState.stateToGoTo = GameController.States.GAMEOVER;
        WormholeState.blackScreen = true;
    }

    /// <summary>
    /// Clears level and speed state so the next run starts fresh at the home world.
    /// </summary>
    public void QuitReset()
    {
        raceWasQuit = true;

        RaceState.lastLevel = GameController.Worlds.All;
        currentLevel = GameController.Worlds.All;

        difficulty = 0;
        SpawnlogicStd.traveledDistance = 0;
        studs = 0;
        studmultiplyer = 0;
        displaySpeed = minSpeed;
        calcSpeed = (minSpeed - minSpeed);
    }
    private void RaceDebug()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            GameOver();
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            currentLevel = GameController.Worlds.Earth;
            ((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GoToPitStop(hovercraft.gameObject);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            currentLevel = GameController.Worlds.Pirate;
            ((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GoToPitStop(hovercraft.gameObject);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            currentLevel = GameController.Worlds.Robot;
            ((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GoToPitStop(hovercraft.gameObject);
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            currentLevel = GameController.Worlds.Alien;
            ((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GoToPitStop(hovercraft.gameObject);
        }
    }

    #endregion
}
