/*
 * A component with no members, marked to run in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneViewCameraFollower : MonoBehaviour {
	
}
