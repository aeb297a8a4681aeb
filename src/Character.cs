/*
 * Drives the player character's animator and head appearance, following the StartMe/UpdateMe
 * lifecycle of its singleton base. Callers set target blend values through setBend, setLean, their
 * raw-value forms or AdaptToCurve. Each UpdateMe eases the current value toward its target with
 * SmoothDamp: bend while bonus mode is on, lean otherwise. UpdateMe then picks the head material
 * from the input controller's Mimic. Idle, Race, Tutorial and EpicExplosion switch animator states
 * through bool parameters. CharacterConfiguration packs homeworld and gender into a "world/gender"
 * string and parses it back.
 */
using System;

using UnityEngine;


public class Character : Singleton<Character>, ICurveAdaptable {

    public Animator animator;
    public BendPositions currentBendPosition;
    public LeanPositions currentLeanPosition;
    public GameController.Worlds homeworld;
    public GameController.Gender gender;
    public Color armColor;
    public Material[] headMaterials;
    public Renderer headRenderer;

    [SerializeField]
    GameObject faceLightGO;
    Light faceLight;
    [Range(0, 10)]
    public float faceLightIntensity;

    public enum BendPositions {
        BendLeft,
        BendRight,
        NoBend
    }

    public enum LeanPositions {
        LeanLeft,
        LeanRight,
        NoLean
    }

    /// <summary>
    /// Current, target and SmoothDamp velocity for the "bending" parameter; the lean fields below
    /// play the same roles for "leaning".
    /// </summary>
    float currentBendValue;
    float bendValueToGo;
    float bendVelocity;

    float currentLeanValue;
    float leanValueToGo;
    float leanVelocity;

    /// <summary>
    /// Lean smoothing time only, changed by Race (0.2) and Tutorial (0.5); bend always smooths over
    /// a fixed 0.08 s.
    /// </summary>
    float smoothingTime = 0.1f;

    bool bonusMode;

    InputController inputController;

    public void ActivateFaceLight(bool activate) {
        if (faceLightGO == null)
            return;
        faceLightGO.SetActive(activate);
    }

    public override void StartMe() {
        inputController = Singleton<InputController>.Instance;

        if (faceLightGO != null) {
            faceLight = faceLightGO.GetComponent<Light>();
            faceLight.intensity = faceLightIntensity;
            faceLight.cullingMask = 0;
            // The light affects only the layer named "Face". ActivateFaceLayer moves the head
            // renderer onto or off that layer.
            faceLight.cullingMask = 1 << LayerMask.NameToLayer("Face");
            ActivateFaceLight(false);
        }
        // Assumes headMaterials has at least one entry.
        headRenderer.material = headMaterials[0];

        bonusMode = false;

        currentBendPosition = BendPositions.NoBend;
        Idle();
    }

    public void SetBonusMode(bool value) {
        bonusMode = value;
        animator.SetBool("bonus", value);
        if (!value) {
            currentBendPosition = BendPositions.NoBend;
            // Only the target is centered here. UpdateMe smooths bend only in bonus mode, so
            // currentBendValue keeps its last value until bonus mode is on again.
            bendValueToGo = 0.5f;
        }
    }

    public void SetDefaultMimic() {
        headRenderer.material = headMaterials[0];
    }

    public override void UpdateMe() {
        // Exactly one axis is smoothed per frame, chosen by bonusMode.
        if (bonusMode) {
            currentBendValue = Mathf.SmoothDamp(currentBendValue, bendValueToGo, ref bendVelocity, 0.08f);
            animator.SetFloat("bending", currentBendValue);
        } else {
            currentLeanValue = Mathf.SmoothDamp(currentLeanValue, leanValueToGo, ref leanVelocity, smoothingTime);
            animator.SetFloat("leaning", currentLeanValue);
        }
        

        if(headMaterials.Length>0) {
            // Mimic's integer value indexes headMaterials directly, so every Mimic value must be
            // below headMaterials.Length.
            int mimicID = (int)inputController.Mimic;
            headRenderer.material = headMaterials[mimicID];
        }
    }

    public override void RenderMe(float sizeFactor) {

    }

    /// <summary>
    /// Maps a position to the blend value: left 0, right 1, none 0.5.
    /// </summary>
    public void setBend(BendPositions position) {
        switch (position) {
            case BendPositions.BendLeft:
                bendValueToGo = 0f;
                break;
            case BendPositions.BendRight:
                bendValueToGo = 1f;
                break;
            case BendPositions.NoBend:
                bendValueToGo = 0.5f;
                break;
            default:
                break;
        }
        
        currentBendPosition = position;
    }

    public void setBendValue(float bendValue) {
        // Stored as given, without clamping, and currentBendPosition is left as it was.
        bendValueToGo = bendValue;
    }

    public void setLean(LeanPositions position) {       
        switch (position) {
            case LeanPositions.LeanLeft:
                leanValueToGo = 0f;
                break;
            case LeanPositions.LeanRight:
                leanValueToGo = 1f;
                break;
            case LeanPositions.NoLean:
                leanValueToGo = 0.5f;
                break;
            default:
                break;
        }
        currentLeanPosition = position;
    }

    public void setLeanValue(float leanValue) {
        leanValueToGo = leanValue;
    }

    public void EpicExplosion(bool shortEpicExplosion) {
        // The short flag picks which of the two explosion parameters is raised; idle and race are
        // both cleared.
        animator.SetBool(shortEpicExplosion ? "epicexplosion_short" : "epicexplosion", true);
        animator.SetBool("idle", false);
        animator.SetBool("race", false);
    }

    public float AnimationPlayBackSpeed {
        set {
            animator.speed = value;
        }
    }

    public void Idle() {
        animator.SetBool("epicexplosion_short", false);
        animator.SetBool("epicexplosion", false);

        // The animator floats and targets are centered. The smoothed fields keep their values, so
        // the next UpdateMe writes from there toward 0.5 again.
        animator.SetFloat("bending", 0.5f);
        animator.SetFloat("leaning", 0.5f);
				
        bendValueToGo = 0.5f;
        leanValueToGo = 0.5f;
				

        animator.SetBool("idle", true);
        animator.SetBool("race", false);
        animator.SetBool("epicexplosion_short", false);
        animator.SetBool("epicexplosion", false);
    }

    public void Race() {
        animator.SetBool("epicexplosion_short", false);
        animator.SetBool("epicexplosion", false);

        animator.SetFloat("bending", 0.5f);
        animator.SetFloat("leaning", 0.5f);

        bendValueToGo = 0.5f;
        leanValueToGo = 0.5f;

        animator.SetBool("idle", false);
        animator.SetBool("race", true);
        animator.SetBool("epicexplosion_short", false);
        animator.SetBool("epicexplosion", false);

        // Race matches Tutorial except for lean smoothing time; Idle leaves smoothingTime as it
        // is.
        smoothingTime = 0.2f;
    }

    public void Tutorial() {
        animator.SetBool("epicexplosion_short", false);
        animator.SetBool("epicexplosion", false);

        animator.SetFloat("bending", 0.5f);
        animator.SetFloat("leaning", 0.5f);

        bendValueToGo = 0.5f;
        leanValueToGo = 0.5f;

        animator.SetBool("idle", false);
        // The tutorial runs in the animator's race state.
        animator.SetBool("race", true);
        animator.SetBool("epicexplosion_short", false);
        animator.SetBool("epicexplosion", false);

        smoothingTime = 0.5f;
    }

    public CharacterConfiguration Configuration {
        get {
            // Returns a new object on each read.
            return new CharacterConfiguration(homeworld, gender);
        }
    }

    public void ActivateFaceLayer(bool activate) {
        headRenderer.gameObject.layer = LayerMask.NameToLayer(activate ? "Face" : "Default");
    }

    public void AdaptToCurve(float crookedness) {
        // Maps crookedness from -1..1 onto 0..1: -1 → 0, 0 → 0.5, 1 → 1. Larger values are
        // clamped, e.g. 3 → 2 → 1.
        leanValueToGo = Mathf.Clamp01(crookedness / 2 + .5f);
    }
}



public class CharacterConfiguration {

    public GameController.Worlds homeworld;
    public GameController.Gender gender;

    public CharacterConfiguration(GameController.Worlds homeworld, GameController.Gender gender) {
        this.homeworld = homeworld;
        this.gender = gender;
    }

    public CharacterConfiguration(string str) {
        // "/"[0] is the char '/'. The string needs at least two integer parts, e.g. "2/1" gives
        // homeworld 2 and gender 1; int.Parse throws on anything else.
        string[] values = str.Split("/"[0]);
        homeworld = (GameController.Worlds)int.Parse(values[0]);
        gender = (GameController.Gender)int.Parse(values[1]);
    }

    public override string ToString() {
        // Produces the format the string constructor reads back.
        return (int)homeworld + "/" + (int)gender;
    }
}
