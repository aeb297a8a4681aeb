/*
 * Acts as a cursor that shows progress. Each frame it turns on exactly one of its textures, chosen
 * by the completion fraction, and shows the completion mark once completion reaches 1. It then
 * places itself one unit along the UI camera's ray through the input controller's mouse position.
 */
using UnityEngine;

public class Hover : MonoBehaviour {

	private float distance = 1.0f;
	public float completion;
	public GameObject[] textures;
	public GameObject completionMark;

	/// <summary>
	/// With 4 textures, completion 0.5 picks index 2. Completion 1.0 gives 4, which is clamped to
	/// index 3.
	/// </summary>
	void Update() {
		// Which texture to use?
		int texIndex = Mathf.Clamp(Mathf.FloorToInt(completion * textures.Length), 0, textures.Length-1);

		// Turn on the appropriate texture
		for( int i = 0; i < textures.Length; ++i ) {
			NGUITools.SetActive(textures[i], i == texIndex);
		}

		// Show the completion marker?
		NGUITools.SetActive(completionMark, completion >= 1 );

        Ray ray = UICamera.mainCamera.ScreenPointToRay(Singleton<InputController>.Instance.MousePosition);

        this.transform.position = ray.origin + distance * ray.direction;

	}
}
