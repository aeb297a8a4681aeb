/*
 * Runs a list of ObjectManager objects as one state, forwarding initialize, start, run, atomic
 * update, update and render to them in list order. When the controller's developmentState is not
 * OFF, an ObjectManager already in the scene is reused once per prefab instead of instantiating
 * prefabs. While running, the camera hides the Default layer, clears depth only and uses a dim
 * ambient light; stopping restores the layer and skybox. The Enter key or the SKIP button requests
 * STAGE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FirstInstructionsState : GameState
{
    public GameObject[] statePrefabs;

    /// <summary>
    /// 51 of 255 per channel gives a grey of about 0.2.
    /// </summary>
    private Color ambientLightColor = new Color32(51, 51, 51, 255);
    private int originalCullingMask;
    public List<GameObject> stateObjects;

    protected override IEnumerator InitializeMeImplementation()
    {
        stateObjects = new List<GameObject>();

        foreach (GameObject prefab in statePrefabs)
        {
            if (GameController.Instance.developmentState != GameController.States.OFF)
            {
                // The same scene object is added once per prefab, so each forwarded call reaches
                // it that many times.
                stateObjects.Add((FindObjectOfType<ObjectManager>()).gameObject);
            }
            else
            {
                stateObjects.Add((GameObject)Instantiate(prefab));
            }
        }

        foreach (GameObject customObject in stateObjects)
        {
            // Every object in the list must carry an ObjectManager component.
            customObject.GetComponent<ObjectManager>().InitializeMe();
        }

        yield return new WaitForSeconds(0f);
    }

    public override void StartMeImplementation()
    {
		foreach (GameObject customObject in stateObjects) 
		{
			customObject.GetComponent<ObjectManager> ().StartMe ();
		}
    }

    public override void RunImplementation()
    {
        // Clears the Default layer's bit; with Default as layer 0 the mask is ANDed with ~1.
        GameCamera.Instance.MyCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Default"));
        GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.Depth;

        RenderSettings.ambientLight = ambientLightColor;

        foreach (GameObject customObject in stateObjects)
        {
            customObject.GetComponent<ObjectManager>().Run();
        }
    }

    public override void AtomicUpdateMe()
    {
        foreach (GameObject customObject in stateObjects)
        {
            customObject.GetComponent<ObjectManager>().AtomicUpdateMe();
        }
    }

    public override void UpdateMe()
    {
        // Replaces the base UpdateMe, advancing STARTING and STOPPING itself and forwarding
        // updates to the objects only while running.
        if (state == GameStateStates.STARTING)
        {
            state = GameStateStates.STARTED;
        }

        if (state == GameStateStates.RUNNING)
        {
            base.UpdateMe();

            foreach (GameObject customObject in stateObjects)
            {
                customObject.GetComponent<ObjectManager>().UpdateMe();
            }
        }

        if (state == GameStateStates.STOPPING)
        {
            state = GameStateStates.STOPPED;
        }
        // Checked in every phase; GoToState ignores the request while a switch is already under
        // way.
        if(Input.GetKeyDown(KeyCode.Return))
            gameController.GoToState(GameController.States.STAGE);
    }

    public override void RenderMe(float sizeFactor)
    {
		// The button is drawn in every phase in which the controller renders this state.
		if (GUI.Button (new Rect(10, 10, 100, 30), "SKIP"))
		{
			gameController.GoToState (GameController.States.STAGE);
		}
        if (state == GameStateStates.RUNNING)
        {
            foreach (GameObject customObject in stateObjects)
            {
                customObject.GetComponent<ObjectManager>().RenderMe(sizeFactor);
            }
        }
    }

    public override void StopMeImplementation()
    {
        // Sets the Default bit again and the skybox clear, whatever the camera had before Run.
        GameCamera.Instance.MyCamera.cullingMask |= 1 << LayerMask.NameToLayer("Default");
        GameCamera.Instance.MyCamera.clearFlags = CameraClearFlags.Skybox;
    }

    protected override IEnumerator DestroyMeImplementation()
    {
        foreach (GameObject firstInstructionsObject in stateObjects)
        {
            // In development mode this destroys the scene's own ObjectManager object.
            Destroy(firstInstructionsObject);
        }

        yield return new WaitForSeconds(0f);
    }
}
