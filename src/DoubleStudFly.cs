/*
 * Animates a collected pickup. The Collected coroutine, when started by a caller, detaches the
 * object, makes its quad opaque and sets collected. While collected is set, Update moves the
 * object toward the main camera's first child, turns it toward the camera and fades it. After one
 * second the coroutine deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class DoubleStudFly : MonoBehaviour
{
    public bool collected;
    public float fadeTime;
    Transform quad;
    Transform hovercraft;

    void Update() {
        if (collected) {
            AnimationFlyOff();
        }
    }

    public IEnumerator Collected(Transform hovTrans) {
        hovercraft = hovTrans;
        quad = transform.GetChild(0);
        // Detached so it no longer moves with its former parent.
        if (transform.parent != null)
            transform.parent = null;
        quad.renderer.material.color = new Color(1, 1, 1, 1);
        collected = true;
        yield return new WaitForSeconds(1f);
        collected = false;
        gameObject.SetActive(false);
    }

    public void AnimationFlyOff() {
        gameObject.transform.LookAt(Camera.main.transform, hovercraft.up);
        // Per frame it covers 0.04 × track speed of the remaining distance; at speed 10 that is
        // 40%.
        Vector3 posLerp = Vector3.Lerp(transform.position, Camera.main.transform.GetChild(0).transform.position, 0.04f * Singleton<RaceTrack>.Instance.raceTrackPath.Speed);
        gameObject.transform.position = posLerp;
        // Alpha eases toward 0 by Time.deltaTime × fadeTime of its current value each frame.
        float alpha = Mathf.Lerp(quad.renderer.material.color.a, 0, Time.deltaTime * fadeTime);
        quad.renderer.material.color = new Color(quad.renderer.material.color.r, quad.renderer.material.color.g, quad.renderer.material.color.b, alpha);
    }
}
