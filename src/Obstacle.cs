/*
 * A moving track obstacle that is pooled and reused. A separate RaceTrackPosition object moves
 * along a path, and the obstacle copies its pose each frame. A chain of helper objects (steering,
 * height, curve adaption, hovering, rotation) each adds one effect: lane offset, tilt into curves
 * or bobbing, with the model at the bottom. StartMe builds the chain once and must run before
 * ActivateMe, which resets it, sets the path speed for the ObstacleType and starts the path. On
 * hovercraft contact the obstacle becomes a physics body, flies off and returns to the pool after
 * 3 s.
 */
using UnityEngine;
using System.Collections;

public class Obstacle : RaceTrackItem, ICurveAdaptable
{
    public enum ObstacleType
    {
        TOWARDS = 0,
        STIFF = 1,
        AWAY = 2,
        SIDEWAYS = 3
    }

    /// <summary>
    /// This holds the right vector from the previous frame; comparing it with the current one
    /// measures the turning rate.
    /// </summary>
    private Vector3 lastRight;

    public ObstacleType myType = ObstacleType.STIFF;
    private float hoverAmplitude = 0.5f;
    private float hoveringVelocity;
    private float frequency = 0.7f;

    /// <summary>
    /// This is the largest tilt in degrees, reached when the turning rate hits maxCrookedness
    /// degrees per second.
    /// </summary>
    private float neigungMax = 15f;
    private float maxCrookedness = 50f;
    private float hoveringSmoothtime = 0.1f;
    private float sidewaysMoveSpeed = 0.1f;
    private float speedTowards = 0.1f;
    private float speedAway = 0.1f;
    /// <summary>
    /// hitHovercraft stops path following. protectedHit also selects the scripted fly-away in
    /// UpdateMe instead of pure physics.
    /// </summary>
    private bool hitHovercraft;
    private bool protectedHit;

    public AudioSource obstacleHit;
    public AudioSource obstacleMove;

    public RaceTrackPosition myposition;

    private GameObject steeringObject;
    private GameObject hoveringObject;
    private GameObject heightObject;
    private GameObject curveAdaptionObject;
    private GameObject rotationObject;
    public RaceTrackPosition myPositionPrefab;
    public GameObject myAnimator;

    public RaceTrackPoint startpoint;
    private RaceTrackItemSpawner.Lanes sidewaysMoveFrom;
    private RaceTrackItemSpawner.Lanes sidewaysMoveTo;
    private float sidewaysMoveProgress;
    public Vector3 offsetposition;
    public Vector3 impactpower;
    
    private RaceState raceState;
    private RaceTrackItemPool pool;

    private float flySpeed;
    private Vector3 flyDirection;
    private GameObject startPoint;
    private float speedSubtractor;
    /// <summary>
    /// DestroyMeLater sets this when it schedules the pool return, so the path end or DestroyMeNow
    /// cannot return the obstacle a second time.
    /// </summary>
    private bool destroyedByCrash = false;

    public TrailRenderer[] trailRenderer;

    public override void StartMe()
    {
        Type = ItemType.OBSTACLE;
        myposition = (RaceTrackPosition) GameObject.Instantiate(myPositionPrefab);
        // The tracker stays unparented while active, so moving the obstacle does not drag its own
        // path tracker.
        myposition.transform.parent = null;
        myposition.name = "positionObject";
        myposition.Smoothing = 0;

        steeringObject = new GameObject();
        steeringObject.transform.parent = this.gameObject.transform;
        steeringObject.name = "steeringObject"; 

        heightObject = new GameObject();
        heightObject.transform.parent = steeringObject.gameObject.transform;
        heightObject.name = "heightObject";

        curveAdaptionObject = new GameObject();
        curveAdaptionObject.transform.parent = heightObject.gameObject.transform;
        curveAdaptionObject.name = "curveAdaptionObject";

        hoveringObject = new GameObject();
        hoveringObject.transform.parent = curveAdaptionObject.gameObject.transform;
        hoveringObject.name = "hoveringObject";

        rotationObject = new GameObject();
        rotationObject.transform.parent = hoveringObject.gameObject.transform;
        rotationObject.name = "rotationObject";

        // The model hangs at the end of the chain, so it inherits every layer's offset.
        myAnimator.transform.parent = rotationObject.transform;

        trailRenderer = this.GetComponentsInChildren<TrailRenderer>();

        raceState = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;
        pool = Singleton<RaceTrackItemPool>.Instance;
       

     }
    public override void UpdateMe()
    {
        // Scripted flight: speedSubtractor grows by 30 per second up to about 100 and is taken off
        // flySpeed each frame until flySpeed is at or below -20. The obstacle first shoots away
        // along flyDirection, then drifts back the opposite way.
        if(protectedHit){

            if (speedSubtractor < 100f){
                speedSubtractor += GameTime.DeltaTime * 30f;
            }
            if(flySpeed > -20f){
                flySpeed -= speedSubtractor;
            }
            // The move is relative to the parent's axes.
            transform.Translate(flyDirection * flySpeed * GameTime.DeltaTime, transform.parent);

        } else if (!hitHovercraft){
            
            if(myposition != null){
                myposition.UpdateMe();
                transform.position = myposition.SmoothedObject.transform.position;
                transform.rotation = myposition.SmoothedObject.transform.rotation;
            }
            Hover();
            HoverSideways();

            // This applies the lane offset set by HoverSideways, which lies along local z.
            steeringObject.transform.localPosition = offsetposition;
            
            // The tilt target follows the turning rate; for example, 0.6 gives 9 degrees.
            float modifier = CheckCrookedness();
            modifier = Mathf.Clamp(modifier, -1f, 1f);
            AdaptToCurve(modifier);
        } 

        // Audio stops during the explosion ending and pauses when game time is paused. Otherwise
        // the loop restarts if it has stopped.
        if(raceState.currentRaceType == RaceState.RaceTypes.ENDING_EPIC_EXPLOSION){
			Singleton<SoundManager>.Instance.StopAudio(this.obstacleMove);
        }
        else if(GameTime.Paused && this.obstacleMove.isPlaying)
        {
            Singleton<SoundManager>.Instance.PauseAudio(this.obstacleMove);                
        }
        // Keeps the move loop playing again after a pause, but not through the explosion.
        else if(!GameTime.Paused && !this.obstacleMove.isPlaying)
        {
            Singleton<SoundManager>.Instance.PlayAudio(this.obstacleMove);                                
        }
    }

    public override void ActivateMe()
    {
        // Every helper's pose is reset to the obstacle's own, because a pooled obstacle keeps the
        // tilt, hover and offset from its last use.
        this.myposition.transform.parent = null;
        this.myposition.transform.rotation = this.gameObject.transform.rotation;
        this.myposition.transform.position = this.gameObject.transform.position;

        steeringObject.transform.rotation = this.gameObject.transform.rotation;
        steeringObject.transform.position = this.gameObject.transform.position;

        heightObject.transform.rotation = this.gameObject.transform.rotation;
        heightObject.transform.position = this.gameObject.transform.position;

        curveAdaptionObject.transform.rotation = this.gameObject.transform.rotation;
        curveAdaptionObject.transform.position = this.gameObject.transform.position;

        hoveringObject.transform.rotation = this.gameObject.transform.rotation;
        hoveringObject.transform.position = this.gameObject.transform.position;

        rotationObject.transform.rotation = this.gameObject.transform.rotation;
        rotationObject.transform.position = this.gameObject.transform.position;

        myAnimator.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
        myAnimator.transform.localPosition = Vector3.zero;

        switch(myType){
            case ObstacleType.STIFF:
                myposition.PersonalSpeed = 0f;
            break;

            case ObstacleType.AWAY:
                // AWAY moves forward along the path. For example, difficulty 2 with an increase of
                // 0.05 per level gives 0.1 + 0.1 = 0.2. The model is turned 180 degrees to face
                // its travel.
                myposition.PersonalSpeed = speedAway + RaceState.difficulty * Singleton<BalancingController>.Instance.gamePlayValues.obstacleMoveSpeedIncreasePerDifficulty;
                myAnimator.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            break;

            case ObstacleType.SIDEWAYS:
                myposition.PersonalSpeed = 0f;
            break;

            case ObstacleType.TOWARDS:
                // TOWARDS uses the same size with a negative sign, so it runs against the path
                // direction.
                myposition.PersonalSpeed = (-1f) * (speedTowards + RaceState.difficulty * Singleton<BalancingController>.Instance.gamePlayValues.obstacleMoveSpeedIncreasePerDifficulty);
            break;
            
        }

        SetModelFromBehaviour();

        // Reaching the path end returns the obstacle to the pool. Crossing into another track part
        // moves its registration there.
        myposition.ReachedEndOfPathFkt = DestroyMeNow;
        myposition.ChangedParentFkt = ChangeParent;
        myposition.StartMe(this.startpoint,0f);
        transform.position = myposition.SmoothedObject.transform.position;
        transform.rotation = myposition.SmoothedObject.transform.rotation;

        // This is cleared after use, so startpoint must be set again before each ActivateMe.
        startpoint = null;

        this.myAnimator.GetComponent<Collider>().enabled = true;
        // The body is kinematic and without gravity while following the path; OnTriggerEnter
        // switches both back.
        this.rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        destroyedByCrash = false;
        
        Singleton<SoundManager>.Instance.PlayAudio(this.obstacleMove);         

        foreach(TrailRenderer tr in this.trailRenderer){
            tr.Reset(this);
        }
    }

    public override void DeactivateMe()
    {
        // The tracker is parented back under the obstacle so it stays with it while it waits in
        // the pool.
        this.myposition.transform.parent = this.transform;
        Singleton<SoundManager>.Instance.StopAudio(this.obstacleMove);                 
        hitHovercraft = false;
        protectedHit = false; 
        myposition.Smoothing = 0;
        destroyedByCrash = false;
    }

    public override void DestroyMeNow()
    {
        // After a crash, DestroyMeLater already handles the pool return.
        if(!destroyedByCrash){
        StartCoroutine(this.DestroyMefast());
        } 
    }

    private IEnumerator DestroyMeLater()
    {

        if(!destroyedByCrash){
        destroyedByCrash = true;
        yield return new WaitForSeconds(3f);
        pool.ReturnObstacle(this);
        }
    }

    private IEnumerator DestroyMefast()
    {
        // The flag is checked before the one-frame wait.
        if(!destroyedByCrash){
            yield return null;
            pool.ReturnObstacle(this);
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Hovercraft")
            return;

        hitHovercraft = true;
        Singleton<SoundManager>.Instance.PlayAudio(obstacleHit);
        Singleton<Hovercraft>.Instance.HitItem(this);


        // This is the direction from the hovercraft model to the obstacle. Its y is made
        // non-negative and scaled by 0.9, so the obstacle always leaves level or upward.
        flyDirection = heightObject.transform.position - Singleton<Hovercraft>.Instance.hoverCraftModel.transform.position;
        flyDirection.Normalize();
        flyDirection.y = Mathf.Abs(flyDirection.y);
        flyDirection.y *= 0.9f;

        // Disabling the model's collider means one contact gives only one hit.
        myAnimator.GetComponent<Collider>().enabled = false;
        this.rigidbody.isKinematic = false;
        this.rigidbody.mass = 1000;
        this.rigidbody.angularDrag = 0.5f;
        this.rigidbody.useGravity = true;

        switch(raceState.currentRaceType){
            case RaceState.RaceTypes.RACE_GROUND:
            case RaceState.RaceTypes.RACE_BONUS:
                // Below speed 2.5 the factor is 90, otherwise 60: speed 2.4 gives 216, but 2.5
                // gives 150. Other race types keep the earlier flySpeed.
                float speedParameter = RaceState.Speed < 2.5 ? 90 : 60;
                flySpeed = speedParameter * RaceState.Speed;
            break;

            case RaceState.RaceTypes.RACE_BOOSTER:
                flySpeed = 800;
            break;
        }

        speedSubtractor = 0f;

        // With ObstacleHitDamage off the hit is protected and UpdateMe's scripted flight takes
        // over. Otherwise impactpower is applied as an instant velocity change.
        protectedHit = !Singleton<Hovercraft>.Instance.ObstacleHitDamage;

        if(!protectedHit){
            rigidbody.AddForce(transform.localRotation * impactpower, ForceMode.VelocityChange);
        }

        // The same spin is applied in both cases.
        rigidbody.AddTorque(100f, 0f, -50f);

        StartCoroutine(DestroyMeLater());
	}

    private void OnDestroy()
    {
        // While active the tracker is not a child, so destroying this object would not remove it.
        if(myposition != null){
            Destroy(myposition.gameObject);
        }
        
    }

    private void OnDrawGizmos()
    {
        
    }

    private void SetModelFromBehaviour()
    {
        Transform modelParent = myAnimator.transform;

        // This expects at least five model children: 0-2 are random variants for STIFF and AWAY, 3
        // is for TOWARDS and 4 for SIDEWAYS.
        foreach (Transform child in modelParent)
        {
            child.gameObject.SetActive(false);
        }

        if(myType == ObstacleType.STIFF || myType == ObstacleType.AWAY)
        {
            // The three variants get chances of 0.33, 0.33 and 0.34.
            float randomValue = UnityEngine.Random.value;

            if(randomValue < 0.33f){
                modelParent.GetChild(0).gameObject.SetActive(true);
            }
            else if(randomValue < 0.66f){
                modelParent.GetChild(1).gameObject.SetActive(true);
            }
            else{
                modelParent.GetChild(2).gameObject.SetActive(true);
            }
        }
        else if(myType == ObstacleType.TOWARDS)
        {
            modelParent.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            modelParent.GetChild(4).gameObject.SetActive(true);
        }

    }

    private void Hover()
    {
        // The obstacle bobs 0.5 around a base of 1.5, so y runs from 1.0 to 2.0 with a period of
        // about 1.43 s at 0.7 Hz.
        float hoverOffset = hoverAmplitude * Mathf.Sin(2f * Mathf.PI * frequency * (  Time.time - Time.deltaTime));
       hoveringObject.transform.localPosition = new Vector3(0, hoverOffset + 1.5f, 0);
    }

    private void HoverSideways()
    {
        if(GameTime.Paused)
            return;

        if(this.myType == ObstacleType.SIDEWAYS)
        {
            // If either end is lane ___, there is no sideways movement and the offset stays as it
            // is.
            if(this.sidewaysMoveFrom != RaceTrackItemSpawner.Lanes.___ &&
               this.sidewaysMoveTo != RaceTrackItemSpawner.Lanes.___)
            {

                offsetposition = new Vector3(0,0, Mathf.Lerp(
                        RaceTrackItemSpawner.getRelativeLanePosition(sidewaysMoveFrom),
                        RaceTrackItemSpawner.getRelativeLanePosition(sidewaysMoveTo),
                        sidewaysMoveProgress
                    )
                );
               
                // Progress advances per frame, not per second. At difficulty 0 the step is 0.01,
                // so one pass between lanes takes 100 frames.
                sidewaysMoveProgress += (sidewaysMoveSpeed + (RaceState.difficulty * Singleton<BalancingController>.Instance.gamePlayValues.obstacleMoveSpeedIncreasePerDifficulty/2)) / 10;
                
                // At the end the lanes swap and progress restarts, so the obstacle swings back and
                // forth.
                if(sidewaysMoveProgress >= 1f)
                {
                    RaceTrackItemSpawner.Lanes lane = sidewaysMoveFrom;
                    this.sidewaysMoveFrom = sidewaysMoveTo;
                    this.sidewaysMoveTo = lane;

                    this.sidewaysMoveProgress = 0;
                }
            }
        }
    }

    public void setSidewaysMovementLanes(RaceTrackItemSpawner.Lanes nFrom, RaceTrackItemSpawner.Lanes nTo)
    {
        this.sidewaysMoveFrom = nFrom;
        this.sidewaysMoveTo = nTo;
    }

    
    private float CheckCrookedness()
    {
        float angle = MyUtilities.AngleSigned(this.gameObject.transform.right, lastRight, this.gameObject.transform.up);

        // A bad angle or zero delta time, as while paused, returns early without updating
        // lastRight.
        if(float.IsNaN(angle) || float.IsInfinity(angle) || GameTime.DeltaTime == 0)
        {
            return 0f;
        }

        // This turns the per-frame angle into degrees per second: 0.5 degrees in a 1/60 s frame is
        // 30, which becomes 0.6 after dividing by 50.
        angle /= GameTime.DeltaTime;
        
        this.lastRight = this.gameObject.transform.right;

        return Mathf.Clamp(1f / this.maxCrookedness * angle,-1f,1f);
    }

    public void ChangeParent(RaceTrackPart lastPart, RaceTrackPart newPart)
    {
        lastPart.ItemRemoved(this);
        newPart.AddItem(this);
    }

    public void AdaptToCurve(float crookedness)
    {
        // The x euler angle eases toward neigungMax × crookedness over about 0.1 s.
        // SmoothDampAngle handles the wrap at 360.
        float crookedAngle = Mathf.SmoothDampAngle(curveAdaptionObject.transform.localEulerAngles.x, neigungMax * crookedness, ref hoveringVelocity, hoveringSmoothtime);

        if (!float.IsNaN(crookedAngle))
        {
            curveAdaptionObject.transform.localEulerAngles = new Vector3(crookedAngle, 0f, 0);
        }
    }





    /// <summary>
    /// Because of the Conditional attribute, calls to this method compile only when DEBUG_ME is
    /// defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_ME")]
    void DrawRays()
    {
        if(protectedHit){
            Gizmos.color = Color.cyan;
            Gizmos.DrawRay(startPoint.transform.position, flyDirection * 50);

            Gizmos.color = Color.red;
            Gizmos.DrawRay(transform.position, flyDirection * 50);
        }
    }

    [System.Diagnostics.Conditional("DEBUG_ME")]
    void CreateHitPoint()
    {
        // This marks where the hovercraft model was, as the origin of DrawRays' cyan ray.
        startPoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        startPoint.transform.localScale = Vector3.one * 3;
        startPoint.transform.position = Singleton<Hovercraft>.Instance.hoverCraftModel.transform.position;
    }

}
