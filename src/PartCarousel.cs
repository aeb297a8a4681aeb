/*
 * Builds a ring of carousel objects spaced along an iTween path, each holding a spinning copy of
 * one of the current world's modules and that world's crate. UpdateMe places every object at its
 * own fixed path offset plus a shared tween value that iTween drives from 0 to 1. A timer restarts
 * that tween each carouselTimerLimit seconds, which gives a continuous loop. Objects inside the
 * middle band of the path are tagged "UIScreen". Switching worlds stops the rotation, lifts the
 * carousel, swaps every module and crate while it is raised, then lowers it and resumes the
 * rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartCarousel : MyMonoBehaviour {
	
	#region Members
	
	private GameObject[] parts;
	public Vector3[] slots;
	public Transform[] movePath;
	public GameObject cratePrefab;
	
	public float crateHeightOffset = -5.75f;
	public float moduleHeightOffset = -3.0f;
	public float carouselTweenValue;
	/// <summary>
	/// With 11 parts, 10 slots are made and spaced 1 / 10 = 0.1 apart along the path.
	/// </summary>
	private int carouselPartCount = 11;
	private float carouselTimerLimit = 30;
	private float carouselSpeed = 1.0f;
	private float startDelay = 3.0f;
	
	public UILabel centerText;
	public GameObject[] crates;
	
	public GameObject carouselToolTip;
	
	private float carouselDesiredValue = 0.0f;
	private float carouselSpacing;
	private int selection;
	private CarouselObject centerCarouselObject;
	private bool carouselRotation = true;
	private float carouselTimer ;
	private LinkedList<GameObject> carouselObjects;
	
	private int numOfWorlds;
	private int numOfModules = 9;
	private GameController.Worlds currWorld;
	private GameObject[] allModules;
	private Vector3 initialCarouselPosition;
	
	#endregion
	
	#region Methods
	
	public override void StartMe () {
		initializeCarousel();
	}

	public override void UpdateMe () {
		if(carouselRotation){
			int counter = 0;	
			
			CarouselObject carouselObject;
			foreach(GameObject obj in carouselObjects) {
		 		if(obj != null) {
					carouselObject = obj.GetComponent<CarouselObject>();
					
					// Wraps offset plus tween into 0..1, e.g. 0.9 + 0.25 = 1.15 becomes 0.15.
					float pathPercent = Mathf.Repeat(carouselObject.carouselTweenOffset+carouselTweenValue, 1);
					
					// Only parts strictly between 30% and 60% of the path get the "UIScreen" tag.
					// The tag is compared first, so it is assigned only when it actually changes.
					if(pathPercent > 0.3f && pathPercent < 0.6f) {
						if(carouselObject.part.gameObject.tag != "UIScreen")
							carouselObject.part.gameObject.tag = "UIScreen";
					} else {
						if(carouselObject.part.gameObject.tag != "Untagged")
							carouselObject.part.gameObject.tag = "Untagged";
					}
						
					obj.transform.position = iTween.PointOnPath(movePath, pathPercent);
					carouselObject.carouselObjectTweenValue = pathPercent;
				} 
				counter++;
			}
			
			// initializeCarousel sets the timer to the limit, so the first update starts a linear
			// 0-to-1 tween lasting carouselTimerLimit seconds. Later updates count up until the
			// next restart.
			if(carouselTimer >= carouselTimerLimit) {
				iTween.ValueTo(this.gameObject, iTween.Hash("name", "carouselTween", "from", 0f, "to", 1f, "onupdate", "updateFromValue", "time", carouselTimerLimit, "easetype", iTween.EaseType.linear));
				carouselTimer = 0f;
			} else {
				carouselTimer += Time.deltaTime;
			}
		}
	}
	
	public void updateFromValue(float newValue){
		carouselTweenValue = newValue;
	}
	
	public void moveWorldLeft() {
		// getWorldFromInt in moveCarousel wraps the stepped value back into the valid world range.
		currWorld = (GameController.Worlds)((int)currWorld+1);
		
		moveCarousel();
		
		// A negative statistic counts as "not done yet". The first left move records it and hides
		// the tooltip; right moves never do.
		if (Statistics.Get(Statistics.StatisticsEntry.CarouselSwitchDone) < 0) {
			Statistics.Set(Statistics.StatisticsEntry.CarouselSwitchDone, 1);
			carouselToolTip.SetActive(false);
		}
	}
	
	public void moveWorldRight() {
		currWorld = (GameController.Worlds)((int)currWorld-1);
		
		moveCarousel();
	}
	
	public void moveCarousel() {
		currWorld = getWorldFromInt((int)currWorld);
		centerText.text = currWorld.ToString();
		
		// Stops every iTween on this object, including carouselTween, and freezes UpdateMe. The
		// carouselTimer therefore pauses as well.
		stopRotation();
		
		// Raises the carousel 15 local units over one second. OnCarouselUpComplete then swaps the
		// contents out of view.
		Vector3 verticalOffset = new Vector3(initialCarouselPosition.x, initialCarouselPosition.y+15, initialCarouselPosition.z);
		iTween.MoveTo(this.gameObject, iTween.Hash("position", verticalOffset, "islocal", true, "time", 1.0f, "onComplete","OnCarouselUpComplete", "onCompleteTarget", this.gameObject));		
	}
	
	public void OnCarouselUpComplete() {
		updateCarousel(currWorld);
		// Lowers the carousel back to its recorded position, then startRotation resumes the loop.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", initialCarouselPosition, "islocal", true, "time", 1.0f, "onComplete","startRotation", "onCompleteTarget", this.gameObject));
	}
	
	/// <summary>
	/// With numOfWorlds at 3, valid results are 0..3: -1 wraps to world 3, and anything above 3
	/// maps to Earth.
	/// </summary>
	public GameController.Worlds getWorldFromInt(int inputInteger) {
		if(inputInteger < 0) {
			return (GameController.Worlds)numOfWorlds; 
		} else if(inputInteger > numOfWorlds) {
			return GameController.Worlds.Earth;
		} else {
			return (GameController.Worlds)inputInteger;
		}
	}
	
	private void initializeCarousel() {
		allModules = getAllModules();		
		currWorld = Character.Instance.homeworld;
		numOfWorlds = 3;
		centerText.text = currWorld.ToString();
		
		// Dividing by one less than the part count spreads the offsets from 0 to 0.9 across the 10
		// objects.
		carouselSpacing = 1.0f / (carouselPartCount-1);
		slots = new Vector3[carouselPartCount-1];
		
		carouselObjects = new LinkedList<GameObject>();
	
		int moduleNum=0;
        for (int i = 0; i < slots.Length; i++) {
            slots[i] = iTween.PointOnPath(movePath, (i*carouselSpacing));
			
			moduleNum = (int)Mathf.Repeat(i,numOfModules) + (numOfModules * (int)currWorld);			
			GameObject emptyGO = new GameObject("CarouselObject");
			emptyGO.AddComponent<CarouselObject>();
			// carouselDesiredValue is 0, so the offsets are 0, 0.1, …, 0.9.
			emptyGO.GetComponent<CarouselObject>().carouselTweenOffset = (carouselSpacing * i) + carouselDesiredValue;
			emptyGO.transform.parent = transform;
			emptyGO.transform.position = slots[i];
			
			carouselObjects.AddLast(emptyGO);
        }
		
		updateCarousel(currWorld);
		carouselTimer = carouselTimerLimit;
		// Recorded last; moveCarousel and OnCarouselUpComplete move relative to this resting
		// position.
		initialCarouselPosition = gameObject.transform.localPosition;
	}
	
	private void updateCarousel(GameController.Worlds moduleWorld) {
		int moduleNum;
		int counter=0;
		
		CarouselObject carouselObject;
		foreach(GameObject obj in carouselObjects){
			carouselObject = obj.GetComponent<CarouselObject>();
			
			// Destroys the previous world's part and crate before making new ones, so repeated
			// switches do not pile up children.
			if(carouselObject.part != null) {
				Destroy(carouselObject.part.gameObject);						
			} 
			
			// Relies on allModules listing each world's numOfModules modules together. For world
			// 2, counter 9 gives 0 + 18 = 18, so the tenth object repeats the world's first
			// module.
			moduleNum = (int)Mathf.Repeat(counter,numOfModules) + (numOfModules * (int)moduleWorld);
			carouselObject.part = (GameObject)Instantiate(allModules[moduleNum],
					obj.transform.position, Random.rotation);
			carouselObject.part.transform.parent=obj.transform;
			Vector3 animOffset = carouselObject.part.transform.position;
			carouselObject.part.transform.position = new Vector3(animOffset.x,animOffset.y+moduleHeightOffset,animOffset.z);
			// Doubles the collider size, or the sphere radius, on each spawned part.
			if(carouselObject.part.gameObject.GetComponent<BoxCollider>() != null)
				carouselObject.part.gameObject.GetComponent<BoxCollider>().size *= 2;
			else if(carouselObject.part.gameObject.GetComponent<SphereCollider>() != null) {
				carouselObject.part.gameObject.GetComponent<SphereCollider>().radius *= 2;
			}
			
			if(carouselObject.crate != null) {
				Destroy(carouselObject.crate.gameObject);
			}
			// Crate prefabs are indexed by the world's integer value, so crates needs an entry for
			// every world up to numOfWorlds.
			carouselObject.crate = (GameObject)Instantiate(crates[(int)moduleWorld], obj.transform.position, Quaternion.identity);
			carouselObject.crate.transform.parent = obj.transform;
			Vector3 crateAnimOffset = carouselObject.crate.transform.position;
			carouselObject.crate.transform.position = new Vector3(crateAnimOffset.x,crateAnimOffset.y+crateHeightOffset,crateAnimOffset.z);
			// Spins each part one full turn about world Y every 10 to 20 random seconds, looping
			// linearly.
			iTween.RotateBy(carouselObject.part, iTween.Hash("y", 1f, "time", Random.Range(10f, 20f), "space", "World", "looptype", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
			
			//Layer hack :(
			NGUITools.SetLayer(obj, gameObject.layer);
			
			counter++;
		}
	}
	
	/// <summary>
	/// The fetched modules stay as templates: they are parented to the carousel and parked 1000
	/// units below, and updateCarousel places only instantiated copies.
	/// </summary>
	public GameObject[] getAllModules() {
		Module[] modules = ModuleManager.Instance.GetModules(GameController.Worlds.All, ModuleManager.ModuleType.ALL, ModuleManager.Levels.ALL);
		GameObject[] modList = new GameObject[modules.Length];
			
		for(int i=0; i < modules.Length; i++) {
			modules[i].transform.parent=transform;
			modList[i] = modules[i].gameObject; 
			modList[i].transform.position = 1000f * Vector3.down;
		}
		return modList;
	}
	
	public void startRotation() {
		carouselRotation = true;
		// Resumes from the current value over the time left in this cycle, which keeps the speed
		// unchanged. For example, with 12 of 30 seconds gone and the value at 0.4, it runs 0.4 to
		// 1 over 18 s.
		iTween.ValueTo(this.gameObject, iTween.Hash("name", "carouselTween", "from", carouselTweenValue, "to", 1.0f, "onupdate", "updateFromValue", "time", carouselTimerLimit-carouselTimer, "easetype", iTween.EaseType.linear));
	}
	
	public void stopRotation() {
		iTween.Stop(this.gameObject);
		carouselRotation = false;
	}
	
	Bounds GetBoundsFromChildren(GameObject parentGameObject) {
		// Without a renderer on the parent, the bounds start as a zero-size box at the origin, and
		// Encapsulate then grows it from there.
		Bounds totalBounds = new Bounds();
		if(parentGameObject.renderer != null)
			totalBounds = parentGameObject.renderer.bounds;
		
		MeshRenderer[] meshes = parentGameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mesh in meshes) {
			totalBounds.Encapsulate(mesh.bounds);
		}
		return totalBounds;
	}
	
	Vector3 RescaleBounds(GameObject crate, GameObject module) {
		Bounds crateBounds = GetBoundsFromChildren(crate);		
		Bounds moduleBounds = GetBoundsFromChildren(module);
		Vector3 currentScale = this.gameObject.transform.localScale;
		// Scales this carousel's own local scale per axis by the ratio of crate size to module
		// size. For example, a crate twice as wide as the module doubles the x scale.
		Vector3 calculatedScale = new Vector3(currentScale.x * (crateBounds.size.x/moduleBounds.size.x), currentScale.y * (crateBounds.size.y/moduleBounds.size.y), currentScale.z * (crateBounds.size.z/moduleBounds.size.z));
		
		return calculatedScale;
	}
	
	#endregion
	
	#region Renders
	
	public override void RenderMe(float sizefactor) {
		
	}
	
	#endregion
	
	/// <summary>
	/// Draws the move path in the editor for placing the path transforms.
	/// </summary>
	void OnDrawGizmos() {
		iTween.DrawPath(movePath, Color.magenta);
	}
}
