/*
 * Each frame, stretches and turns this object in the XY plane so it runs from start to end. Its
 * position is set to end, and its x scale to the distance. It deactivates itself when either end
 * is missing; the part buttons and PitstopParts set both ends.
 */
using UnityEngine;

public class SelectionArrow : MyMonoBehaviour {

    public GameObject start;
	public GameObject end;
	public Camera uicamera;
	
	public override void StartMe() {
		
	}
	
	public override void UpdateMe() {
		if (start == null || end == null) {
			this.gameObject.SetActive(false);
			return;
		}
		
		// Casting to Vector2 drops z, so the arrow ignores depth.
		Vector2 start2D = (Vector2)start.transform.position;
		Vector2 end2D = (Vector2)end.transform.position;
		
		Vector2 direction = end2D - start2D;
		
		this.transform.position = new Vector3( end2D.x, end2D.y, 0 );
		
		Vector3 scale = this.transform.localScale;
		scale.x = direction.magnitude;
		this.transform.localScale = scale;
		
		// A direction of (3, 4) gives an x scale of 5 and an angle of atan2(4, 3), about 53.13
		// degrees.
		this.transform.rotation = Quaternion.Euler(0,0, Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x) );
	}
	
	public override void RenderMe(float sizefactor) {

	}
}
