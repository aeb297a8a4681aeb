/*
 * Abstract base for race track items, holding an item type and the track part it belongs to;
 * subclasses supply activation, deactivation, immediate destruction and trigger handling.
 */
using UnityEngine;

public abstract class RaceTrackItem : MyMonoBehaviour {

	public enum ItemType { STUD, OBSTACLE, PORTAL, RAMP, BONUS_STUD, ENERGYPACK, TUTORIAL, POWERUP_DOUBLESTUD, DEBUFF_ROTATE }

	public ItemType Type { get; protected set; }
	public RaceTrackPart ParentPart { get; set; }
	
	public override void StartMe()
	{
	}

	public abstract void ActivateMe();
	public abstract void DeactivateMe();
	public abstract void DestroyMeNow();

	protected abstract void OnTriggerEnter(Collider other);
	
	/// <summary>
	/// Empty here, so an item does no per-frame work unless a subclass overrides this.
	/// </summary>
	public override void UpdateMe()
	{
		
	}
	
	public override void RenderMe(float sizefactor)
	{
	}
}
