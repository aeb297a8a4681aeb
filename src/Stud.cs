/*
 * A pooled coin on the track. It has three values set through Myvalue (silver 10, gold 100, blue
 * 1000), which also swaps the material and the active flare quad. On hovercraft contact it credits
 * RaceState, plays a sound, reparents under the main camera's first child and flies off. Half a
 * second later it hides its models and returns to the pool. BoosterCollisionCollect is a separate
 * path: it turns the coin blue, credits 200, flies it upward for 0.75 s, then restores its parent
 * and deactivates it. StartMe must run before UpdateMe, which reads racestate and myQuad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Stud : RaceTrackItem {
	public GameObject[] studModels;
	public GameObject[] quads;

	public AudioSource[] sounds;

	bool isCollected = false;
	RaceState racestate;

	//Farbtypen
	public enum CoinValues{
		Silver,
		Gold,
		Blue
	}

	public Material[] materials;

	private RaceTrackItemPool pool;
	/// <summary>
	/// The score credited on pickup; the Myvalue setter keeps it matched to myvalue.
	/// </summary>
	private int myintvalue = 10;

	public CoinValues myvalue = CoinValues.Silver;

	GameObject myQuad;

	public bool blue;

	public override void StartMe ()
	{
		this.Type = ItemType.STUD;
		pool = Singleton<RaceTrackItemPool>.Instance;
		racestate = Singleton<GameController>.Instance.states[(int)GameController.States.RACE] as RaceState;
		myQuad = quads[0];
	}
	
	public CoinValues Myvalue
	{
		get
		{ return myvalue;}
		set
		{ 
			// All quads are switched off first, so only the quad matching the new value ends up
			// active.
			foreach(GameObject g in quads){

				g.SetActive(false);
			}

			switch(value)
			{
			case CoinValues.Silver:
				myvalue = value;
                    myintvalue = 10;
				foreach(GameObject m in studModels){

					m.renderer.material = materials[0];
				}
				quads[0].SetActive(true);	
				myQuad = quads[0];
				break;
			case CoinValues.Gold:
				myvalue = value;
                    myintvalue = 100;
				foreach(GameObject m in studModels){
					m.renderer.material = materials[1];
				}
				quads[1].SetActive(true);
				myQuad = quads[1];
				break;
			case CoinValues.Blue:
				myvalue = value;
                    myintvalue = 1000;
				foreach(GameObject m in studModels){
					m.renderer.material = materials[2];
				}
				quads[2].SetActive(true);
				myQuad = quads[2];	
				break;
			default:
				break;
			}

		}
	}
	
	public override void ActivateMe(){
		
		foreach(GameObject model in studModels)
		{
			model.SetActive(true);
		}
	}

	public override void DeactivateMe (){
        // Clearing the flag on deactivation keeps a pooled stud from flying off again after reuse.
        isCollected = false;
	}

	override public void UpdateMe(){
		if(isCollected){
			animationFlyOff();

		}
		// The flare quad's scale follows RaceState.flareSize each frame.
		myQuad.transform.localScale = racestate.flareSize;
	}


	protected override void OnTriggerEnter (Collider other){

		if(other.tag=="Hovercraft"){

			((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GotCoin(myintvalue);
			if(myvalue == CoinValues.Blue){

				sounds[1].Play();
			}
			else{
				sounds[0].Play();
			}

			StartCoroutine(RemoveMe());
			// Under the camera's child the stud moves with the camera, and animationFlyOff pulls
			// its local position toward that frame's origin.
			this.transform.parent = Camera.main.transform.GetChild(0).transform;
			isCollected = true;
		}
	}

	public IEnumerator BoosterCollisionCollect(){
		//Stud shows "up" then "goes up up and towards lower_right" and "shrinks disapears".
		Myvalue = CoinValues.Blue;
		((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).GotCoin(200);
		sounds[1].Play(); //studsound

		isCollected = true;

		// Kept so the stud can go back into its track hierarchy after the 0.75 s flight.
		Transform formerParent = this.transform.parent;
		this.transform.parent = Camera.main.transform.GetChild(0).transform;

		StartCoroutine(Fly());

		yield return new WaitForSeconds(0.75f);

		//hide myself restore stuff
		isCollected = false;
		this.transform.parent = formerParent;
		this.gameObject.SetActive(false);
	}

	IEnumerator Fly(){
		while(isCollected){
			// A t of 2.5·deltaTime covers a fixed share of the remaining distance each frame,
			// about 4% at 60 fps, so the stud slows as it nears 10 units up.
			Vector3 temp = Vector3.Lerp(this.transform.localPosition, Vector3.up*10, 2.5f*Time.deltaTime);
			this.gameObject.transform.localPosition = temp;

			//Follow Cam
			this.gameObject.transform.LookAt(Camera.main.transform, Vector3.up);
			yield return 0;
		}
	}
	
	public IEnumerator RemoveMe(){
		// The half-second delay lets the fly-off play before the models are hidden and the stud is
		// pooled.
		yield return new WaitForSeconds(0.5f);
		foreach(GameObject model in studModels)
		{
			model.SetActive(false);
		}
		pool.ReturnStud(this);
	}
	
	public override void DestroyMeNow(){
		StartCoroutine(DestroyMefast());
	}
	
	public IEnumerator DestroyMefast(){
		yield return new WaitForSeconds(0f);
		pool.ReturnStud(this);
	}
	
	public void animationFlyOff(){
		Vector3 targetVector = Vector3.zero;

		// In booster races the target is 10 units up in the camera child's space; otherwise it is
		// that space's origin.
		if(((RaceState)Singleton<GameController>.Instance.states[(int)GameController.States.RACE]).currentRaceType == RaceState.RaceTypes.RACE_BOOSTER)
		{
			targetVector += Vector3.up*10f;
		}

		Vector3 temp = Vector3.Lerp(this.transform.localPosition, targetVector, 2.5f*Time.deltaTime);
			this.gameObject.transform.localPosition = temp;
		}
}
