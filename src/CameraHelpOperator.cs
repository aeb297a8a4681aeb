/*
 * Guides the player into a good position in front of a head-tracking camera. Each UpdateMe reads
 * head distance and position from InputController and sorts them into a PlayerPosition. Feedback
 * turns that state into a localized instruction, colours, a tilt sprite and sliding arrows. If
 * countDownEnabled is set and the head stays centred, a countdown runs and then
 * CameraAlignmentDone is raised. Start and OnEnable both call StartMe, which registers with
 * GameController, so StartMe has to tolerate running twice. OnEnable sets GameTime.TimeFactor to 0
 * and OnDisable sets it back to 1.
 */
using UnityEngine;
using System.Collections;

public class CameraHelpOperator : MyMonoBehaviour
{

	public delegate void CameraAlignmentDoneDelegate();
	/// <summary>
	/// Raised on every Feedback pass in Countdown state once the countdown has passed, so
	/// subscribers can receive it on several consecutive frames.
	/// </summary>
	public static event CameraAlignmentDoneDelegate CameraAlignmentDone;

	const string goodDistance = "good";
	const string badDistance = "User distance bad";

	public UnityEngine.Camera OperatorCamera;
	public UnityEngine.GameObject RSImage;
	public UILabel instruction;
	public UILabel distance;
	public UISprite tilt;
	public Color good, bad;
	[HideInInspector]
	public bool IsOperating = false;
	private Rect HeadImageRect;
	public DrawImages drawImages; //draws the helper overlay images

	public bool playerFound;
	public bool runInPause;

	private InputController inputController;
	public bool countDownEnabled = false;
	public float countDown = 3f;
	private float countDownTimer = 0f;
	private float timer = 0f;
	private float detectionDelay = 0.5f;
	public bool headFound = false;
	/// <summary>
	/// Set by Warning from its arrowAnim flag and cleared when ArrowAnim ends. UpdateMe reads it on
	/// the next frame to decide whether to start a slide.
	/// </summary>
	private bool arrows = false;
	private bool arrowAnimRunning = false;
	private Vector3 rightStart, leftStart; //arrow positions before a slide, put back if it is cut short
	public float left, top, width, height;
	public UISprite leftArrow;
	public UISprite rightArrow;
	public UISprite outline;
	private float playerPosX, playerPosY; //store translated head coordinates
	/// <summary>
	/// Pixel bounds computed in StartMe from OperatorCamera.pixelRect. rightHeadLimit is the lower
	/// x bound and leftHeadLimit the upper one.
	/// </summary>
	private float leftHeadLimit, rightHeadLimit, topHeadLimit, botHeadLimit; //head position limits on the screen

	public enum PlayerPosition //the position of the player's face relative to the camera
	{
		Top,
		Bottom,
		Left,
		Right,
		Center,
		Far,
		Close,
		Countdown,
		Lost
	};

	/// <summary>
	/// Written by UpdateMe and read by Feedback in the same frame. If no branch assigns it, it
	/// keeps its previous value.
	/// </summary>
	public PlayerPosition state;
	
	bool colorMode = true;

	// Use this for initialization
	void Start()
	{
		StartMe();
	}

	public override void StartMe()
	{
		Singleton<GameController>.Instance.cameraHelp = this;
		inputController = Singleton<InputController>.Instance;
		
		
		IsOperating = true;
		
		EnableOperatorCam(IsOperating);
		
		detectionDelay = 0.5f;
		
		outline = transform.FindChild("Outline").GetComponent<UISprite>();
		
		drawImages.enabled = true;
		
		//Set the viewarea on the screen
		int screenWidth = Singleton<AspectRatioManager>.Instance.screenWidth;
		int screenHeight = Singleton<AspectRatioManager>.Instance.screenHeight;
		float screenAspectRatio = Singleton<AspectRatioManager>.Instance.CurrentAspectRatio;
	
		// Thresholds are tested from widest to narrowest, so 16:10 (1.6) takes the second branch
		// and 4:3 (1.33) takes the last.
		if( screenAspectRatio >= 1.7f)
		{
			OperatorCamera.rect = new Rect(0.33f, 0.35f, 0.33f, 0.45f);	
		}
		else if( screenAspectRatio >= 1.6f)
		{
			OperatorCamera.rect = new Rect(0.33f, 0.34f, 0.33f, 0.45f);
		}
		else if( screenAspectRatio >= 1.5f)
		{
			
			OperatorCamera.rect = new Rect(0.33f, 0.37f, 0.33f, 0.39f);
		}
		else
		{
			OperatorCamera.rect = new Rect(0.33f, 0.38f, 0.33f, 0.35f);
		}
		
		// In the warehouse state the view sits 0.1 viewport units lower, and the outline is moved
		// to match.
		if(Singleton<GameController>.Instance.CurrentState == GameController.States.WAREHOUSE)
		{
			Rect newRect = OperatorCamera.rect;
			
			newRect.y -= 0.1f;
			OperatorCamera.rect = newRect;
			
			Vector3 pos = outline.transform.localPosition;
			pos.y = -0.008f;
			outline.transform.localPosition = pos;
		}
		
		arrowAnimRunning = false;
		countDownTimer = 0;

		//Calculate the limit where the player can see the instruction
		//Values have to be adjust when changing the camera configuration
		rightHeadLimit = OperatorCamera.pixelRect.width*0.3f*1.15f;
		leftHeadLimit = OperatorCamera.pixelRect.width*0.495f;
		topHeadLimit = OperatorCamera.pixelRect.height*0.42f;
		botHeadLimit = OperatorCamera.pixelRect.height*0.3f*0.8f;
		
		leftArrow.color = Color.yellow;
		rightArrow.color = Color.yellow;
	}
	
	public override void UpdateMe()
	{
		if(!IsOperating)
		{
			return;
		}
		
		if(inputController == null)
		{
			inputController = Singleton<InputController>.Instance;
		}
		
		if(inputController.isHeadTrackingDirect)
		{
				float mag = inputController.HeadDistance;
				float colordepth = mag/50;
				
				distance.text = mag.ToString(); 
				
				// Head coordinates are scaled by 0.3 before they are compared with the pixel
				// limits.
				playerPosX = inputController.HeadPosition.x*0.3f;
				playerPosY = inputController.HeadPosition.y*0.3f;
				
				// Distance bands: 35 or less is Close, 60 or more is Far, and only values in
				// between are checked for position.
				if(mag <= 35f)
				{
					state = PlayerPosition.Close;
				}
				else if(mag >= 60f)
				{
					state = PlayerPosition.Far;
				}
				else if(mag <= 60f && mag >= 35f)
				{
					
					if(correctPosition()) // if head is at the center
					{
						state = PlayerPosition.Center;
					}
					else
					{
						// x is tested before y, so a head that is off both ways is reported as
						// Right or Left. A value exactly on a limit fails correctPosition but
						// matches no branch here, so state stays unchanged.
						if(playerPosX < rightHeadLimit)
						{
							state = PlayerPosition.Right;
						}
						else if(playerPosX > leftHeadLimit)
						{
							state = PlayerPosition.Left;
						}
						else if(playerPosY > topHeadLimit)
						{
							state = PlayerPosition.Top;
						}
						else if(playerPosY < botHeadLimit)
						{
							state = PlayerPosition.Bottom;
						}
						
						// The arrows flag comes from the previous frame's Feedback, so a slide
						// starts one frame after an arrow is shown.
						if(arrows && !arrowAnimRunning)
						{
							StartCoroutine(ArrowAnim());
						}
						else if(!arrowAnimRunning)
						{
							StopAllCoroutines();
						}
					}
					
				}
				
				// Countdown replaces the centred state only if a previous Center frame let Warning
				// keep headFound. Otherwise the count and both flags reset, so any break restarts
				// the countdown from zero.
				if(headFound && countDownEnabled && correctPosition())
				{
					state = PlayerPosition.Countdown;
				}
				else
				{
					countDownTimer = 0f;
					headFound = false;
					playerFound = false;
				}
		}
		else
		{		
			state = PlayerPosition.Lost;	
		}

		Feedback();

		if(timer > detectionDelay)
		{
			timer = 0f;
		}
		else
		{
			timer += Time.deltaTime;
		}
	}
	
	public void ActivateDepth()
	{
		IsOperating = true;
	}
	
	private bool correctPosition()
	{
		if(playerPosX < leftHeadLimit && playerPosX > rightHeadLimit &&
		   playerPosY < topHeadLimit && playerPosY > botHeadLimit)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void Feedback()
	{
		
		switch(state)
		{
			case PlayerPosition.Center:
				// Center is the only state that passes hFound true, which is what lets the next
				// frame move to Countdown.
				Warning(I2.Loc.ScriptLocalization.Get("OK CAM"), Color.green, false, false, true, false);
				tilt.enabled = false;
			break;
			
			case PlayerPosition.Top:
				Warning(I2.Loc.ScriptLocalization.Get("TILT SCREEN"), Color.yellow, false, false, false, false);
				tilt.enabled = true;
				tilt.spriteName = "tilt02";
				tilt.color = Color.yellow;
			break;
			
			case PlayerPosition.Bottom:
				Warning(I2.Loc.ScriptLocalization.Get("TILT SCREEN"), Color.yellow, false, false, false, false);
				tilt.enabled = true;
				tilt.spriteName = "tilt01";
				tilt.color = Color.yellow;
			break;
			
			case PlayerPosition.Left:
				// The Left state shows the "RIGHT" text with the left arrow, and the Right state
				// shows the "LEFT" text with the right arrow.
				Warning(I2.Loc.ScriptLocalization.Get("RIGHT"), Color.yellow, true, true, false, false);
				tilt.enabled = false;
			break;
			
			case PlayerPosition.Right:
				Warning(I2.Loc.ScriptLocalization.Get("LEFT"), Color.yellow, true, false, false, false);
				tilt.enabled = false;
			break;
			
			case PlayerPosition.Close:
				Warning(I2.Loc.ScriptLocalization.Get("AWAY"), Color.red, false, false, false, false);
				tilt.enabled = false;
			break;
			
			case PlayerPosition.Far:
				Warning(I2.Loc.ScriptLocalization.Get("CLOSER"), Color.red, false, false, false, false);
				tilt.enabled = false;
			break;
			
			case PlayerPosition.Lost:
				Warning(I2.Loc.ScriptLocalization.Get("LOST"), Color.red, false, false, false, false);
				tilt.enabled = false;
			break;
			
			case PlayerPosition.Countdown:
				tilt.enabled = false;
				playerFound = false;
				instruction.color = Color.white;
				
				// Shows the remaining time rounded with "f0". With countDown 3 and countDownTimer
				// 0.4, 2.6 is displayed as 3.
				if(countDown >= countDownTimer)
				{
					instruction.text = I2.Loc.ScriptLocalization.Get("STARTING") + (countDown-countDownTimer).ToString("f0");
					countDownTimer += Time.deltaTime;
				}
				else
				{
					instruction.color = Color.green;
					instruction.text = I2.Loc.ScriptLocalization.Get("GO!");
					
					if(CameraAlignmentDone != null)
					{
						CameraAlignmentDone();
					}	
					
					playerFound = true;
				}
			break;	
		}
		
	}
	
	/// <summary>
	/// Any state except Countdown comes through here and zeroes countDownTimer. headFound survives
	/// only when hFound and countDownEnabled are both set. leftArrowOn chooses which arrow is shown
	/// when arrows are on.
	/// </summary>
	private void Warning(string s, Color sColor, bool arrowAnim, bool leftArrowOn, bool hFound, bool pFound)
	{
		timer = 0;
		countDownTimer = 0;
		headFound = hFound;
		instruction.color = sColor;
		outline.color = sColor;
		instruction.text = s;
		
		if(headFound && countDownEnabled)
		{
			playerFound = pFound;
		}
		else
		{
			playerFound = false;
			headFound = false;
		}
		
		if(arrowAnim)	//if arrows = true
		{
			rightArrow.gameObject.SetActive(!leftArrowOn);
			leftArrow.gameObject.SetActive(leftArrowOn);
		}
		else
		{
			rightArrow.gameObject.SetActive(false);
			leftArrow.gameObject.SetActive(false);
		}
		
		arrows = arrowAnim;
	}
	
	IEnumerator ArrowAnim()
	{
		// Start positions are kept in fields so OnDisable can restore them. The right arrow slides
		// 0.1 units left, and the left arrow slides 0.1 units right, because Vector3.left is
		// subtracted.
		rightStart = rightArrow.transform.position;
		Vector3 rightEnd = rightStart - Vector3.right*0.1f;
		
		leftStart = leftArrow.transform.position;
		Vector3 leftEnd = leftArrow.transform.position - Vector3.left*0.1f;
		
		arrowAnimRunning = true;
		
		if(rightArrow && rightArrow.gameObject.activeSelf)
		{
			float myTimer = 0f;
			while(myTimer < 0.9f)
			{
				myTimer += Time.deltaTime;
				rightArrow.transform.position = Vector3.Lerp(rightStart, rightEnd, myTimer/0.9f);
				
				// Waits one frame per step, so each slide lasts about 0.9 seconds before the arrow
				// snaps back.
				yield return 0;
			}
			
			rightArrow.transform.position = rightStart;
		
		}
		
		if(leftArrow && leftArrow.gameObject.activeSelf)
		{
			float myTimer = 0f;
			while(myTimer < 0.9f)
			{
				myTimer += Time.deltaTime;
				leftArrow.transform.position = Vector3.Lerp(leftStart, leftEnd, myTimer/0.9f);
				
				yield return 0;
			}
			
			leftArrow.transform.position = leftStart;
		
		}
		
		arrows = false;
		arrowAnimRunning = false;
	}
	
	public override void RenderMe(float sizefactor)
	{

	}

	/// <summary>
	/// While the helper is operating, the virtual field of view is fixed at 45. Otherwise it
	/// returns to the gameplay head-movement sensitivity.
	/// </summary>
	private void EnableOperatorCam(bool enable)
	{
		RSImage.SetActive(enable);
		
		if(enable)
		{
			inputController.VirtualFieldOfView = 45f;		
		}
		else
		{
			inputController.VirtualFieldOfView = Singleton<BalancingController>.Instance.gamePlayValues.headMovementSensitivity;
		}
		
	}
	
	private void OnEnable()
	{
		StartMe();
		
		// Time is frozen and the state reset only when the game is not paused, or when runInPause
		// is set.
		if( !GameTime.Paused || runInPause == true) 
		{
			state = PlayerPosition.Lost;
			playerFound = false;
			
			IsOperating = true;
			
			arrows = false;
			arrowAnimRunning = false;
			countDownTimer = 0;
			GameTime.TimeFactor = 0f;
		}
	}
	
	private void OnDisable()
	{
		
		Singleton<GameController>.Instance.cameraHelp = null;
		
		headFound = false;
		playerFound = false;
		
		IsOperating = false;

		// Hiding the helper stops a running slide, so the arrows go back to where it started.
		if(arrowAnimRunning)
		{
			rightArrow.transform.position = rightStart;
			leftArrow.transform.position = leftStart;
		}
		arrows = false;
		arrowAnimRunning = false;
		drawImages.enabled = false;
		// Each dependency is checked first so that shutdown, or leaving play mode, does not read
		// missing singletons.
		if(inputController && Singleton<BalancingController>.Instance != null && Application.isPlaying)
		{
			inputController.VirtualFieldOfView = Singleton<BalancingController>.Instance.gamePlayValues.headMovementSensitivity;
		}
		
		// TimeFactor goes back to 1 on every disable, even if OnEnable did not freeze it.
		GameTime.TimeFactor = 1f;
		
	}
}
