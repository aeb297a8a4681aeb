/*
 * One segment of the endless track. At start it links its points into a doubly linked chain,
 * creates a connector at the last point where the next segment attaches, collects and hides its
 * model renderers, and starts and deactivates its child obstacles. RaceTrackPath moves it between
 * stock and track with AddToRaceTrack and RemoveFromRaceTrack, and chains it to the following part
 * through SetNextPart. While on the track it forwards update and render calls to its items and
 * scene objects. Items register through AddItem and are sent back through DestroyMeNow when the
 * part leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceTrackPart : MyMonoBehaviour {
	public RaceTrackPoint[] points;
	private RaceTrackPart nextPart;
	public GameObject[] models;	
	private List<Renderer> renderers;
	public MyMonoBehaviour[] sceneObjects;
	private List<RaceTrackItem> raceTrackItems;
	private List<EnvObstacle> envObstacles;
	public GameObject connector;
	public bool rotatePoints = true;
	
	public override void StartMe(){
		
		// The connector copies the last point's pose and is parented to this part, so it moves
		// with the part; the next part is placed at its world position and rotation.
		connector = new GameObject();
		connector.transform.rotation = GetLastPoint().gameObject.transform.rotation;
		connector.transform.position = GetLastPoint().gameObject.transform.position;
		connector.transform.parent = this.transform;
		
		renderers = new List<Renderer>();
		
		foreach(MyMonoBehaviour sceneObject in sceneObjects){
			if(sceneObject != null)
				sceneObject.StartMe();
		}
		
		foreach(GameObject model in models){
			renderers.AddRange(model.GetComponentsInChildren<Renderer>());
		}

		foreach(Renderer r in renderers){
			r.enabled = false;
		}
		
		// Parentpart must be assigned before the links below, because the NextPoint setter reads
		// Parentpart.rotatePoints.
		foreach(RaceTrackPoint point in points){
			point.Parentpart = this;
		}
		
		// Setting NextPoint also turns each point toward its successor when rotatePoints is set.
		for(int i = 0; i < points.Length - 1; i++){
			points[i].NextPoint = points[i + 1];
		}
		
		for(int i = 1; i < points.Length; i++){
			
			points[i].LastPoint = points[i - 1];
		}
		
		raceTrackItems = new List<RaceTrackItem>();
		envObstacles = new List<EnvObstacle>();
		foreach (EnvObstacle envObst in this.gameObject.GetComponentsInChildren(typeof(EnvObstacle))) {
			envObstacles.Add(envObst);
			// Started here, since StartMe is what makes it an obstacle that the craft's hit counts.
			envObst.StartMe();
			envObst.DeactivateMe();
		}
		
	}
	
	public override void UpdateMe (){
		foreach(RaceTrackItem item in raceTrackItems){
			if(item != null)
				item.UpdateMe();
		}
		
		foreach(MyMonoBehaviour item in sceneObjects){
			if(item != null)
				item.UpdateMe();
		}
	}
	
	public override void RenderMe (float sizefactor){
		foreach(RaceTrackItem item in raceTrackItems){
			if(item != null)
				item.RenderMe(sizefactor);
		}
		
	}
	
	public RaceTrackPoint GetFirstPoint(){
		return points[0];
	}
	public RaceTrackPoint GetLastPoint(){
		return points[points.Length - 1];
	}
	
	public void SetNextPart(RaceTrackPart part){
		this.nextPart = part;
		// Links across parts so that walkers pass from this part's last point into the next part's
		// first point; the last point also turns toward it.
		GetLastPoint().NextPoint = nextPart.GetFirstPoint();
		nextPart.GetFirstPoint().LastPoint = this.GetLastPoint();
	}
	
	public void AddItem(RaceTrackItem item){
		item.ParentPart = this;
		raceTrackItems.Add(item);
	}
	
	public void ItemRemoved(RaceTrackItem item){
		item.ParentPart = null;
		raceTrackItems.Remove(item);
	}
	
	public void AddToRaceTrack(bool forceImmediatly){	
		foreach (EnvObstacle envObst in envObstacles) {
			envObst.ActivateMe();
		}
		
		// Showing everything in one frame is used for the initial parts; otherwise the coroutine
		// spreads the work over several frames.
		if(forceImmediatly){
			foreach(Renderer r in renderers){
				r.enabled = true;
			}
		}
		else{
			StartCoroutine(ChangeVisibility(true));
		}
	}
	
	public void RemoveFromRaceTrack(){
		foreach (EnvObstacle envObst in envObstacles) {
			envObst.DeactivateMe();
		}
		
		foreach(RaceTrackItem item in raceTrackItems){
			if(item != null){
				item.DestroyMeNow();
			}
		}
		
		raceTrackItems.Clear();
		
		// Only the forward link from this part's last point is cut, so the chain now ends here for
		// forward walkers.
		this.GetLastPoint().NextPoint = null;
		this.nextPart = null;
		
		
		StartCoroutine(ChangeVisibility(false));
	}
	
	/// <summary>
	/// Toggles renderers in batches. Count starts at 3, so the first yield comes after 4 renderers
	/// (3→2→1→0→-1). It then resets to 4, giving 5 per frame after that. Null renderers are skipped
	/// and do not count.
	/// </summary>
	IEnumerator ChangeVisibility(bool visible){
		int count = 3;
		foreach(Renderer r in renderers){
			if(r != null){
				r.enabled = visible;
				count --;
				if(count < 0)
				{
					count = 4;
					yield return new WaitForSeconds(0f);
				}
			}
		}
	}
	
	void OnDestroy(){
		// The null check covers a part destroyed before StartMe created the list.
		if(raceTrackItems != null)
			foreach(RaceTrackItem item in raceTrackItems){
				if(item != null){
					Destroy(item.gameObject);
				}
			}
	}
}
