/*
 * While enabled, spins the object about world up at the given speed through a named iTween. On
 * disable, it destroys the object's iTween component to stop the spin.
 */
using UnityEngine;

public class RotationTween : MonoBehaviour {

    public float speed = 4.0f;

	void OnEnable() {
        iTween.RotateBy( gameObject,
                             iTween.Hash("name", "RotationTween",
                                         "amount", Vector3.up,
                                         "space", "World",
                                         "speed", speed) );
    }

    void OnDisable()
    {
        Destroy(GetComponent<iTween>());
    }
}
