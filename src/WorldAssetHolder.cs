/*
 * Holds the assets of one world. Its lights are switched off on each enable until
 * ActivateLights(true) is called, and on destroy it removes the parts, lights, ground plane,
 * sounds and render settings it points to.
 */
using UnityEngine;

public class WorldAssetHolder : MonoBehaviour {

	public RaceTrackPart[] parts;
	public Material skybox;

	public GroundPlane groundPlane;
	
	public Light[] lights;

	public SoundsHolder sounds;

	public RenderSettingsController renderSettings;

	public CameraScripts cameraScripts;

	void OnEnable() {
		ActivateLights(false);
	}

	public void ActivateLights(bool value) {
		foreach(Light l in lights) {
			l.enabled = value;
		}
	}

	void OnDestroy() {

	      for(int i = 0; i < parts.Length; ++i) {
	        if(parts[i] != null) {
	          Destroy(parts[i].gameObject);
	        }
	      }

		if(lights != null) {
			for(int i = 0; i < lights.Length; ++i) {
				if(lights[i] != null) {
					Destroy(lights[i].gameObject);
			    }
			}
		}
		if(groundPlane != null) {
			Destroy(groundPlane.gameObject);
		}

		if(sounds != null) {
			// Destroys only the sounds component, not its GameObject.
			Destroy(sounds);
		}

		if(renderSettings != null) {
			renderSettings.ResetValues();
			
			Destroy(renderSettings.gameObject);

			// Camera scripts are destroyed only when render settings are assigned.
			if(cameraScripts != null) {
				Destroy(cameraScripts.gameObject);
			}
		}
	}
}
