/*
 * A node in the track's doubly linked point chain, owned by a RaceTrackPart; walkers read its
 * transform and its links to move along the track.
 */
using UnityEngine;

public class RaceTrackPoint : MyMonoBehaviour {
	
	public RaceTrackPart Parentpart { get ; set; }
	private RaceTrackPoint nextPoint;
	private RaceTrackPoint lastPoint;
	
	public RaceTrackPoint NextPoint{
		get{
			return this.nextPoint;
		}
		set{
			// A non-null next point on a part with rotatePoints makes this point face it and then
			// yaw 270° about its own up axis, so a point's rotation is set by linking it.
			this.nextPoint = value;
			if(nextPoint != null && Parentpart.rotatePoints){
				this.gameObject.transform.LookAt(nextPoint.gameObject.transform);
				this.gameObject.transform.Rotate(new Vector3(0f,270f,0f), Space.Self);
			}
		}
	}
	
	public RaceTrackPoint LastPoint{
		get{
			return this.lastPoint;
		}
		set{
			this.lastPoint = value;
		}
	}
	
	public override void StartMe(){
	}
	public override void UpdateMe (){
	}
	public override void RenderMe (float sizefactor){
	}
}
