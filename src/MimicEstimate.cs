using UnityEngine;



/// <summary>
/// Standalone MonoBehaviour version of expression matching, with a blend factor and a debug strip
/// of all candidates.
/// </summary>
public class MimicEstimate : MonoBehaviour {



	public Mimic trackedMimic;
    //The mimic used to the transformation
	public Mimic normalMimicHuman;

	public Mimic normalMimic;
    // Possible mimic options based on user mimic
	public Mimic[] mimics;
    // Distances to choose the closer mimic
	private float[] mimicsDifferences;
	// current mimic value
	public Mimic currentBest;

	private float vSliderValue;

	private float differenceValueUsed;

	/// <summary>
	/// Waits 0.5 s before the first match; matches then run every 0.3 s.
	/// </summary>
	private float timer = 0.5f;

	void Start()
	{
		vSliderValue = 1;
		differenceValueUsed = 1;
		// Call the start for all actors
		trackedMimic.StartMe ();
		normalMimicHuman.StartMe ();
		normalMimic.StartMe();
		foreach (Mimic m in mimics)
		{
			m.StartMe ();
		}
		// Must run before resetMimicDifferences, which reads originalPoints created here.
		NormalizeMimics ();
		resetMimicDifferences ();
		// Allocated after the reset, but the reset does not use it. It must exist before Update or
		// OnGUI index it.
		mimicsDifferences = new float[mimics.Length];
	}

	void Update()
	{
		// Time to choose the best mimic.
		timer -= Time.deltaTime;

		if (timer > 0)
		{
			return;
		}

		// vSliderValue is the blend between the neutral face (0) and each preset as saved (1). A
		// change rebuilds every preset's points.
		if (differenceValueUsed != vSliderValue) {
			differenceValueUsed = vSliderValue;
			resetMimicDifferences ();		
		}

        // Time to choose another mimic V
		timer = 0.3f;

        // Update tracked V
		trackedMimic.UpdateMe ();

		// If mimics is empty, the tracked face itself becomes the best match.
		Mimic best = trackedMimic;
		float bestDifference = float.PositiveInfinity;
		int mc = 0;
		// For each array inside
		foreach (Mimic m in mimics)
		{
			float dif = trackedMimic.compareMimics(m);
			mimicsDifferences[mc] = dif;
		
			if (dif < bestDifference)
			{
				bestDifference = dif;
				best = m;
			}
			mc++;
		}

		currentBest = best;
	}

	void NormalizeMimics()
	{
        //Transform the mimic using the normal mimic points
		foreach (Mimic m in mimics)
		{
			m.saveOriginalPointPosition();
			m.UpdateMe();
		}
	}

	void resetMimicDifferences()
	{
		for (int i = 0; i < normalMimic.points.Length; i++) {
			foreach (Mimic m in mimics) {
				// Moves each preset toward the neutral face. Every preset needs at least as many
				// points as normalMimic.
				m.points[i].transform.position = Vector3.Lerp(normalMimic.points[i].transform.position, m.originalPoints[i].transform.position, differenceValueUsed);
			}
		}

		foreach (Mimic m in mimics) {
			m.UpdateMe();
		}
	}

	//////// GUI From here

	void OnGUI() {
		if(currentBest != null && currentBest.texture != null)
		GUI.Label(new Rect(Screen.width/2 - 200, Screen.height/2 - 200, 400, 400), string.Empty, currentBest.texture);

        // Way to show all images V
		// Test purpose only.

		int count = 0;
		foreach (Mimic m in mimics)
		{
			// Thumbnails are one tenth of the screen width each, so only about ten fit in a row.
			GUI.Label(new Rect(Screen.width/10 * count, Screen.height - Screen.width/10 - 50, Screen.width/10, Screen.width/10), string.Empty, m.texture);
			// mimicsDifferences is null until Start runs, and then this indexing throws.
			GUI.Label(new Rect(Screen.width/10 * count, Screen.height - 50, Screen.width/10, 100), mimicsDifferences[count].ToString("#.#"));
			count++;
		}
    }
}
