using UnityEngine;

/// <summary>
/// Env item parent of object to be spawned
/// </summary>
public abstract class EnvItem : MyMonoBehaviour
{	
	#region Fields
	/// <summary>
	/// Prefab that subclasses instantiate in StartMe; EnvCrowd assigns it before starting them.
	/// </summary>
	public GameObject envItemPrefab;
	#endregion
}
