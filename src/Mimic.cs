/*
 * Describes a facial expression by the distances between its landmark points, so that two
 * expressions can be scored against each other. StartMe builds eye and mouth subsets of points and
 * fills three distance lists. UpdateMe refills those lists from the current positions, and
 * compareMimics sums the differences between two instances' lists, with a lower sum meaning a
 * closer match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mimic : MyMonoBehaviour
{
    public MimicInput.Mimics mimic;
    public GameObject[] points;
    public GameObject[] originalPoints;

    private GameObject[] eyePoints;
    private GameObject[] mouthPoints;

    public GameObject LANDMARK_FACE_BORDER_TOP_RIGHT;
    public GameObject LANDMARK_FACE_BORDER_TOP_LEFT;

    public GUIStyle texture;
    public IList<float> distances;

    public IList<float> eyeDistances;
    public IList<float> mouthDistances;

    public override void StartMe()
    {
        #region points array setup for center references (1st item always is the std)
        // Indices 0 to 16 form the eye set and 21 to 28 the mouth set, so points needs at least 29
        // entries.
        eyePoints = new GameObject[] { 
            points[0], points[1], points[2], points[3], points[4], points[5], points[6], points[7],
            points[8], points[9], points[10], points[11], points[12], points[13], points[14], points[15], points[16] };

        mouthPoints = new GameObject[] {
            points[21], points[22], points[23], points[24], points[25], points[26], points[27], points[28] };
        #endregion

        // Base Transform position at point zero
        this.gameObject.transform.position = Vector3.zero;
        
        distances = new List<float>();
        eyeDistances = new List<float>();
        mouthDistances = new List<float>();

        // The lists exist only after StartMe, so UpdateMe and compareMimics throw on an instance
        // that was never started.
        UpdateDistances(points, distances);
        UpdateDistances(eyePoints, eyeDistances);
        UpdateDistances(mouthPoints, mouthDistances);
    }

    public void saveOriginalPointPosition()
    {
        GameObject copy;

        originalPoints = new GameObject[points.Length];
        int count = 0;
        // Each call makes a fresh set of child GameObjects holding copies of every point's world
        // position and rotation.
        foreach (GameObject p in points) {
            copy = new GameObject (p.name);
            copy.transform.parent = this.gameObject.transform;
            copy.transform.position = p.transform.position;
            copy.transform.rotation = p.transform.rotation;
            originalPoints [count] = copy;
            count++;
        }
    }

    public override void UpdateMe()
    {
        UpdateDistances(points, distances);
        UpdateDistances(eyePoints, eyeDistances);
        UpdateDistances(mouthPoints, mouthDistances);
    }

    // Update distance for arrays inside Mimic class.
    void UpdateDistances(GameObject[] points, IList<float> distances)
    {
        distances.Clear();
        IList<GameObject> visited = new List<GameObject>();

        // Each unordered pair is added once, in array order: 17 eye points give 136 distances and
        // 8 mouth points give 28.
        foreach (GameObject p in points) {
            foreach (GameObject p2 in points) {
                if (!visited.Contains (p2) && p != p2) {
                    distances.Add (Mathf.Abs(Vector3.Distance(p.transform.position, p2.transform.position)));
                }
            }
            visited.Add(p);
        }
    }

    public override void RenderMe(float sizefactor)
    {
    }

    public float compareMimics(Mimic other)
    {
        // Accumulated difference value
        float distance = 0;

        for (int i = 0; i < mouthDistances.Count; i++)
        {
            // Mouth differences count double; both loops index by this instance's counts, so other
            // must have lists at least as long.
            distance += Mathf.Abs(other.mouthDistances[i] - mouthDistances[i]) * 2;
        }

        for (int i = 0; i < eyeDistances.Count; i++)
        {
            distance += Mathf.Abs(other.eyeDistances[i] - eyeDistances[i]);
        }
        
        return distance;
    }
}
