/*
 * Draws a hand cursor at InputController.CursorPosition and turns it into static pointer events
 * for UI objects tagged UIScreen. UpdateMe picks the open or closed hand texture from isMouseDown
 * and centres the texture on the cursor. When isRaycasting is set, it calls DoUpdate and then
 * checkForGrab. RenderMe only draws. The hit handlers raycast at most once per raycastTimeLimit
 * against layers 1 and 10 and report enter, stay and exit. The grab checker needs the press held
 * over a hit object for grabTimeLimit, and released for more than releaseTimeLimit.
 */
using UnityEngine;
using System.Collections;

public class CursorControl : StateMachineBase
{
	// Cursor Events (event handler)
	public delegate void OnCursorHitEvent(GameObject objectHit);
	public static event OnCursorHitEvent OnCursorEnter;								// fires once when Hits new target.  uses raycastTimeLimit for checking
	public static event OnCursorHitEvent OnCursorExit;								// fires once when Leaves target.  uses raycastTimeLimit for checking
	public static event OnCursorHitEvent OnCursorStay;								// fires while staying on the same target.  uses raycastTimeLimit for checking
	public static event OnCursorHitEvent OnCursorGrab;								// fires once when grab is held for grabTimeLimit on a target.
	public static event OnCursorHitEvent OnCursorGrabbing;
	public static event OnCursorHitEvent OnCursorRelease;							// fires once prior to exiting Grab state.
	public static event OnCursorHitEvent OnCursorSelect;

	public Texture leftHandTexture;
	public Texture rightHandTexture;
	public Texture leftHandGrabTexture;
	public Texture rightHandGrabTexture;
	private Texture handTexture;

	public float textureHeight = 200;
	public float textureWidth = 200;

	private Vector2 handPos = new Vector2(0, 0);
	private Vector2 handNewCursorAnchor = new Vector2(0, 0);
	private Vector2 noHandDetectedPosition = new Vector2(-200, -200);

	public bool isRaycasting = true;
	public bool drawCursor = true;
	public Camera uiCamera;

	private GameObject lastHitObject = null;
	private Ray ray;
	private RaycastHit hit;

	private bool wasGrabbing = false;   
	private GameObject lastGrabbedObject = null;
	private bool isCursorGrabbing = false;
	
	private enum HitState
	{
		Checking,
		Hit
	}
	
	private enum GrabState
	{
		checking,
		grabbed,
		grabbing,
		release
	}

	/// <summary>
	/// Grab progress: checking, then grabbing, then release for one frame, then back to checking.
	/// </summary>
	private GrabState currentGrabState = GrabState.checking;
	private float grabTimer = 0f;
	private float grabTimeLimit = 0.3f;
	private float releaseTimer = 0f;
	private float releaseTimeLimit = 0.5f;
	private float raycastTimer = 0f;
	/// <summary>
	/// Minimum time in seconds between raycasts, used in both the Checking and the Hit handlers.
	/// </summary>
	private float raycastTimeLimit = 0.2f;
	private float raycastDistance = 50;

	private int raycastLayerMask;


	public override void StartMe ()
	{
		// set initial cursor position
		handNewCursorAnchor.x = (handPos.x - (textureWidth / 2.0f));
		// GUI space has its origin at the top, while the cursor position counts from the bottom.
		// With a 1080 px screen, cursor y 300 and a 200 px texture, the anchor y is 1080 - 300 -
		// 100 = 680.
		handNewCursorAnchor.y = Screen.height - handPos.y - (textureHeight / 2.0f);
		currentState = HitState.Checking;
		// Bits 1 and 10 set, so raycasts only hit colliders on layers 1 and 10.
		raycastLayerMask = 1 << 10 | 1 << 1;
	}

	public override void UpdateMe()
	{
		setCursorTexture();
		
		// Update position
		handPos = Singleton<InputController>.Instance.CursorPosition;
		handNewCursorAnchor.x = (handPos.x - (textureWidth / 2.0f));		// set cursor center
		handNewCursorAnchor.y = Screen.height - handPos.y - (textureHeight / 2.0f);

		
		if(isRaycasting){
			
			DoUpdate();
			checkForGrab();
		}
	}
	
	public override void RenderMe (float sizefactor)
	{
		// Just draw, dont do any game calculation save for this inside RenderMe!
		if(gameObject.activeSelf && handTexture != null && drawCursor && Singleton<InputController>.Instance.CursorHand != InputController.CursorHands.off)
		{
			GUI.DrawTexture(new Rect(handNewCursorAnchor.x, handNewCursorAnchor.y, textureWidth, textureHeight), handTexture);
		}
	}


	private void setCursorTexture()
	{
		handTexture = rightHandTexture;
		// isCursorGrabbing is set here and read by checkForGrab later in the same UpdateMe, so
		// this has to run first.
		isCursorGrabbing = Singleton<InputController>.Instance.isMouseDown;

		if(isCursorGrabbing)
		{
			handTexture = rightHandGrabTexture;
		}
	}

	private void Checking_Update()
	{
		
		// The frame that fires a raycast does not add deltaTime, so checks happen about every 0.2
		// seconds plus one frame.
		if(raycastTimer >= raycastTimeLimit)
		{
			raycastTimer = 0f;
			ray = uiCamera.ScreenPointToRay(Singleton<InputController>.Instance.CursorPosition);
			bool isHit = Physics.Raycast(ray, out hit, raycastDistance, raycastLayerMask);
			Debug.DrawRay(ray.origin,ray.direction, Color.yellow);

			if(isHit)
			{
				// Only a hit tagged UIScreen moves to Hit. Any other hit leaves the state in
				// Checking.
				if(hit.collider.gameObject.tag == "UIScreen")
				{
					currentState = HitState.Hit;
				}
			}
		}else
		{
			raycastTimer += Time.deltaTime;
		}
	}
	
	#region Hit State properties and methods 
	private IEnumerator Hit_EnterState()
	{
		// hit still holds the raycast result from the Checking check that found the UIScreen
		// object.
		lastHitObject = hit.collider.gameObject;
		if(OnCursorEnter != null)
		{
			OnCursorEnter(lastHitObject);
		}
		yield return null;
	}
	
	private void Hit_Update()
	{
		if(raycastTimer >= raycastTimeLimit)
		{
			raycastTimer = 0f;
			ray = uiCamera.ScreenPointToRay(Singleton<InputController>.Instance.CursorPosition);
			bool isHit = Physics.Raycast(ray, out hit, raycastDistance, raycastLayerMask);


			if(isHit)
			{
				if(hit.collider.gameObject.tag == "UIScreen")
				{
					// Same object means stay. A different UIScreen object gets exit and then enter
					// without leaving the Hit state.
					if(lastHitObject == hit.collider.gameObject)
					{
						if(OnCursorStay != null)
						{
							OnCursorStay(lastHitObject);
						}
						if(OnCursorSelect != null && Singleton<InputController>.Instance.isMouseRelease)
						{
							Debug.Log("select");
						}
					}
					else
					{
						if(OnCursorExit != null)
						{
							OnCursorExit(lastHitObject);
						}
						lastHitObject = hit.collider.gameObject;
						if(OnCursorEnter != null)
						{
							OnCursorEnter(lastHitObject);
						}					
					}
				}
				else
				{
					// Hitting a non-UIScreen object, or nothing, returns to Checking.
					// Hit_ExitState then reports exit and clears lastHitObject.
					currentState = HitState.Checking;
				}
			}
			else
			{
				currentState = HitState.Checking;
			}
		}else
		{
			raycastTimer += Time.deltaTime;
		}
	}
	
	private IEnumerator Hit_ExitState()
	{
		if(OnCursorExit != null)
		{
			OnCursorExit(lastHitObject);
		}

		lastHitObject = null;
		yield return null;
	
	}	
	#endregion

	// a basic grab checker that allows for no grabbed object but takes it to release state
	private void checkForGrab()
	{
		switch(currentGrabState)
		{
		case GrabState.checking:
			if(isCursorGrabbing)
			{
				grabTimer += Time.deltaTime;
				// A grab needs a hovered object. Without one the timer keeps growing, so a press
				// held before hover starts grabs as soon as an object is hit.
				if(grabTimer >= grabTimeLimit && lastHitObject != null) 
				{
					lastGrabbedObject = lastHitObject;
					if(OnCursorGrab != null)
					{
						OnCursorGrab(lastGrabbedObject);
					}
					currentGrabState = GrabState.grabbing;
					grabTimer = 0;
				}
			}
			else
			{
				grabTimer = 0;
			}
			break;

		case GrabState.grabbing:
			if(!isCursorGrabbing)
			{
				// The press must stay released for more than 0.5 seconds in a row. Pressing again
				// within that time resets the timer and keeps the grab.
				releaseTimer += Time.deltaTime;
				if(releaseTimer > releaseTimeLimit)
				{
					if(OnCursorRelease != null)
					{
						OnCursorRelease(lastGrabbedObject);
					}
					currentGrabState = GrabState.release;
					releaseTimer = 0;
				}
			}
			else
			{
				releaseTimer = 0f;
			}
			break;

		case GrabState.release:
			// Release lasts a single update; it drops the grabbed object and goes back to
			// checking.
			lastGrabbedObject = null;
			currentGrabState = GrabState.checking;
			break;
		}
	}
}
