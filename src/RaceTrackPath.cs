/*
 * Builds and runs the endless track from a fixed stock of parts taken from WorldAssetHolder.
 * StartMe starts all the parts, places three random ones end to end, and starts five
 * RaceTrackPosition walkers on the first part. When the build walker reaches the end of the chain,
 * a new random part is appended. When the erase walker crosses into a new part, the oldest part is
 * taken off and returned to stock. The spawn walker triggers the item spawner at each waypoint.
 * UpdateMe advances the walkers, then the spawner, then the parts, each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RaceTrackPath : MyMonoBehaviour {
	
	private List<RaceTrackPart> partsInStock;
	private List<RaceTrackPart> currentParts;
	
	public RaceTrackPosition carPosition;
	public RaceTrackPosition cameraPosition;
	public RaceTrackPosition buildPosition;
	public RaceTrackPosition erasePosition;
	public RaceTrackPosition spawnPosition;
	public RaceTrackItemSpawner itemSpawner;
	
	public float Speed {get; set;}
	
	private WorldAssetHolder assets;
	
	public GameObject cameraLookAtObjectObject;
	
	public override void StartMe ()
	{
		partsInStock = new List<RaceTrackPart>();
		currentParts = new List<RaceTrackPart>();
		
		assets = FindObjectOfType(typeof(WorldAssetHolder)) as WorldAssetHolder;
		
		foreach (RaceTrackPart part in assets.parts) {
			part.StartMe ();
			partsInStock.Add(part);
		}
		AddPart(true);
		AddPart(true);
		AddPart(true);
		// The car starts three points past the first point, the camera two points past it at half
		// a step, and the build walker one point past it; NextPoint follows the linked chain.
		carPosition.StartMe(currentParts[0].GetFirstPoint().NextPoint.NextPoint.NextPoint,0f);
		cameraPosition.StartMe(currentParts[0].GetFirstPoint().NextPoint.NextPoint, 0.5f);
		buildPosition.StartMe(currentParts[0].GetFirstPoint().NextPoint, 0f);
		buildPosition.ReachedEndOfPathFkt = BuildPointReachedEnd;
		
		// The spawn and erase walkers start at the very first point, behind the others.
		spawnPosition.StartMe(currentParts[0].GetFirstPoint(),0f);
		erasePosition.StartMe(currentParts[0].GetFirstPoint(),0f);
		
		spawnPosition.ChangedWaypointFkt = itemSpawner.spawnStuff;
		// Removing the part the erase walker has just left keeps the track trimmed behind it.
		erasePosition.ChangedParentFkt = ErasePointPassedPart;
		
		itemSpawner.StartMe();

		// An invisible helper cube, parented to the car walker 10 units above it, so it follows
		// the car; only its renderer is turned off.
		cameraLookAtObjectObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		cameraLookAtObjectObject.transform.rotation = carPosition.transform.rotation;
		cameraLookAtObjectObject.transform.position = carPosition.transform.position;
		cameraLookAtObjectObject.transform.parent = carPosition.transform;
		cameraLookAtObjectObject.transform.localPosition = new Vector3(0f,10f,0f);
		cameraLookAtObjectObject.renderer.enabled = false;
		cameraLookAtObjectObject.name = "cameraLookAtObjectObject";

		// Objects tagged "WillBeStatic" are combined for static batching once the parts are in
		// place.
		GameObject[] willBeStatic = GameObject.FindGameObjectsWithTag("WillBeStatic");
		for (int i = 0; i < willBeStatic.Length; i++) {
			StaticBatchingUtility.Combine(willBeStatic[i]);
		}

	}
	
	public override void UpdateMe(){
		
		carPosition.UpdateMe();
		cameraPosition.UpdateMe();
		buildPosition.UpdateMe();
		erasePosition.UpdateMe();
		spawnPosition.UpdateMe();
		itemSpawner.UpdateMe();

		foreach(RaceTrackPart part in currentParts){
			part.UpdateMe();
		}

	}
	
	public override void RenderMe (float sizefactor){
		
		if(currentParts != null)
			foreach(RaceTrackPart p in currentParts){
				p.RenderMe(sizefactor);
			}
	}
	
	public void ErasePointPassedPart(RaceTrackPart lastPart, RaceTrackPart newPar){
		RemovePart();
	}
	
	
	public void BuildPointReachedEnd(){
		AddPart(false);
	}
	
	void RemovePart(){
		
		// Index 0 is the oldest part, because AddPart always appends at the end.
		RaceTrackPart oldestPart = currentParts[0];
		oldestPart.RemoveFromRaceTrack();
		partsInStock.Add(oldestPart);
		currentParts.Remove(oldestPart);
	}
	
	void AddPart(bool forceImmediatly){
		// With int arguments Random.Range excludes Count, so the drawn index lies in [0, Count)
		// while stock is non-empty; FloorToInt leaves it unchanged.
		RaceTrackPart part = partsInStock[Mathf.FloorToInt(Random.Range(0,partsInStock.Count))];	
		part.AddToRaceTrack(forceImmediatly);
		// The first part goes to the origin with a yaw of 270°. Each later part is posed at the
		// previous part's connector and linked to it.
		if(currentParts.Count == 0){
			part.gameObject.transform.position = Vector3.zero;
			part.gameObject.transform.eulerAngles = new Vector3(0,270,0);
		}
		else{
			part.gameObject.transform.position = currentParts[currentParts.Count-1].connector.transform.position;
			part.gameObject.transform.rotation = currentParts[currentParts.Count-1].connector.transform.rotation;
			currentParts[currentParts.Count-1].SetNextPart(part);
		}
		
		
		// Moving the part from stock to track keeps each part in exactly one of the two lists.
		partsInStock.Remove(part);
		currentParts.Add(part);
	}
	
	public Transform getCurrentWaypoint(){
		return null;
	}
	
	public Transform getBuildWaypoint(){
		return null;
	}

	void OnDestroy(){
		
		if(assets != null)
			Destroy(assets.gameObject);
	}
}
