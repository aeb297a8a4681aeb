/*
 * Plays a video and watches the input controller for a head or for movement, pausing and dimming
 * the video while detection lasts and showing a figure that follows the head. Each AtomicUpdateMe
 * runs InputActionDetection, which either leaves at once when returnOnDetection is set or waits
 * for the head to stay in a centre window for one second. JumpToStage then starts a coroutine that
 * sets isGoingToNextState to stop detection, destroys the clip, shows LoadingImage for
 * ShowImageDuration seconds and asks the game controller for GoToState. StartMeImplementation
 * resets the prompt and timers on each start.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class DemoVideoState : GameState
{
    /// <summary>
    /// Half-size in pixels of the centre window, scaled by curSizeFactor; with factor 1 on a
    /// 1920-wide screen, x must lie between 810 and 1110.
    /// </summary>
    private const int headPositionTolerance = 150;

    private const string moveCloser = "move closer to the screen\ntry to place head";
    private const string holdPosition = "hold position";
    private const string ready = "Ready";

    private const float outlineMultiplier = 2.5f;

    [Range(0f, 10f)] 
    public float ShowImageDuration = 4f;

    public ControlledMovieTexture VideoControllerPrefab;
    public ControlledMovieTexture VideoController { get; private set; }
    [SerializeField] 
    private bool returnOnDetection = true;

    public GameController.States GoToState;

    /// <summary>
    /// Moves from moveCloser to holdPosition while the head is centred, then to ready once the hold
    /// completes.
    /// </summary>
    private string shownPrompt = moveCloser;

    public bool InputActionDetected
    {
        get { return inputActionDetected; }
        // Runs on every assignment, which happens each frame, so Play or Pause is requested
        // repeatedly; once the clip is destroyed the controller is left alone.
        private set
        {
            inputActionDetected = value;

            if (VideoController.ClipIsDestroyed)
                return;

            if (value)
            {
                VideoController.DimVideo(true);
                VideoController.Pause();
            }
            else
            {
                VideoController.DimVideo(false);
                VideoController.Play();
            }
        }
    }

    private bool showLoadingPrompt;
    private bool isGoingToNextState, inputActionDetected, headDetected;

    private float promptDuration;
    public Texture Outline;

    public GameObject LegoFigurePrfab;
    private GameObject legoFigure;

    public Texture LoadingImage;

    protected override IEnumerator InitializeMeImplementation()
    {
        // Stopped here so the video starts only when RunImplementation calls Play.
        VideoController = Instantiate(VideoControllerPrefab) as ControlledMovieTexture;
        VideoController.Stop();

        legoFigure = Instantiate(LegoFigurePrfab) as GameObject;
        legoFigure.SetActive(false);

        GameCamera.Instance.LookAtGameObject = null;
        GameCamera.Instance.PositionImmediate = Vector3.zero;
        GameCamera.Instance.RotationImmediate = Quaternion.identity;

        mainCam = Camera.main;
        // The figure is placed 0.025 units from the camera, inside the 0.3 near plane restored on
        // destroy, so the plane is pulled in to keep it visible.
        mainCam.nearClipPlane = 0.01f;
        yield return new WaitForSeconds(0f);
    }
    protected override IEnumerator DestroyMeImplementation()
    {
        Destroy(VideoController.gameObject);
        Destroy(legoFigure);
        mainCam.nearClipPlane = 0.3f;
        yield return new WaitForSeconds(0f);
    }

    public override void RunImplementation()
    {
        VideoController.Play();
    }
    public override void StartMeImplementation()
    {
        // Reset on every start so a re-entered state begins at moveCloser with no hold time.
        promptDuration = 0f;
        isGoingToNextState = false;
        shownPrompt = moveCloser;
        readyToJump = false;
        holdPositionDuration = 0f;
    }
    public override void StopMeImplementation()
    {
    }
    public override void AtomicUpdateMe()
    {
        // Once the jump coroutine has begun, detection and the figure stop updating.
        if (isGoingToNextState) return;
        InputActionDetection();
    }

    private float curSizeFactor;

    public override void RenderMe(float sizefactor)
    {
        // Stored for MoveAndCenterizeCharacter, which scales its window by this factor.
        curSizeFactor = sizefactor;
        if (InputActionDetected && showLoadingPrompt)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingImage, ScaleMode.StretchToFill);
        }
    }

    private bool readyToJump = false;

    private void InputActionDetection()
    {
        // Keeps a second jump coroutine from being started.
        if (readyToJump) return;
        
        var detectionCondition = false;
        // Any other input mode leaves detectionCondition false, so nothing is detected.
        switch (InputController.Instance.InputMode)
        {
            case InputController.InputModes.TRACKING:
                detectionCondition = InputController.Instance.isHeadTracking;
                break;
            case InputController.InputModes.NO_REALSENSE:
                detectionCondition = InputController.Instance.isMovementDetected;
                break;
        }

        if (detectionCondition)
        {
            if (returnOnDetection)
            {
                InputActionDetected = true;
                readyToJump = true;
                JumpToStage(0.1f);
                return;
            }
            // Each detection refills a five-second grace period; if the head is lost, the video
            // stays paused until the timer runs out, then plays again.
            promptDuration = 5;
        }

        if (promptDuration > 0)
        {
            promptDuration -= Time.deltaTime;
            InputActionDetected = true;
        }
        else
        {
            promptDuration = 0f;
            InputActionDetected = false;
        }

        if (InputActionDetected)
        {
            if (MoveAndCenterizeCharacter())
            {
                shownPrompt = holdPosition;
                // Counts only while the head stays centred; leaving the window resets it, so one
                // continuous second is needed.
                holdPositionDuration += Time.deltaTime;
                if (holdPositionDuration >= 1f)
                {
                    shownPrompt = ready;
                    readyToJump = true;
                    legoFigure.SetActive(false);
                    JumpToStage(1.5f);
                    return;
                }
            }
            else
            {
                shownPrompt = moveCloser;
                holdPositionDuration = 0f;
            }
        }
        
        // The figure is visible only while detection is active.
        legoFigure.SetActive(InputActionDetected);
    }

    private float holdPositionDuration = 0f;
    
    private bool MoveAndCenterizeCharacter()
    {
        // Mirrors x: head x 300 on a 1920-wide screen gives 1620. The z value is the distance from
        // the camera that ScreenToWorldPoint uses.
        Vector3 headPos = new Vector3(Screen.width - InputController.Instance.HeadPosition.x, InputController.Instance.HeadPosition.y, 0.025f);
        legoFigure.transform.position = mainCam.ScreenToWorldPoint(headPos);

        var headsInCenterWindow = false;
        // Screen.width / 2 is integer division, so on an odd width the centre is rounded down.
        if (headPos.x > Screen.width / 2 - headPositionTolerance * curSizeFactor &&
            headPos.x < Screen.width / 2 + headPositionTolerance * curSizeFactor &&
            headPos.y > Screen.height / 2 - headPositionTolerance * curSizeFactor &&
            headPos.y < Screen.height / 2 + headPositionTolerance * curSizeFactor)
        {
            headsInCenterWindow = true;
        }

        return headsInCenterWindow;
    }

    private Camera mainCam;

    private void JumpToStage(float delay = 0)
    {
        StartCoroutine(StartJumpToStage(delay));
    }
    
    private IEnumerator StartJumpToStage(float delay)
    {
        // A zero delay skips the wait entirely.
        if(delay > 0f)
        yield return new WaitForSeconds(delay);
        isGoingToNextState = true;
        showLoadingPrompt = true;
        // InputActionDetected stays true here, so RenderMe draws LoadingImage while
        // showLoadingPrompt is set; destroying the clip stops the setter touching the video.
        VideoController.DestroyClipObject();
        yield return new WaitForSeconds(ShowImageDuration);
        showLoadingPrompt = false;
        yield return new WaitForSeconds(0.1f);
        GameController.Instance.GoToState(GoToState);
    }
}
