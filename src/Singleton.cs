/*
 * Lazily finds the single scene object of type T and caches it in a static field shared by every
 * user of that T.
 */
using UnityEngine;

public abstract class Singleton<T> : MyMonoBehaviour where T : MyMonoBehaviour {
	protected static T instance;
	
	/// <summary>
	/// Logs an error and returns null when the scene has no T; later calls search again.
	/// </summary>
	public static T Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = (T) FindObjectOfType(typeof(T));
				if (instance == null)
				{
					Debug.LogError("An instance of " + typeof(T) + 
					               " is needed in the scene, but there is none.");
				}
			}
			
			return instance;
		}
	}

    /// <summary>
    /// Same search without the error log, for callers that can carry on without T; a found object
    /// is cached for Instance too.
    /// </summary>
    public static bool hasInstance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
