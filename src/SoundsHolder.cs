/*
 * Stops every assigned audio source when this component is destroyed, then destroys its game
 * object.
 */
using UnityEngine;

public class SoundsHolder: MonoBehaviour {

	public AudioSource[] sources;
	public SoundsHolder(){}

	
	private void OnDestroy()
	{
        foreach (AudioSource source in sources)
        {
            if (source != null)
                source.Stop(); 
        }

		Destroy(gameObject);
	}
	
}
