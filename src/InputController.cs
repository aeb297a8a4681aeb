/*
 * Merges three tracker components (head, mimic and depth "blop") and the mouse into one set of
 * per-frame input properties for the rest of the game. StartMe creates and starts the trackers
 * from prefabs. Each UpdateMe then takes either the mouse path, which fakes head data from the
 * cursor, or the tracking path, which updates the active trackers and copies their results. Head
 * tracking stays reported as true for a short grace period after the face is lost. The
 * TrackingSettings setter switches tracker objects on or off, and it and VirtualFieldOfView need
 * StartMe to have run first.
 */
using UnityEngine;

[System.Serializable]
public class TrackingSettings {
    /// <summary>
    /// Read by the TrackingSettings setter to turn each tracker object on or off.
    /// </summary>
    public bool Blop = false;
    public bool Head = false;
    public bool Mimics = false;
}

public class InputController : Singleton<InputController> {
    //CURSOR PARAMETERS
    public enum CursorHands { on = 0, off = -1 };
    public CursorHands CursorHand { get; private set; }

    /// <summary>
    /// Follows MousePosition, which both update paths refresh every frame.
    /// </summary>
    public Vector2 CursorPosition { get { return MousePosition; } }

    //STATUS PARAMETERS
    public enum InputModes { TRACKING = 0, NO_REALSENSE = 1 };
    /// <summary>
    /// Set to TRACKING in StartMe and to NO_REALSENSE by SwitchToMouse; nothing in this class
    /// switches it back.
    /// </summary>
    public InputModes InputMode { get; private set; }

    //HEAD PARAMETERS
    public bool SetMouseIsHeadTracking = true; //FOR debug
    /// <summary>
    /// On the tracking path it stays true until timeForHeadLost seconds pass without a detection.
    /// </summary>
    public bool isHeadTracking { get; private set; }

    //for devices that can't track direct distance (replay device). returns the real distance in that case
    public bool isHeadTrackingDirect {
        get; private set;
    }

    public Vector2 RelativeHeadPosition { get; private set; }
    public Vector2 HeadPosition { get; private set; }
    /// <summary>
    /// float.MaxValue whenever no head is detected on that frame; 40 in mouse mode with head
    /// tracking on.
    /// </summary>
    public float HeadDistance { get; private set; }

    //MOUSE PARAMETERS
    public Vector2 MousePosition { get; private set; }
    public Vector2 MousePositionDelta { get; private set; }
    public Vector2 RelativeMousePosition { get; private set; }
    public bool isMouseDown { get; private set; }
    public bool isMouseRelease { get; private set; }
    /// <summary>
    /// Last frame's position, used to compute MousePositionDelta.
    /// </summary>
    private Vector3 oldMousePosition = Vector3.zero;

    //MIMIC PARAMETERS
    public MimicInput.Mimics Mimic { get; private set; }

    //BLOP PARAMETERS
    public BlopInput.BlopAreas BlopArea { get; private set; }

    //CAMERA MOVEMENT DETECTION
    public bool isMovementDetected { get; private set; }

    /// <summary>
    /// Passes straight through to the head tracker, so headInput must exist.
    /// </summary>
    public float VirtualFieldOfView {
        get {
            return headInput.VirtualFieldOfView;
        }
        set {
            headInput.VirtualFieldOfView = value;
        }
    }

    public float EyeDistanceOnScreen { get; private set; }

    private HeadInput headInput;
    private MimicInput mimicInput;
    private DepthInput blopInput;    

    /// <summary>
    /// Grace period in seconds before isHeadTracking drops after the face is lost.
    /// </summary>
    private float timeForHeadLost = 2;
    private float timeCounterForLostHead;

    public HeadInput headInputPrefab;
    public MimicInput mimicInputPrefab;
    public DepthInput blopInputPrefab;
    /// <summary>
    /// Write-only; SetActive is called only when the state actually changes.
    /// </summary>
    public TrackingSettings TrackingSettings {
        set {
            if (headInput.gameObject.activeSelf != value.Head)
                headInput.gameObject.SetActive(value.Head);
            if (mimicInput.gameObject.activeSelf != value.Mimics)
                mimicInput.gameObject.SetActive(value.Mimics);
            if (blopInput.gameObject.activeSelf != value.Blop)
                blopInput.gameObject.SetActive(value.Blop);
        }
    }

    public override void StartMe() {
        InputMode = InputModes.TRACKING;
        headInput = Instantiate(headInputPrefab) as HeadInput;
        mimicInput = Instantiate(mimicInputPrefab) as MimicInput;
        blopInput = Instantiate(blopInputPrefab) as DepthInput;

        // The trackers are started here explicitly rather than left to their own startup.
        headInput.StartMe();
        mimicInput.StartMe();
        blopInput.StartMe();

        Screen.showCursor = true;
        CursorHand = CursorHands.off;
    }

    public override void UpdateMe() {
        // The mouse takes over when RealSense is switched off, while the right button or Left Ctrl
        // is held, or in Test mode. In those frames no tracker is updated.
        if (InputMode == InputModes.NO_REALSENSE || Input.GetMouseButton(1) || Input.GetKey(KeyCode.LeftControl) || GameController.Instance.Mode == GameController.ReleaseMode.Test) {
            UpdateMouseInput();
        }
        else {
            // Trackers are updated before UpdateTrackingInput so it reads this frame's results;
            // inactive ones are skipped.
            if (blopInput != null && blopInput.gameObject.activeSelf) {
                blopInput.UpdateMe();
            }

            if (headInput != null && headInput.gameObject.activeSelf) {
                headInput.UpdateMe();
            }

            if (mimicInput != null && mimicInput.gameObject.activeSelf) {
                mimicInput.UpdateMe();
            }
            UpdateTrackingInput();
        }
    }

    public override void RenderMe(float sizefactor) {
        // Forwards rendering to the mimic tracker whether or not it is active.
        if (mimicInput != null) {
            mimicInput.RenderMe(sizefactor);

        }
    }

    public void SwitchToMouse() {
		print("switch to mouse");
        InputMode = InputModes.NO_REALSENSE;
    }

    void UpdateMouseInput() {
        MousePosition = Input.mousePosition;
        MousePositionDelta = Input.mousePosition - oldMousePosition;
        isMouseDown = Input.GetMouseButton(0);
        isMouseRelease = Input.GetMouseButtonUp(0);
        // Normalised 0 to 1; x 480 on a 1920-wide screen gives 0.25.
        RelativeMousePosition = new Vector2(1f / Screen.width * Input.mousePosition.x, 1f / Screen.height * Input.mousePosition.y);
        // The blop area is chosen by the screen half the cursor is on.
        if (CursorPosition.x > Screen.width / 2f) {
            BlopArea = BlopInput.BlopAreas.RIGHT;
        }
        else {
            BlopArea = BlopInput.BlopAreas.LEFT;
        }

        isHeadTracking = SetMouseIsHeadTracking;
        isHeadTrackingDirect = SetMouseIsHeadTracking;

            
        // Fakes a head position by mirroring the cursor. For example, cursor (480, 270) on
        // 1920×1080 gives x = 1-0.25 = 0.75 and y = (1080-270)/1080 = 0.75, with the y origin at
        // the top.
        RelativeHeadPosition = new Vector2(1 - 1f / Screen.width * Input.mousePosition.x, 1f / Screen.height * (Screen.height - Input.mousePosition.y));
        // Mirrors x only; y keeps the bottom-left origin of Input.mousePosition.
        HeadPosition = new Vector2(Screen.width - Input.mousePosition.x, Input.mousePosition.y);
        // Movement means the cursor moved more than 5 pixels since the last frame.
        isMovementDetected = Vector3.Magnitude(MousePositionDelta) > 5;

        if (isHeadTracking) {
            HeadDistance = 40f;
        } else {
            HeadDistance = float.MaxValue;
        }
        
        oldMousePosition = MousePosition;


        //z depth change
        EyeDistanceOnScreen = Screen.width / 4f;
    }

    void UpdateTrackingInput() {
        // Default mimic for the frame, replaced only when the mimic tracker is active.
        Mimic = MimicInput.Mimics.Lego_1;

        // Mouse fields are refreshed here too, so the cursor keeps working while tracking.
        MousePosition = Input.mousePosition;
        MousePositionDelta = Input.mousePosition - oldMousePosition;
        isMouseDown = Input.GetMouseButton(0);
        isMouseRelease = Input.GetMouseButtonUp(0);
        RelativeMousePosition = new Vector2(1f / Screen.width * Input.mousePosition.x, 1f / Screen.height * Input.mousePosition.y);

        // Countdown from the last detection. When it reaches 0, head tracking is reported lost, so
        // a face gone for 2 s turns isHeadTracking false.
        if (timeCounterForLostHead <= 0f) {
            isHeadTracking = false;
        }
        else {
            timeCounterForLostHead = timeCounterForLostHead - Time.deltaTime;
        }

        // A detection resets the countdown and copies position, distance and eye spacing. When
        // there is no detection, the positions keep their last values.
        if (headInput != null && headInput.gameObject.activeSelf && headInput.IsHeadDetected) {
            isHeadTracking = true;
            RelativeHeadPosition = headInput.FaceViewportPosition;
            HeadPosition = headInput.FaceScreenPosition;
            timeCounterForLostHead = timeForHeadLost;
            HeadDistance = headInput.Distance;
            EyeDistanceOnScreen = headInput.EyeDistanceOnScreen;
        }
        else {
            HeadDistance = float.MaxValue;
        }

        // Raw per-frame detection, unlike isHeadTracking, which includes the grace period.
        isHeadTrackingDirect = headInput.IsHeadDetected;

        if (mimicInput != null && mimicInput.gameObject.activeSelf) {
            Mimic = mimicInput.CurrentMimic;
        }

        // When the blop tracker is inactive, BlopArea keeps its previous value.
        if (blopInput != null && blopInput.gameObject.activeSelf) {
            BlopArea = blopInput.CurrentBlop;
        }

        isMovementDetected = Vector3.Magnitude(MousePositionDelta) > 5;

        oldMousePosition = MousePosition;
    }
}
