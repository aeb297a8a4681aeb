/*
 * Spawns an animated character prefab under this object and plays one clip chosen at random from
 * those enabled by the inspector flags. Only one character in numberOfCharactersAnimatedDivider
 * gets that clip; the rest play "none". UpdateMe then turns the Animator off beyond 200 units from
 * the camera, so StartMe must run first.
 */
using System;
using UnityEngine;

public class EnvBehaviour : EnvItem
{
	#region Fields
	public Animator anim;
	private GameObject animatorPrefab;
		
	/// <summary>
	/// Index i names the clip for the flag at index i of boolAnimStates, so both arrays must keep
	/// the same order.
	/// </summary>
	private string[] stringAnimStates = new string[]{
		"rig|idle",
		"rig|little applause",
		"rig|big applause",
		"rig|walk",
		"rig|fast walk",
		"rig|chat",
		"rig|sit_idle",
		"rig|run"
	};
	public bool idle = true;
	public bool littleApl; 
	public bool bigApl; 
	public bool walk; 
	public bool fast_walk; 
	public bool chat; 
	public bool sit_idle; 
	public bool run;

	private bool[] boolAnimStates = new bool[]{
		true,
		false,
		false,
		false,
		false,
		false,
		false,
		false
	};

	public float AnimDuration = 5f;

	private string[] NewStringAnimStates;

	public static int characterAnimatedCounter;
	public static int numberOfCharactersAnimatedDivider = 3;
	#endregion


	#region MyMonoBehaviour implementation

	public override void StartMe(){
		var go = (GameObject)Instantiate(envItemPrefab, 
		                                            gameObject.transform.position, 
		                                            gameObject.transform.rotation);

		go.transform.parent = gameObject.transform;
		anim = go.transform.GetComponentInChildren<Animator>();

		// Rebuilt here so the flags hold the inspector values instead of the initializer's
		// defaults.
		boolAnimStates = new bool[]{
			idle,
			littleApl, 
			bigApl, 
			walk,
			fast_walk,
			chat,
			sit_idle,
			run
		};

		getStartStates();
		getState();
		
	}

	public override void UpdateMe ()
	{
		if(Vector3.Distance(Singleton<GameCamera>.Instance.MyCamera.transform.position, transform.position) > 200f) {
			anim.enabled = false;

		}
		else {
			anim.enabled = true;
		}


	}

	public override void RenderMe (float sizefactor)
	{

	}

	#endregion

	#region Methods


	private void getState(){

		//set random animation state
		int r = UnityEngine.Random.Range(0, NewStringAnimStates.Length);
		
		ChangeState(NewStringAnimStates[r]);	
	}

	private void ChangeState(string name){

		// With divider 3, counters 0, 1 and 2 give the clip, "none" and "none", then wrap to 0.
		// The counter is static, so this pattern runs across all instances in start order.
		if( characterAnimatedCounter == 0 ){
			anim.Play(name);
		}else{
			anim.Play("none");
		}
		
		//increment counter
		characterAnimatedCounter = (characterAnimatedCounter + 1) % numberOfCharactersAnimatedDivider;
	}

	private void getStartStates(){
		
		int length = 0;
		// Counts the enabled flags to size the array, then fills it in order: with idle and walk
		// set it gives {"rig|idle", "rig|walk"}. At least one flag must be set.
		for( int i = 0; i < boolAnimStates.Length; i++){
			if( boolAnimStates[i] == true ){
				length ++;
			}
		}
		
		NewStringAnimStates = new string[length];
		
		length = 0;
		
		for( int i = 0; i < boolAnimStates.Length; i++){
			if( boolAnimStates[i] == true ){
				NewStringAnimStates[length] = stringAnimStates[i];
				length++;
			}
		}
	}
	#endregion
}
