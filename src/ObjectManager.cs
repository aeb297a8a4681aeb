/*
 * Drives the game's own lifecycle for each MyMonoBehaviour under this object. InitializeMe must
 * run first: it collects the behaviours, including inactive ones, and their distinct GameObjects,
 * then calls InitializeMe on those objects. StartMe, UpdateMe and RenderMe call the behaviours
 * directly and skip any whose own GameObject is inactive. Run, AtomicUpdateMe, StopMe and
 * DestroyMe instead reach the scripts on the collected GameObjects by method name.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ObjectManager : MonoBehaviour
{
	public List<MyMonoBehaviour> myMonoBehaviours;

	private List<GameObject> myMonoBehaviorGameObjects;

	private List<Camera> cameras;

	public void InitializeMe()
	{
		// includeInactive lets objects that are disabled in the scene be initialized, so Run can
		// later activate them.
		myMonoBehaviours = new List<MyMonoBehaviour>(base.gameObject.GetComponentsInChildren<MyMonoBehaviour>(includeInactive: true));
		myMonoBehaviorGameObjects = new List<GameObject>();
		foreach (MyMonoBehaviour myMonoBehaviour in myMonoBehaviours)
		{
			// Several behaviours can share one object, so each object is kept once and name-based
			// calls reach each of its scripts only one time.
			if (!myMonoBehaviorGameObjects.Contains(myMonoBehaviour.gameObject))
			{
				myMonoBehaviorGameObjects.Add(myMonoBehaviour.gameObject);
			}
		}
		foreach (GameObject myMonoBehaviorGameObject in myMonoBehaviorGameObjects)
		{
			Call(myMonoBehaviorGameObject, "InitializeMe");
		}
	}

	public void StartMe()
	{
		foreach (MyMonoBehaviour myMonoBehaviour in myMonoBehaviours)
		{
			// activeSelf ignores the parents' state, so a behaviour under an inactive parent still
			// gets these calls.
			if (myMonoBehaviour.gameObject.activeSelf)
			{
				myMonoBehaviour.StartMe();
			}
		}
	}

	public void Run()
	{
		foreach (GameObject myMonoBehaviorGameObject in myMonoBehaviorGameObjects)
		{
			// Run goes through Call rather than SendMessage, so inactive objects receive it too;
			// CustomGameObject relies on this to activate itself.
			Call(myMonoBehaviorGameObject, "Run");
		}
	}

	public void AtomicUpdateMe()
	{
		foreach (GameObject myMonoBehaviorGameObject in myMonoBehaviorGameObjects)
		{
			if (myMonoBehaviorGameObject.activeSelf)
			{
				// AtomicUpdateMe reaches active objects only, and objects without a receiver are
				// skipped silently.
				myMonoBehaviorGameObject.SendMessage("AtomicUpdateMe", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void UpdateMe()
	{
		foreach (MyMonoBehaviour myMonoBehaviour in myMonoBehaviours)
		{
			if (myMonoBehaviour.gameObject.activeSelf)
			{
				myMonoBehaviour.UpdateMe();
			}
		}
	}

	public void RenderMe(float sizefactor)
	{
		foreach (MyMonoBehaviour myMonoBehaviour in myMonoBehaviours)
		{
			if (myMonoBehaviour.gameObject.activeSelf)
			{
				myMonoBehaviour.RenderMe(sizefactor);
			}
		}
	}

	public void StopMe()
	{
		foreach (GameObject myMonoBehaviorGameObject in myMonoBehaviorGameObjects)
		{
			// SendMessage skips inactive objects, so StopMe and DestroyMe reach only the objects
			// that are active at that moment.
			myMonoBehaviorGameObject.SendMessage("StopMe", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void StopCameras()
	{
		if (cameras == null)
		{
			return;
		}
		foreach (Camera camera in cameras)
		{
			camera.enabled = false;
		}
	}

	public void DestroyMe()
	{
		foreach (GameObject myMonoBehaviorGameObject in myMonoBehaviorGameObjects)
		{
			myMonoBehaviorGameObject.SendMessage("DestroyMe", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Calls the method, public or not and without arguments, on every script of the object, as
	/// SendMessage does, but also while the object is inactive, where SendMessage sends nothing.
	/// </summary>
	static void Call(GameObject target, string methodName)
	{
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			// Only a parameterless overload matches, and scripts without one are skipped.
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(script, null);
			}
		}
	}
}
