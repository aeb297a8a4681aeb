using UnityEngine;


/*
 * Real Sense is the gesture TOOLKIT from Intel. It should do what we need.
 */

public class RealSenseManager : Singleton<RealSenseManager> {

	/// <summary>
	/// Empty lifecycle hooks; this singleton holds no state.
	/// </summary>
	public override void StartMe ()
	{
	}

	public override void UpdateMe ()
	{
	}

	public override void RenderMe (float sizefactor)
	{
	}
}
