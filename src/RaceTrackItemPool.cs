/*
 * Keeps one queue of pre-built, inactive track items for each of eight kinds, so items are reused
 * instead of instantiated each time. The prefab setters have to be filled before StartMe, which
 * creates the queues and pre-fills each one by instantiating a prefab, calling its StartMe and
 * handing it to the matching Return method. A Get call dequeues an item, activates it and detaches
 * it from the pool, building one more item first when the queue is empty. A Return call unhooks
 * the item from its track part, deactivates it, parents it under the pool and queues it again.
 * Obstacles are drawn at random from an array of prefabs, and every other kind comes from a single
 * prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaceTrackItemPool : Singleton<RaceTrackItemPool>  {

	#region EXPOSED VARS

	/// <summary>
	/// Candidate prefabs for obstacles, one picked at random per created obstacle. The array must
	/// not be empty, and every entry must be an Obstacle, or the cast in CreateRandomObstacle
	/// fails.
	/// </summary>
	[SerializeField] private RaceTrackItem[] obstaclePrefabs;
	[SerializeField] private RaceTrackItem rampPrefab;
	[SerializeField] private RaceTrackItem boosterFieldPrefab;
	[SerializeField] private RaceTrackItem portalPrefab;
	[SerializeField] private RaceTrackItem studPrefab;
	[SerializeField] private RaceTrackItem bonusStudPrefab;
	[SerializeField] private RaceTrackItem doubleStudPrefab;
	[SerializeField] private RaceTrackItem rotatePrefab;

	#endregion

	#region PRIVATE VARS

	/// <summary>
	/// FIFO queues of idle items, one per kind. Only the Return methods enqueue and only the Get
	/// methods dequeue, so a queued item is always inactive and parented under the pool.
	/// </summary>
	private Queue<Obstacle> obstaclePool;
	private Queue<Ramp> rampPool;
	private Queue<BoosterField> boosterFieldPool;
	private Queue<Portal> portalPool;
	private Queue<Stud> studPool;
	private Queue<BonusStud> bonusStudPool;
	private Queue<PowerUp_DoubleStud> doubleStudPool;
	private Queue<Debuff_Rotate> rotatePool;


	/// <summary>
	/// Pre-fill sizes used by StartMe. The pools have no cap: each Get on an empty queue adds one
	/// more item beyond these counts.
	/// </summary>
	private int startObstacleCount = 10;
	private int startRampCount = 5;
	private int startboosterFieldCount = 5;
	private int startPortalCount = 5;
	private int startStudCount = 50;
	private int startbonusStudCount = 100;
	private int startDoubleStudCount = 5;
	private int startRotateCount = 5;

	#endregion

	#region GETTER AND SETTER

	/// <summary>
	/// Write-only setters that feed the Create methods. They must be assigned before StartMe, and
	/// before any Get that may have to build a new item.
	/// </summary>
	public RaceTrackItem[] ObstaclePrefabs {
		set { obstaclePrefabs = value; }
	}

	public RaceTrackItem RampPrefab {
		set { rampPrefab = value; }
	}

	public RaceTrackItem BoosterFieldPrefab {
		set { boosterFieldPrefab = value; }
	}


	public RaceTrackItem PortalPrefab {
		set { portalPrefab = value; }
	}

	public RaceTrackItem StudPrefab {
		set { studPrefab = value; }
	}

	public RaceTrackItem BonusStudPrefab {
		set { bonusStudPrefab = value; }
	}

	public RaceTrackItem DoubleStudPrefab {
		set { doubleStudPrefab = value; }
	}

	public RaceTrackItem RotatePrefab {
		set { rotatePrefab = value; }
	}



	#endregion

	public override void StartMe ()
	{
		// New queues are made on every call, so calling StartMe again drops the references to
		// items queued earlier. Those items stay in the scene as inactive children of the pool.
		obstaclePool = new Queue<Obstacle>();
		rampPool = new Queue<Ramp>();
		boosterFieldPool = new Queue<BoosterField>();
		portalPool = new Queue<Portal>();
		studPool = new Queue<Stud>();
		bonusStudPool = new Queue<BonusStud>();
		doubleStudPool = new Queue<PowerUp_DoubleStud>();
		rotatePool = new Queue<Debuff_Rotate>();

		// Each Create call ends by enqueueing through its Return method, which is what makes the
		// count grow and lets these loops end.
		while(obstaclePool.Count < startObstacleCount)
			CreateRandomObstacle();
		while(rampPool.Count < startRampCount)
			CreateRamp ();
		while(boosterFieldPool.Count < startboosterFieldCount)
			CreateBoosterField();
		while(portalPool.Count < startPortalCount)
			CreatePortal ();
		while(studPool.Count < startStudCount)
			CreateStud ();
		while(bonusStudPool.Count < startbonusStudCount)
			CreateBonusStud ();
		while(doubleStudPool.Count < startDoubleStudCount)
			CreateDoubleStud();
		while(rotatePool.Count < startRotateCount)
			CreateRotate();

	}

	/// <summary>
	/// Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
	/// chosen. With three prefabs, Range(0,3) yields 0, 1 or 2.
	/// </summary>
	private void CreateRandomObstacle(){
		Obstacle newObject =
			((Obstacle)Instantiate(obstaclePrefabs[Random.Range(0,obstaclePrefabs.Length)]) );

		// StartMe runs once per instance, here at creation, before the item is first deactivated
		// and queued.
		newObject.StartMe();

		// Only obstacles are reset to the origin here. The other kinds keep whatever transform
		// Instantiate gave them until a spawner positions them.
		newObject.transform.position = Vector3.zero;
		newObject.transform.rotation = Quaternion.identity;

		ReturnObstacle (newObject);
	}
	private void CreateRamp(){
		Ramp newObject = ((Ramp)Instantiate( rampPrefab ) );

		newObject.StartMe();
		ReturnRamp(newObject);
	}
	private void CreateBoosterField(){
		BoosterField newObject = ((BoosterField)Instantiate( boosterFieldPrefab ) );

		newObject.StartMe();
		ReturnBoosterField(newObject);
	}
	private void CreatePortal(){
		Portal newObject = ((Portal)Instantiate( portalPrefab ) );

		newObject.StartMe();
		ReturnPortal (newObject);
	}
	private void CreateStud(){
		Stud newObject = ((Stud)Instantiate( studPrefab ) );

		newObject.StartMe();
		ReturnStud (newObject);
	}

	private void CreateBonusStud(){
		BonusStud newObject = ((BonusStud)Instantiate( bonusStudPrefab ) );

		newObject.StartMe();
		ReturnBonusStud (newObject);
	}

	private void CreateDoubleStud(){
		PowerUp_DoubleStud newObject = ((PowerUp_DoubleStud)Instantiate( doubleStudPrefab ) );

		newObject.StartMe();
		ReturnDoubleStud(newObject);
	}
	private void CreateRotate(){
		Debuff_Rotate newObject = ((Debuff_Rotate)Instantiate( rotatePrefab ) );
		
		newObject.StartMe();
		ReturnRotate(newObject);
	}

 

	#region UPDATE
	/// <summary>
	/// The pool has no per-frame or per-render work.
	/// </summary>
	public override	void UpdateMe(){

	}
	#endregion

	#region RENDER
	public override	void RenderMe(float sizefactor){

	}
	#endregion

	#region GET RECYCLED ITEM

	/// <summary>
	/// An empty queue is first refilled with one new item, so Dequeue never runs on an empty queue.
	/// Every other Get method follows this same pattern.
	/// </summary>
	public Obstacle GetObstacle(){
		if (obstaclePool.Count <= 0) {
			CreateRandomObstacle();
		}
		Obstacle newObject = obstaclePool.Dequeue();
		// Reactivates the item and detaches it from the pool's transform. Position, rotation and
		// track part are left for the caller to set.
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}

	public Ramp GetRamp(){
		if (rampPool.Count <= 0) {
			CreateRamp();
		}
		Ramp newObject = rampPool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}

	public BoosterField GetBoosterField(){
		if (boosterFieldPool.Count <= 0) {
			CreateBoosterField();
		}
		BoosterField newObject = boosterFieldPool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}

	public Portal GetPortal(){
		if (portalPool.Count <= 0) {
			CreatePortal();
		}
		Portal newObject = portalPool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}

	public Stud GetStud(){
		if (studPool.Count <= 0) {
			CreateStud();
		}
		Stud newObject = studPool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}

	public BonusStud GetBonusStud(){
		if (bonusStudPool.Count <= 0) {
			CreateBonusStud();
		}
		BonusStud newObject = bonusStudPool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}

	public PowerUp_DoubleStud GetDoubleStud(){
		if (doubleStudPool.Count <= 0) {
			CreateDoubleStud();
		}
		PowerUp_DoubleStud newObject = doubleStudPool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}
	public Debuff_Rotate GetRotate(){
		if (rotatePool.Count <= 0) {
			CreateRotate();
		}
		Debuff_Rotate newObject = rotatePool.Dequeue();
		newObject.gameObject.SetActive (true);
		newObject.gameObject.transform.parent = null;
		return newObject;
	}
	#endregion


	#region RETURN TO POOL
	
	/// <summary>
	/// Removes the obstacle from its track part and returns it to the pool.
	/// </summary>
	public void ReturnObstacle(Obstacle obstacle){
		// The owning part is notified first, then DeactivateMe runs, then reparenting and
		// SetActive(false), and only then is the item enqueued. So every queued item has gone
		// through the whole sequence.
		if (obstacle.ParentPart != null) {
			obstacle.ParentPart.ItemRemoved (obstacle);
		}
		obstacle.DeactivateMe ();
		// Idle items are grouped under the pool. Get detaches them again by setting the parent to
		// null.
		obstacle.transform.parent = this.transform;
		obstacle.gameObject.SetActive (false);
		obstaclePool.Enqueue (obstacle);
	}

	public void ReturnRamp(Ramp ramp){
		if (ramp.ParentPart != null) {
			ramp.ParentPart.ItemRemoved (ramp);
		}
		ramp.DeactivateMe();
		ramp.transform.parent = this.transform;
		ramp.gameObject.SetActive (false);
		rampPool.Enqueue (ramp);
	}

	public void ReturnBoosterField(BoosterField boosterField){
		if (boosterField.ParentPart != null) {
			boosterField.ParentPart.ItemRemoved (boosterField);
		}
		boosterField.DeactivateMe();
		boosterField.transform.parent = this.transform;
		boosterField.gameObject.SetActive (false);
		boosterFieldPool.Enqueue (boosterField);
	}

	public void ReturnPortal(Portal portal){
		if (portal.ParentPart != null) {
			portal.ParentPart.ItemRemoved (portal);
		}
		portal.DeactivateMe();
		portal.transform.parent = this.transform;
		portal.gameObject.SetActive (false);
		portalPool.Enqueue (portal);
	}

	public void ReturnStud(Stud stud){
		if (stud.ParentPart != null) {
			stud.ParentPart.ItemRemoved (stud);
		}
		stud.DeactivateMe();
		stud.transform.parent = this.transform;
		stud.gameObject.SetActive (false);
		studPool.Enqueue (stud);
	}

	public void ReturnBonusStud(BonusStud bonusStud){
		if (bonusStud.ParentPart != null) {
			bonusStud.ParentPart.ItemRemoved (bonusStud);
		}
		bonusStud.DeactivateMe();
		bonusStud.transform.parent = this.transform;
		bonusStud.gameObject.SetActive (false);
		bonusStudPool.Enqueue (bonusStud);
	}

	public void ReturnDoubleStud(PowerUp_DoubleStud powerUp_DoubleStud){
		if (powerUp_DoubleStud.ParentPart != null) {
			powerUp_DoubleStud.ParentPart.ItemRemoved (powerUp_DoubleStud);
		}
		powerUp_DoubleStud.DeactivateMe();
		powerUp_DoubleStud.transform.parent = this.transform;
		powerUp_DoubleStud.gameObject.SetActive (false);
		doubleStudPool.Enqueue (powerUp_DoubleStud);
	}

	public void ReturnRotate(Debuff_Rotate debuff_Rotate){
		if (debuff_Rotate.ParentPart != null) {
			debuff_Rotate.ParentPart.ItemRemoved (debuff_Rotate);
		}
		debuff_Rotate.DeactivateMe();
		debuff_Rotate.transform.parent = this.transform;
		debuff_Rotate.gameObject.SetActive (false);
		rotatePool.Enqueue (debuff_Rotate);
	}

	#endregion
}
