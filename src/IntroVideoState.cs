/*
 * Plays the intro video and its sound as a game state. Initialization creates the video controller
 * in a stopped state, resets the camera to the origin, sets the near clip plane to 0.01, and turns
 * sound on. RunImplementation starts the video and the audio. StartJumpToStage then ends the video
 * and moves to the main menu. Destruction releases the clip and the sound holder and sets the near
 * clip plane back to 0.3.
 */
using System.Collections;
using UnityEngine;

public class IntroVideoState : GameState
{
	#region Member Variables

	private const int headPositionTolerance = 150;

	public ControlledMovieTexture VideoControllerPrefab;

	#endregion

	public GameController.States GoToState;

	private bool isGoingToNextState = false;

	private bool inputActionDetected;
	bool headDetected ;

	Camera mainCam;
	[SerializeField]
	private bool returnOnDetection;

	private bool readyToJump;

	private bool unskippable;

	#region Properties

	public ControlledMovieTexture VideoController { get; private set; }

	public bool InputActionDetected
	{
		get { return inputActionDetected; }
		// The field is always stored, but the video is dimmed and paused (true) or undimmed and
		// played (false) only while the clip still exists.
		private set
		{
			inputActionDetected = value;
			if (VideoController.ClipIsDestroyed)
			{
				return;
			}

				if (value)
				{
				VideoController.DimVideo(true);
				VideoController.Pause();
				}
				else
				{
				VideoController.DimVideo(false);
				VideoController.Play();
			}
		}
	}

	#endregion

	#region Implementation
	protected override IEnumerator InitializeMeImplementation()
	{
		VideoController = Instantiate(VideoControllerPrefab) as ControlledMovieTexture;
		VideoController.Stop();
		GameCamera.Instance.LookAtGameObject = null;
		
		GameCamera.Instance.PositionImmediate = Vector3.zero;
		GameCamera.Instance.RotationImmediate = Quaternion.identity;

		mainCam = Camera.main;
		mainCam.nearClipPlane = 0.01f;

		// Restores the camera's standard culling mask if a previous state left a different one.
		if (GameCamera.Instance.MyCamera.cullingMask != (int)GameCamera.Instance.standardCullingMask)
		{
			GameCamera.Instance.MyCamera.cullingMask = (int)GameCamera.Instance.standardCullingMask;
		}

		AudioListener.volume = 1;
		SoundManager.IsSoundOn = true;

        sounds = Instantiate(soundsPrefab) as SoundsHolder;

		yield return new WaitForSeconds(0);
	}

	protected override IEnumerator DestroyMeImplementation()
	{
		// Waits one frame before releasing the clip, the video object and the sounds.
		yield return null;
		VideoController.DestroyClipObject();
		Destroy(VideoController.gameObject);
        Destroy(sounds.gameObject);
		mainCam.nearClipPlane = 0.3f;

	}

	public override void RunImplementation()
	{
        SoundManager.Instance.PlayAudio(sounds, 0);
		VideoController.Play();
	}

	public override void StartMeImplementation()
	{

		isGoingToNextState = false;
		readyToJump = false;
	}

	public override void StopMeImplementation()
	{
        SoundManager.Instance.StopAudio(sounds, 0);
	}

	public override void AtomicUpdateMe()
	{
		// When the jump to the next state has started, input is no longer checked.
		if (isGoingToNextState)
		{
			return;
		}
		InputActionDetection();
	}

	public override void RenderMe(float sizefactor)
	{
		
	}

	public void SetUnskippable(bool activate)
	{
		unskippable = activate;
	}

	#endregion

	#region private - Actions

	private void InputActionDetection()
	{
		if (unskippable)
		{
			return;
		}

		if (readyToJump)
		{
			return;
		}
	}


	private void ReadyToJumpToStage()
	{

		// Pauses and dims the video before the jump, and readyToJump makes later input checks
		// return early.
		InputActionDetected = true;
		readyToJump = true;
		JumpToStage(0.1f);
	}

	
	private void JumpToStage(float delay = 0)
	{
		StartCoroutine(StartJumpToStage(delay));
	}

	private IEnumerator StartJumpToStage(float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		// Setting this first stops AtomicUpdateMe from checking input. The clip is then destroyed,
		// and the state waits 0.1 seconds before switching to MAINMENU.
		isGoingToNextState = true;
		SetUnskippable(false);
		VideoController.DestroyClipObject();
		yield return new WaitForSeconds(0.1f);
		GameController.Instance.GoToState(GameController.States.MAINMENU, true);
	}

	#endregion

    #region Sound

    public SoundsHolder soundsPrefab;
    private SoundsHolder sounds;

    #endregion
}
