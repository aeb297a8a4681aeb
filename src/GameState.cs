using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lifecycle driven by GameController: InitializeMe, StartMe, UpdateMe to STARTED, Run, StopMe,
/// UpdateMe to STOPPED, DestroyMe to OFF.
/// </summary>
public abstract class GameState : MyMonoBehaviour
{
    public enum GameStateStates
    {
        INITIALIZING,
        INITIALIZED,
        STARTING,
        STARTED,
        RUNNING,
        STOPPING,
        STOPPED,
        DESTROYING,
        OFF
    }

    public GameStateStates state { get; protected set; }

    protected GameController gameController;
    public GUIStyle FontStyle;
    public LocalizedAssets localizedAssetsPrefab;
    public LocalizedAssets localizedAssets;
    public TrackingSettings trackingSettings;
    
    //This Coroutine is for initializing some necessary things is before the first frame
    protected abstract IEnumerator InitializeMeImplementation();

    protected abstract IEnumerator DestroyMeImplementation();

	//This gets called just after the state is completely READY
    public abstract void RunImplementation();

	//This gets called just before the state is READY
    public abstract void StartMeImplementation();

	//This gets called when the state to quit is in action
    public abstract void StopMeImplementation();

	//It is  just an Update, so it will get executed per frame.
	public abstract void AtomicUpdateMe();

    public IEnumerator InitializeMe()
    {
        state = GameStateStates.INITIALIZING;
		// localizedAssets is created here and destroyed in DestroyMe, so it exists only between
		// those two calls.
		localizedAssets = (LocalizedAssets)Instantiate(localizedAssetsPrefab);
        yield return StartCoroutine(InitializeMeImplementation());
        state = GameStateStates.INITIALIZED;
    }

    public override void StartMe()
    {
        gameController = GameController.Instance;
        state = GameStateStates.STARTING;
		localizedAssets.StartMe();
        StartMeImplementation();
    }

    public void Run()
    {
        state = GameStateStates.RUNNING;
        
        // Each state brings its own tracking settings into effect when it runs.
        InputController.Instance.TrackingSettings = this.trackingSettings;

        RunImplementation();
    }

    public void StopMe()
    {
        state = GameStateStates.STOPPING;
        StopMeImplementation();
    }

    public IEnumerator DestroyMe()
    {
        state = GameStateStates.DESTROYING;
		Destroy(localizedAssets.gameObject);
        yield return StartCoroutine(DestroyMeImplementation());
        state = GameStateStates.OFF;
    }

    /// <summary>
    /// STARTING and STOPPING each last one frame before this advances them, which GameController
    /// waits for.
    /// </summary>
    public override void UpdateMe()
    {
        if (state == GameStateStates.STARTING)
        {
            state = GameStateStates.STARTED;
        }
        if (state == GameStateStates.STOPPING)
        {
            state = GameStateStates.STOPPED;
        }
    }
}
