/*
 * Replaces the active hovercraft with the model for selectedHomeworld once a hover button
 * completes. The current hovercraft and its shadow objects are destroyed immediately. A coroutine
 * then requests a new instance and waits to the end of the frame. It then assigns the model,
 * starts it at the origin and switches to the WAREHOUSE state.
 */
using UnityEngine;
using System.Collections;

public class HovercraftSelector : MonoBehaviour {

	public GameController.Worlds selectedHomeworld;
	
	
	void OnHoverButtonDidComplete() {
		Debug.Log("Hover complete");
		ChangeHoverboard();
	}

	void ChangeHoverboard() {

    if (Singleton<Hovercraft>.hasInstance == true) {
      DestroyImmediate(Singleton<Hovercraft>.Instance.gameObject);
      DestroyImmediate(GameObject.Find("Shadow(Clone)"));
      DestroyImmediate(GameObject.Find("ShadowObject"));
    }

    StartCoroutine(CreateNewHoverboard());
	}

  IEnumerator CreateNewHoverboard() {
    HovercraftModel model = Singleton<ModuleManager>.Instance.GetHovercraftModel(selectedHomeworld);
    Singleton<ModuleManager>.Instance.GetHovercraftInstance();

    yield return new WaitForEndOfFrame();

    Singleton<Hovercraft>.Instance.HoverCraftModelObj = model;
    Singleton<Hovercraft>.Instance.StartMe();
    Singleton<Hovercraft>.Instance.GoToPosition(Vector3.zero, Quaternion.identity);
    Singleton<GameController>.Instance.GoToState(GameController.States.WAREHOUSE, true);
  }

}
