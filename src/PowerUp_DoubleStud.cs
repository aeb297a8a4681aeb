/*
 * A pooled double-stud power-up on the track. When an object tagged "Hovercraft" enters its
 * trigger, it reports the hit to the hovercraft and hides all its child renderers. Three seconds
 * later it returns itself to the shared item pool. ActivateMe shows the renderers again when the
 * item is reused from the pool. StartMe must run first so that the pool reference is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUp_DoubleStud : RaceTrackItem {

	public AudioSource itemCollectionSound;
	private RaceTrackItemPool pool;
	
	float frequency = 0.2f;
	float deltasize = 0.2f;

	protected override void OnTriggerEnter(Collider other){
		if(other.tag=="Hovercraft"){
			Singleton<Hovercraft>.Instance.HitItem(this);
			foreach (Renderer r in this.GetComponentsInChildren<Renderer>()) {
				r.enabled = false;
			}	
			StartCoroutine(DestroyMe());
		}
	}
	public override void StartMe ()
	{
		this.Type = ItemType.POWERUP_DOUBLESTUD;
		pool = Singleton<RaceTrackItemPool>.Instance;

	}
	
	public override void ActivateMe(){
		foreach (Renderer r in this.GetComponentsInChildren<Renderer>()) {
			r.enabled = true;
		}	

	}
	public override void DeactivateMe (){


	}

	public override void UpdateMe(){
	}

	public override void DestroyMeNow(){
		StartCoroutine(DestroyMefast());
	}
	/// <summary>
	/// The three-second wait keeps the hidden item alive before it goes back to the pool; the
	/// actual return goes through DestroyMefast.
	/// </summary>
	public IEnumerator DestroyMe(){
		yield return new WaitForSeconds(3f);
		StartCoroutine(DestroyMefast());
	}
	
	public IEnumerator DestroyMefast(){
		// A zero-second wait still makes the pool return happen in a later coroutine step rather
		// than inside the DestroyMeNow call itself.
		yield return new WaitForSeconds(0f);
		pool.ReturnDoubleStud(this);
	}
}
