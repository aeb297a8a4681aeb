/*
 * Owns the game's main camera. StartMe instantiates the prefab, so it must run before UpdateMe.
 * Setters aim a smoothed dummy object, set look-at targets and set field-of-view and smoothing
 * targets. Each UpdateMe eases smoothing and field of view, turns the dummy toward its target and
 * updates it. It then copies the dummy's smoothed position, plus any shake offset, and its
 * rotation onto the real camera. Shake is started with startShakeSequence and decays inside Shake.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : Singleton<GameCamera> {
    public Camera cameraPrefab;
    Camera myCamera;
    public Camera myArmCamera;

    MainCameraScreenshot cameraScreenshot;

    public SmoothedGameObject cameraDummy;
    GameObject lookAtObject;
    Vector3 lookAtPosition;
    /// <summary>
    /// Target field of view; the camera eases toward this plus fieldOfViewOffset.
    /// </summary>
    float fieldOfViewToGo = 60;
    float fieldOfViewVelocity;

    public float shakeTime;
    public bool shaking;
    float shakeIntensity = 0.04f;
    float shakeDecay = 0.1f;
    Vector3 shakeVector = Vector3.zero;

    public float smoothingVelocity;
    public float smoothingToGo=0.1f;

    float fieldOfViewOffset;


    public LayerMask standardCullingMask;

    public Camera MyCamera {
        get {
            return myCamera;
        }
        set {
            myCamera = value;
        }
    }

    public Vector3 PositionImmediate {
        set {
            cameraDummy.gameObject.transform.position = value;
            // Unlike Position, this also calls setToParent on the dummy.
            cameraDummy.setToParent();
        }
    }

    public Quaternion RotationImmediate {
        set {
            cameraDummy.gameObject.transform.localRotation = value;
            
        }
    }

    public Vector3 Position {
        set {
            cameraDummy.gameObject.transform.position = value;
        }
    }

    public float Smoothing {
        set {
            smoothingToGo = value;
        }
    }
    public float SmoothingImmediate {
        set {
            smoothingToGo = value;
            cameraDummy.Smoothing = value;
        }
    }

    public float FieldOfView {
        set {
            fieldOfViewToGo = value;
        }
    }

    public GameObject LookAtGameObject {
        set {
            // The two look-at setters clear each other. A zero vector means "no position", so the
            // world origin cannot be targeted by position.
            lookAtPosition = Vector3.zero;
            lookAtObject = value;
        }
    }

    public Vector3 LookAtPosition {
        set {
            lookAtObject = null;
            lookAtPosition = value;
        }
    }

    public override void StartMe() {
        myCamera = Instantiate(cameraPrefab) as Camera;
        Camera.SetupCurrent(myCamera);
        cameraScreenshot = myCamera.GetComponent<MainCameraScreenshot>();
        cameraDummy.StartMe();

    }
    float smoothingTime = 0.3f;

    public float SmoothingTime {
        get {
            return smoothingTime;
        }
        set {
            smoothingTime = value;
        }
    }

    public void ResetSmoothingTime() {
        smoothingTime = 0.3f;
    }

    public bool useTargetsUpVector = true;

    public override void UpdateMe() {
        
        // Rising smoothing eases over 0.1 s; falling smoothing eases over SmoothingTime, which is
        // 0.3 s by default.
        if (cameraDummy.Smoothing < smoothingToGo) {
            cameraDummy.Smoothing = Mathf.SmoothDamp(cameraDummy.Smoothing, smoothingToGo, ref smoothingVelocity, (0.1f));
        }
        else {
            cameraDummy.Smoothing = Mathf.SmoothDamp(cameraDummy.Smoothing, smoothingToGo, ref smoothingVelocity, (SmoothingTime));
        }
        // After IncreaseSpeedEffect the default target becomes 60 + 15 = 75.
        myCamera.fieldOfView = Mathf.SmoothDamp(myCamera.fieldOfView, (fieldOfViewToGo + fieldOfViewOffset), ref fieldOfViewVelocity, (0.2f));
        
        if (lookAtPosition != Vector3.zero) {
            cameraDummy.transform.LookAt(lookAtPosition);
        }
        if (lookAtObject != null) {
            if (useTargetsUpVector) {
                cameraDummy.transform.LookAt(lookAtObject.gameObject.transform, lookAtObject.transform.up);
            }
            else {
                cameraDummy.transform.LookAt(lookAtObject.gameObject.transform);
            }
        }
        cameraDummy.UpdateMe();
        // Starting at 0.04, the first frame offsets the camera by 0.04. The intensity then drops
        // to max(0, 0.04 − 0.1) = 0, so later frames add no offset until shakeTime runs out.
        if (shakeTime > 0) {
            shakeTime -= Time.deltaTime;
            Shake();
        }
        else {
            shakeVector = Vector3.zero;
            shakeIntensity = 0.02f;
        }
        // Shake moves only the position; rotation is copied without shake.
        myCamera.transform.position = cameraDummy.SmoothedObject.transform.position + shakeVector;
        myCamera.transform.rotation = cameraDummy.SmoothedObject.transform.rotation;
    }

    public override void RenderMe(float sizeFactor) {

    }

    public void AddComponents(Component[] cameraComponents) {
        foreach (Component singleComponent in cameraComponents) {
            // Uses the ComponentTools extension, which copies the given component's values onto a
            // new one.
            myCamera.gameObject.AddComponent(singleComponent);
        }
    }

    public void RemoveComponents(Component[] cameraComponents) {
        foreach(Component singleComponent in cameraComponents) {
            // Removes one component per array entry, the first one of that type found on the
            // camera.
            DestroyObject(myCamera.gameObject.GetComponent(singleComponent.GetType()));
        }
    }

    public void startShakeSequence(float intensity=0.04f, bool stopShaking=false) {
        // With stopShaking set, the shake stops at once. WaitAndShake then starts a new 0.2 s
        // shake at the given intensity after 0.05 s.
        shakeTime = stopShaking?0:0.2f;
        shakeIntensity = stopShaking?0:intensity;
        if (stopShaking) {
            StartCoroutine(WaitAndShake(intensity));
        }
    }

    IEnumerator WaitAndShake(float intensity) {
        yield return new WaitForSeconds(0.05f);
        shakeTime = 0.2f;
        shakeIntensity = intensity;
    }

    void Shake() {
        shakeVector = Random.onUnitSphere * shakeIntensity;
        // The decay stops at zero, so the shake fades out and never grows again.
        shakeIntensity = Mathf.Max(0f, shakeIntensity - shakeDecay);
    }

    public void MakeScreenshot() {
        // Sets the start flag on the MainCameraScreenshot component fetched in StartMe.
        cameraScreenshot.startRenderer = true;
    }

    public void IncreaseSpeedEffect() {
        fieldOfViewOffset = 15;
    }

    public void DecreaseSpeedEffect() {
        fieldOfViewOffset = 0;
    }

    IEnumerator ResetFoV() {
        yield return new WaitForSeconds(1.2f);
        fieldOfViewOffset = 0;
    }
}
