/*
 * Base class whose subclasses supply StartMe, UpdateMe and RenderMe; Unity's own Start and Update
 * are empty here and call none of them.
 */
using UnityEngine;

public abstract class MyMonoBehaviour : MonoBehaviour {

	public abstract void StartMe();
    public abstract void UpdateMe();
    public abstract void RenderMe(float sizefactor);

    void Start() {
    }

    void Update() {
    }
}
