/*
 * Thins a crowd: every numberOfCharactersDivider-th entry gets a random animator prefab and is
 * started, and the others have their GameObjects destroyed. UpdateMe then drives the entries each
 * frame.
 */
using System;
using UnityEngine;

public class EnvCrowd : MyMonoBehaviour
{	
	#region Fields

	private Animator anim;
	public MyMonoBehaviour[] sceneObjects;
	public GameObject[] animatorPrefabs;

	public static int characterCounter;
	public static int numberOfCharactersDivider = 3;
	#endregion

	#region MyMonoBehaviour implementation

	public override void StartMe(){
		for (int i = 0; i < sceneObjects.Length; i++) {
			
			MyMonoBehaviour sceneObject = sceneObjects [i];

			if( (characterCounter == 0) ){
				int prefabIndex = UnityEngine.Random.Range(0, animatorPrefabs.Length);

				if(sceneObject != null){
					((EnvItem)sceneObject).envItemPrefab = animatorPrefabs[prefabIndex];
					sceneObject.StartMe();
				}

			} else if(sceneObject != null){
				Destroy( sceneObject.gameObject );
				sceneObject = null;
			}
			
			// Advances for null entries too. Because it is static, it carries over from one crowd
			// to the next.
			characterCounter = (characterCounter + 1) % numberOfCharactersDivider;

		}
	}
	
	public override void UpdateMe(){
		foreach (var item in sceneObjects) {
			if (item != null) {
				item.UpdateMe ();
			}
		}
	}
	
	public override void RenderMe(float sizefactor){

	}
	#endregion
}
