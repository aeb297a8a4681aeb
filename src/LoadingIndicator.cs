/*
 * Shows a loading bar that slides while the cursor stays on this object, and reports when it
 * completes. Cursor events, or the raycast poll, call moveLoadingBarTween to start an iTween move
 * and stopEverything to halt it and snap the bar back. The tween sends loadingComplete to
 * targetForLoadingCompleteMessage when it finishes. isLoadingBarMoving keeps OnCursorStay from
 * restarting a running tween.
 */
using UnityEngine;
using System.Collections;

public class LoadingIndicator : MonoBehaviour {

	public GameObject progressBar;
	public Camera UICamera;
	private Vector3 progressBarInitialPosition;
	public GameObject targetForLoadingCompleteMessage;

	public float timeToLoad = 3.0f;
	public float distanceToMove = 0.2f;
	
	private bool isLoadingBarMoving = false;

	private Vector2 noHandDetectedPosition = new Vector2(-200, -200);
			
	private void Start ()
	{
		progressBarInitialPosition = progressBar.transform.position;
		
		if(targetForLoadingCompleteMessage == null)
		{
			// Without an assigned target, the completion message goes to this object.
			targetForLoadingCompleteMessage = gameObject;
		}
	}

	private void OnEnable()
	{
		// Each enable subscribes again what OnDisable removed.
		StartCoroutine(SubscribeToOnCursorHitEvent());
	}

	private void Update ()
	{
	}

	private void moveLoadingBarTween()
	{
		isLoadingBarMoving = true;
		
		// The target z comes from the start position, not the current one: with initial z 5 and
		// distanceToMove 0.2, the bar ends at 4.8 after timeToLoad seconds.
		iTween.MoveTo(progressBar.transform.gameObject, iTween.Hash(
												    "z", progressBarInitialPosition.z - distanceToMove, 
												    "time",timeToLoad,
												    "easetype","linear",
										   			"onComplete", "loadingComplete",
										   			"onCompleteTarget",targetForLoadingCompleteMessage
												   ));
	}
	
	private void stopEverything()
	{
		isLoadingBarMoving = false;
		iTween.Stop(progressBar);
		// Stopping returns the bar to where Start found it, so the next tween covers the full
		// distance again.
		progressBar.transform.position = progressBarInitialPosition;
	}
	
	private IEnumerator StartRaycaster()
	{
		yield return new WaitForSeconds(2.0f);
		// Starts polling two seconds after the call; RaycastForHandPosition then restarts itself
		// every 0.2 seconds.
		StartCoroutine(RaycastForHandPosition());
	}
	
	private IEnumerator RaycastForHandPosition()
	{
		var ray = UICamera.ScreenPointToRay(Singleton<InputController>.Instance.CursorPosition);
		Debug.DrawRay(ray.origin, ray.direction * 10,Color.yellow);
		
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit))
		{
			if(hit.collider.gameObject.tag == "UIScreen" && hit.collider.gameObject.name == gameObject.name)
			{			
				moveLoadingBarTween();
			}
			else
			{
				stopEverything();
			}
		}else{			
			stopEverything();
		}
		
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(RaycastForHandPosition());
	}
	
	private IEnumerator SubscribeToOnCursorHitEvent()
	{
		// Subscribes two seconds after each enable, so cursor events in that window are ignored.
		yield return new WaitForSeconds(2.0f);
		CursorControl.OnCursorEnter += OnCursorEnter;
		CursorControl.OnCursorExit += OnCursorExit;
		CursorControl.OnCursorStay += OnCursorStay;
	}
	
	private void OnDisable()
	{
		CursorControl.OnCursorEnter-= OnCursorEnter;
		CursorControl.OnCursorExit-= OnCursorExit;
		CursorControl.OnCursorStay-= OnCursorStay;
	}
	
	private void OnCursorEnter(GameObject objectHit)
	{
		if(objectHit == gameObject)
		{
			moveLoadingBarTween();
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
				moveLoadingBarTween();
			}
		}
	}

}
