/*
 * Drives a hover-to-activate button. While the cursor is over this object, it runs a loading phase
 * that advances a progress value and a scale factor each frame. Cursor events from CursorControl,
 * and the camera raycast in RaycastForHandPosition, switch between moveLoadingBar and
 * stopEverything. Those two set the shared isOver and isLoadingBarMoving flags that UpdateMe
 * reads. Subclasses react through the virtual OnEnter, OnExit and OnSelected hooks.
 */
using UnityEngine;
using System.Collections;

public class ButtonProgress : MyMonoBehaviour
{
	public GameObject progressBar;
	public Camera UICamera;
	private float progress = 0.0f;
	private bool isOver = false;
	private Vector3 initialScaleBar;
	private Vector3 initialScaleArm;
	public Vector3 scaleToAtm;
	/// <summary>
	/// Rises while the cursor is over and falls otherwise, at ten times the progress rate; since
	/// the bound is checked before each step, it can end slightly past 1 or below 0.
	/// </summary>
	private float scaleProgress;
	public float timeToLoad = 3.0f;
	public float scaletime = 1f;
	private bool isLoadingBarMoving = false;

	public override void StartMe() 
	{		
		initialScaleBar = progressBar.transform.localScale;
		initialScaleArm = transform.localScale;
		progressBar.transform.localScale = new Vector3(0,0,0);

		scaleToAtm = initialScaleArm * 1.05f;

		StartCoroutine(StartRaycaster());		
		StartCoroutine(SubscribeToOnCursorHitEvent());
	}

	public override void UpdateMe()	
	{
		if (isOver)
		{
			// Progress reaches 1 after timeToLoad seconds of hover; with the default 3 at 50
			// frames per second, each frame adds 0.02/3, about 0.0067.
			progress += Time.deltaTime / timeToLoad;
			moveLoadingBar();

			if(scaleProgress < 1)
			{
				scaleProgress += Time.deltaTime*10 / timeToLoad;
			}
		}
		else
		{
			if(scaleProgress > 0)
			{
				scaleProgress -= Time.deltaTime*10 / timeToLoad;

			}
		}
		animateScale();
	}

	public override void RenderMe(float sizeFactor)	
	{
	}

	private void moveLoadingBar()
	{
		// OnEnter fires only on the first call after a stop, because isLoadingBarMoving stays true
		// until stopEverything clears it.
		if (!isLoadingBarMoving)
		{
			OnEnter();
			isOver = true;
		}
		isLoadingBarMoving = true;
	}
	
	private void stopEverything()
	{
		isLoadingBarMoving = false;
		progressBar.transform.localScale = new Vector3(0,0,0);
		isOver = false;
		progress = 0;

		// OnExit runs on every call, even when no loading phase was active.
		OnExit();
	}
	
	private IEnumerator StartRaycaster()
	{
		yield return new WaitForSeconds(0.0f);
	}
	
	private IEnumerator RaycastForHandPosition()
	{
		var ray = UICamera.ScreenPointToRay(Singleton<InputController>.Instance.CursorPosition);
		Debug.DrawRay(ray.origin , ray.direction * 10,Color.yellow);
		
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit))
		{
			// A hit counts only for a collider tagged UIScreen whose object has the same name as
			// this object.
			if(hit.collider.gameObject.tag == "UIScreen" && hit.collider.gameObject.name == gameObject.name)
			{			
				moveLoadingBar();
			}
			else
			{
				stopEverything();
			}
		}else{			
			stopEverything();
		}
		
		yield return new WaitForSeconds(0.02f);
		StartCoroutine(RaycastForHandPosition());
	}

	private IEnumerator SubscribeToOnCursorHitEvent()
	{
		yield return new WaitForSeconds(0.0f);
		CursorControl.OnCursorEnter += OnCursorEnter;
		CursorControl.OnCursorExit += OnCursorExit;
		CursorControl.OnCursorStay += OnCursorStay;
		CursorControl.OnCursorSelect += OnCursorSelect;
	}
	
	private void OnDisable()	{
		CursorControl.OnCursorEnter-= OnCursorEnter;
		CursorControl.OnCursorExit-= OnCursorExit;
		CursorControl.OnCursorStay-= OnCursorStay;
		CursorControl.OnCursorSelect-= OnCursorSelect;
	}
	
	private void OnCursorEnter(GameObject objectHit)
	{
		if(objectHit == gameObject)
		{
			moveLoadingBar();
		}
	}
	
	private void OnCursorExit(GameObject objectHit)
	{
		if(objectHit == gameObject)
		{
			stopEverything();
		}
	}
	
	private void OnCursorStay(GameObject objectHit)
	{
		if(objectHit == gameObject)
		{
			if(!isLoadingBarMoving)
			{
				moveLoadingBar();
			}
		}
	}
	
	private void OnCursorSelect(GameObject objectHit)
	{
		if(objectHit == gameObject)
		{
			Debug.Log("SelectCharacter");
			OnSelected();
		}
	}
	
	public virtual void FinishedLoading()
	{

	}
	
	public virtual void OnEnter()
	{
		
	}
	
	public virtual void OnExit()
	{
		
	}
	
	public virtual void OnSelected()
	{
		
	}

	public void animateScale()
	{
	}

}
