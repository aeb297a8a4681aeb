using UnityEngine;

/// <summary>
/// Applies a set of scene render settings and can restore the values that were there before.
/// </summary>
public class RenderSettingsController : MonoBehaviour {


	#region Fog

	/// <summary>
	/// Is fog enabled?
	/// </summary>
	public bool fog;

	/// <summary>
	/// The fog color.
	/// </summary>
	public Color fogColor;

	/// <summary>
	/// The fog mode.
	/// </summary>
	public FogMode fogMode;

	/// <summary>
	/// The fog density.
	/// </summary>
	public float fogDensity;

	/// <summary>
	/// The linear fog start.
	/// </summary>
	public float linearFogStart;

    /// <summary>
    /// The linear fog end.
    /// </summary>
    public float linearFogEnd;

	#endregion

	/// <summary>
	/// The ambient light.
	/// </summary>
	public Color ambientLight;

	/// <summary>
	/// The skybox material.
	/// </summary>
	public Material skybox;

    #region Flare and Haloe

    /// <summary>
    /// The haloe strength.
    /// </summary>
    public float haloStrength;

    /// <summary>
    /// The flare texture strength.
    /// </summary>
    public float flareStrength;

    /// <summary>
    /// The fade speed of the Flare.
    /// </summary>
    public float flareFadeSpeed;

    #endregion

    #region Put sensors back
    
    //Fog Settings
    private bool fog_old;
	private Color fogColor_old;
	private FogMode fogMode_old;
    private float fogDensity_old;
    private float linearFogStart_old;
    private float linearFogEnd_old;
    
    private Color ambientLight_old;
    private Material skybox_old;

    /// <summary>
    /// The haloe strength.
    /// </summary>
    private float haloStrength_old;

    /// <summary>
    /// The flare texture strength.
    /// </summary>
    private float flareStrength_old;

    /// <summary>
    /// The fade speed of the Flare.
    /// </summary>
    private float flareFadeSpeed_old;

	#endregion

	public void Awake() {
		// Outside the first scene, the fields start from the current settings, so applying them
		// with no edits changes nothing.
		if (Application.loadedLevel != 0) {
            fog = RenderSettings.fog;
            fogColor = RenderSettings.fogColor;
            fogMode = RenderSettings.fogMode;
            fogDensity = RenderSettings.fogDensity;
            linearFogStart = RenderSettings.fogStartDistance;
            linearFogEnd = RenderSettings.fogEndDistance;

			ambientLight = RenderSettings.ambientLight;
			skybox = RenderSettings.skybox;
            
            haloStrength = RenderSettings.haloStrength;
			flareStrength = RenderSettings.flareStrength;
			flareFadeSpeed = RenderSettings.flareFadeSpeed;

		}
	}

	public void SetValues() {
        // Saves the current values first, so ResetValues can restore them. Calling this twice
        // overwrites the saved values with the applied ones.
        fog_old = RenderSettings.fog;
        fogColor_old = RenderSettings.fogColor;
        fogMode_old = RenderSettings.fogMode;
        fogDensity_old = RenderSettings.fogDensity;
        linearFogStart_old = RenderSettings.fogStartDistance;
        linearFogEnd_old = RenderSettings.fogEndDistance;
        
        ambientLight_old = RenderSettings.ambientLight;
        skybox_old = RenderSettings.skybox;

        haloStrength_old = RenderSettings.haloStrength;
        flareStrength_old = RenderSettings.flareStrength;
        flareFadeSpeed_old = RenderSettings.flareFadeSpeed;


        //We set the render settings to the new values
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogStartDistance = linearFogStart;
        RenderSettings.fogEndDistance = linearFogEnd;

        RenderSettings.ambientLight = ambientLight;
        RenderSettings.skybox = skybox;

        RenderSettings.haloStrength = haloStrength;
        RenderSettings.flareStrength = flareStrength;
        RenderSettings.flareFadeSpeed = flareFadeSpeed;

	}

	/// <summary>
	/// Reset all the values of the RenderSettings to the original ones
	/// </summary>
	public void ResetValues() {

		RenderSettings.fog = fog_old;
		RenderSettings.fogColor = fogColor_old;
		RenderSettings.fogMode = fogMode_old;
		RenderSettings.fogDensity = fogDensity_old;
		RenderSettings.fogStartDistance = linearFogStart_old;
		RenderSettings.fogEndDistance = linearFogEnd_old;

		RenderSettings.ambientLight = ambientLight_old;
		RenderSettings.skybox = skybox_old;
        
        //Halo and Flare Settings
        RenderSettings.haloStrength = haloStrength_old;
        RenderSettings.flareStrength = flareStrength_old;
        RenderSettings.flareFadeSpeed = flareFadeSpeed_old;
	}


}
