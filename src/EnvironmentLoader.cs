/*
 * Picks an environment scene from the game controller's next state: the warehouse, or a pitstop
 * chosen by race level. It loads that scene additively without blocking. Once loading finishes, it
 * disables every camera under the scene's EnvironmentRoot, parents that root under this object and
 * applies its ambient light color.
 */
using UnityEngine;
using System.Collections;

public class EnvironmentLoader : MyMonoBehaviour {

    public GameObject cameraPosition;

    public override void StartMe() {
    }

    public void Run() {
    }

    void InitializeMe() {
        if (Singleton<GameController>.Instance.NextState == GameController.States.WAREHOUSE) {
            StartCoroutine(LoadEnvironment("Warehouse_env"));
        }
        if (Singleton<GameController>.Instance.NextState == GameController.States.PITSTOP) {
            GameController.Worlds currentWorld = RaceState.Level;
            // Level All has no pitstop of its own, so the development world is used instead.
            if (RaceState.Level == GameController.Worlds.All) { currentWorld = PitstopState.developmentWorld; }
            // A world with no matching case loads nothing.
            switch (currentWorld) {
                case GameController.Worlds.Earth:
                    StartCoroutine(LoadEnvironment("Pitstop_Earth_env"));
                    break;
                case GameController.Worlds.Pirate:
                    StartCoroutine(LoadEnvironment("Pitstop_Pirate_env"));
                    break;
                case GameController.Worlds.Robot:
                    StartCoroutine(LoadEnvironment("Pitstop_Robot_env"));
                    break;
                case GameController.Worlds.Alien:
                    StartCoroutine(LoadEnvironment("Pitstop_Alien_env"));
                    break;
            }
        }
    }

    System.Collections.IEnumerator LoadEnvironment(string levelName) {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(levelName);
        yield return async;
        // Expects the loaded scene to contain an EnvironmentRoot.
        EnvironmentRoot environmentRoot = FindObjectOfType<EnvironmentRoot>();
        // Passing true also finds inactive cameras.
        Camera[] environmentCameras = environmentRoot.GetComponentsInChildren<Camera>(true);
        foreach (Camera environmentCamera in environmentCameras) {
            environmentCamera.gameObject.SetActive(false);
        }

        // The environment now moves and is destroyed together with this object.
        environmentRoot.transform.parent = transform;
        RenderSettings.ambientLight = environmentRoot.ambientLight;
    }

    public override void UpdateMe() {

    }

    public override void RenderMe(float sizefactor) {

    }


    void StopMe() {
    }
}
