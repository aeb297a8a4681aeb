/*
 * Groups scene objects so one StartMe or UpdateMe call reaches each non-null entry in array order.
 * RenderMe is not passed on.
 */
using UnityEngine;

public class EnvRotationList : MyMonoBehaviour
{
	#region Fields
	public MyMonoBehaviour[] sceneObjects;
	#endregion

	#region MyMonoBehaviour implementation
	
	public override void StartMe(){

		foreach (var item in sceneObjects) {
			if(item != null){
				item.StartMe();
			}
		}
	}
	
	public override void UpdateMe(){
		foreach (var item in sceneObjects) {
			if(item != null){
				item.UpdateMe();
			}
		}
	}
	
	public override void RenderMe(float sizefactor){
	}

	#endregion
}
