/*
 * Drives the custom component cycle for a single scene. On Start it sends StartMe to every
 * start-only component, then to every start-and-update component, and only then sends Run, so
 * every StartMe finishes before any Run begins. Each frame it sends UpdateMe to the
 * start-and-update components.
 */
using UnityEngine;

public class SingleSceneGameController : MonoBehaviour
{
    public Component[] startOnlyComponents;
    public Component[] startAndUpdateComponents;
    public Component[] runComponents;

	void Start ()
    {
        foreach( Component comp in startOnlyComponents ) {
            // SendMessage reaches every script on the component's GameObject. With the default
            // options it logs an error if none of them has the method.
            comp.SendMessage("StartMe");
        }

        foreach( Component comp in startAndUpdateComponents ) {
            comp.SendMessage("StartMe");
        }

        foreach (Component comp in runComponents)
        {
            comp.SendMessage("Run");
        }
	}

    void Update()
    {
        foreach( Component comp in startAndUpdateComponents ) {
            comp.SendMessage("UpdateMe");
        }
    }
}
