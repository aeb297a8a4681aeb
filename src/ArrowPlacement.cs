/*
 * Places arrow markers along a Catmull-Rom curve through a row of GameObjects, then lifts each
 * arrow until it sits on the track surface. Interpolate evaluates the curve at a parameter from 0
 * to 1. ReplaceArrows samples it at fixed steps, aims each arrow back at the previous sample and
 * nudges it up or down with raycasts.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ArrowPlacement
{

    public static Vector3 Interpolate(GameObject[] gos, float t)
    {
        // N points give N-3 segments, and the curve runs from gos[1] to gos[N-2], so at least four
        // points are needed. With 6 points there are 3 segments, and t = 0.5 maps to 1.5: segment
        // 1 at lt 0.5, using gos[1..4].
        int length = gos.Length - 3;
        // The clamp keeps t = 1 on the last segment with lt = 1, so the code never reads past the
        // array.
        int iSeg = Mathf.Min(Mathf.FloorToInt(t * length), length - 1);
        float lt = t * length - iSeg;
        Vector3 p0 = gos[iSeg].transform.position;
        Vector3 p1 = gos[iSeg + 1].transform.position;
        Vector3 p2 = gos[iSeg + 2].transform.position;
        Vector3 p3 = gos[iSeg + 3].transform.position;

        return 0.5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (lt * lt * lt)
        + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (lt * lt)
        + (-p0 + p2) * lt
        + 2f * p1);
    }

    public static void ReplaceArrows(GameObject[] gos, List<Transform> arrows, Quaternion rotation, Vector3 currentUp, Vector3 lastUp) {
        Vector3 lastTarget = Interpolate(gos, 0);
        int i = 1;
        foreach (Transform t in arrows) {
            // Arrow i sits at t = i/6, so six arrows reach the curve's end. A seventh would get t
            // > 1 and extrapolate beyond gos[N-2].
            float long_t = i / 6f;
            Vector3 targetPos = Interpolate(gos, long_t);
            t.transform.position = targetPos;
            // LookAt lastTarget first to get 90 degree rotation
            Vector3 interpolatedUp = Vector3.Lerp (currentUp, lastUp, long_t);
            t.LookAt(lastTarget, interpolatedUp);
            t.transform.Rotate(new Vector3(0f, -90f, 0f), Space.Self);
            t.transform.Translate(new Vector3(0f, -2f, 0f));
            RaycastHit hit;
            // The arrow first drops 2 units and then casts upward. A Track hit means it lies under
            // the track, so it is raised in 0.1 steps until ground shows within 20 units below.
            if(Physics.Raycast(t.transform.position, t.up, out hit, 20)){
                if(hit.collider.tag == "Track"){
                    for(;!Physics.Raycast(t.transform.position, -t.up, out hit, 20);){
                        t.transform.Translate(new Vector3(0f, 0.1f, 0f));
                    }
                    // Each child must also see ground below, so wide arrows are not left hanging
                    // over an edge. A child with nothing above it lies beyond the edge, where
                    // raising it never brings ground below it, so it is not raised.
                    foreach(Transform child in t){
                        while(!Physics.Raycast(child.transform.position, -t.up, out hit, 20) && Physics.Raycast(child.transform.position, t.up, out hit, 20)){
                            t.transform.Translate(new Vector3(0f, 0.1f, 0f));
                        }
                    }
                } else {
                    t.transform.Translate(new Vector3(0f, 3.2f, 0f));
                }
            } else {
                // With nothing above it, the arrow ends 1.2 units above its curve point, plus the
                // final 0.2.
                t.transform.Translate(new Vector3(0f, 3.2f, 0f));
            }
            t.transform.Translate(new Vector3(0f, 0.2f, 0f));
            lastTarget = targetPos;
            i++;
        }
    }
}
