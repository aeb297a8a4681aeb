using UnityEngine;
using System.Collections;
using I2.Loc;

/// <summary>
/// Plays the explosion at the end of a race and takes a photo afterwards
/// </summary>
public class EpicExplosion:MyMonoBehaviour {

	//Member holding the booleon wheather miniature animation is to be used
	private bool shortAnimation;

	/// <summary>
	/// True while the explosion clip is playing; StartMe sets it and UpdateMe refreshes it from the
	/// animation every frame.
	/// </summary>
	public bool isRunning { get; private set; }

	//GUI styles for the texts
	public GUIStyle wipeOutFontDark;
	public GUIStyle wipeOutFont;
	public GUIStyle countDownFontDark;
	public GUIStyle countDownFont;
	public GUIStyle sayCheeseFontDark;
	public GUIStyle sayCheeseFont;
	//sound played when the photo is taken
	public AudioSource cameraClickSound;

	#region Local Fields
	private Hovercraft hovercraft;
	private GameCamera gameCamera;
	private Character character;
	/// <summary>
	/// This holds the references to the actual references of the explosion
	/// Is set in StartMe()
	/// </summary>
	private EpicExplosionAssets assets;
	private GameObject cameraParent;
	private GameObject hovercraftParent;
	private GameObject cameraLookAtObject;
	private bool paused;
	private bool debugPaused;
	private string wipeOut;
	private string sayCheese;
	/// <summary>
	/// -1 shows "Wipe Out", 0 or more shows the countdown digit with "Cheese", and -2 (set just
	/// before the photo) shows neither.
	/// </summary>
	private int countdown = -1;
	/// <summary>
	/// This indicates if the next animation of a returning player is the first one since game start,
	/// which is always the short one
	/// </summary>
	private static bool firstTimeShortAnimation = true;
	#endregion

	/// <summary>
	/// Detaches the hovercraft into the explosion rig, strips all modules and starts the clip plus
	/// the three timed coroutines that share the shortAnimation choice.
	/// </summary>
	public override void StartMe() {
		//retriving the hovercraft manager
		hovercraft = Singleton<Hovercraft>.Instance;
		//if there is an explosion any sounds of the hovercraft are disabled
		if (hovercraft.hoverCraftModel.transform.FindChild("Sounds").audio) {
			hovercraft.hoverCraftModel.transform.FindChild("Sounds").audio.enabled = false;
		}

		// The assets come from the current hovercraft model, so they must exist before any later
		// step touches renderers, smoke or parents.
		assets = hovercraft.hoverCraftModel.epicExplosionAssets;

		//retrieving the managers
		gameCamera = Singleton<GameCamera>.Instance;
		character = Singleton<Character>.Instance;

		//All the renderers of the explosion assets are disabled
		foreach (Renderer renderer in assets.renderers) {
			// Renderers stay hidden until ShowPartsHideHovercraft switches them on, so the
			// cameraman appears only when the hovercraft is hidden.
			renderer.enabled = false;
		}

		//create the game object for the camera parent
		cameraParent = new GameObject();
		cameraParent.transform.parent = assets.cameraParent.transform;
		cameraParent.transform.localPosition = Vector3.zero;
		// Turned 180 degrees so the camera faces back toward the craft from the rig's camera
		// anchor.
		cameraParent.transform.localEulerAngles = new Vector3(0,180,0);

		//repeat for the hovercraft parent
		hovercraftParent = new GameObject();
		hovercraftParent.transform.parent = assets.hovercraftParent.transform;
		hovercraftParent.transform.localPosition = Vector3.zero;
		hovercraftParent.transform.localEulerAngles=new Vector3(0,270,270);

		//object the camera looks at
		cameraLookAtObject = new GameObject();
		cameraLookAtObject.transform.parent = cameraParent.transform;
		// The look-at target sits 10 units ahead of the camera parent, so aiming at it keeps the
		// parent's view direction.
		cameraLookAtObject.transform.position = cameraParent.transform.position + cameraParent.transform.forward * 10;
		cameraLookAtObject.transform.rotation = cameraParent.transform.rotation;

		//We take the smoke asset and set it's parent to the hovercraft parent
			assets.smoke.transform.parent = hovercraftParent.transform;
		assets.smoke.transform.localPosition = Vector3.zero;
		assets.smoke.transform.localRotation = Quaternion.identity;

		this.isRunning = true;

		//we set all the assets to be where the hovercraft is and with it's rotation
		assets.transform.position = Singleton<Hovercraft>.Instance.transform.position;
		assets.transform.rotation = Singleton<Hovercraft>.Instance.transform.rotation;

		//lose all the hovercraft's modules
		while (Singleton<Hovercraft>.Instance.getModulesLeft() > 0) {
			// Loops until getModulesLeft reaches 0, so this terminates only if LooseModule lowers
			// that count on each call.
			Singleton<Hovercraft>.Instance.LooseModule();
		}

		#region Animation Decider
		if (LoadingState.FirstTimePlayer) {
			//first time players get the long animation
			shortAnimation = false;
		} else if (firstTimeShortAnimation) {
			// The first explosion after game start for a returning player is always short; the
			// static flag keeps that across scene reloads.
			shortAnimation = true;
			firstTimeShortAnimation = false;

		} else {
			//the upper bound of Random.Range for integers is exclusive
			int i = UnityEngine.Random.Range(0,100+1);
			//about 75% short animation, 25% long animation
			if (i <= (100 - 25)) {
				shortAnimation = true;
			} else {
				shortAnimation = false;
			}
		}
		#endregion

		//reset all animation states
		foreach (AnimationState state in assets.explosionModel.animation) {
			// Rewinds every clip and undoes the speed 0 left by a previous WaitAndCountDown
			// freeze.
			state.time = 0;
			state.speed = 1;
		}

		//Played targeted animation
		string animationName = shortAnimation ? assets.explosionClipShort.name : assets.explosionClip.name;
		assets.explosionModel.animation.Play(animationName);

		character.EpicExplosion(shortAnimation);

		// All three coroutines read shortAnimation, so it must be decided before they start.
		StartCoroutine(ShowPartsHideHovercraft());
		StartCoroutine(Smoke());
		StartCoroutine(WaitAndCountDown());

		// Set after the coroutines start; their first wait is several seconds long, so this reset
		// is in place before they change it.
		countdown = -1;
		paused = false;

	}

	public override void UpdateMe() {
		//as an update the camera follows always the assets "camera" position and lookAt variable, which las been updated by the above StartMe()
		gameCamera.Position = cameraParent.transform.position;
		gameCamera.LookAtGameObject = cameraLookAtObject;

		//And the hovercraft is informed by above asset's "hovercraft" position
		hovercraft.GoToPosition(hovercraftParent.transform.position, hovercraftParent.transform.rotation);

		//when the Animation is playing the epic isRunning is true other wise false

		isRunning = Singleton<Hovercraft>.Instance.HoverCraftModelObj.epicExplosionAssets.explosionModel.animation.isPlaying;


		// A time factor of 0 means paused, such as when head tracking is lost; the countdown waits
		// on it.
		if (GameTime.TimeFactor == 0) {
			paused = true;
		} else {
			paused = false;
		}

		//toggle the debug pause
		if (Input.GetKeyDown(KeyCode.T) && Singleton<GameController>.Instance.Mode == GameController.ReleaseMode.Test) {
			debugPaused = !debugPaused;
		}
		// The debug toggle only adds pause; it never clears a game pause.
		paused = paused || debugPaused;
	}

	/// <summary>
	/// GUI stuff to render some texts
	/// </summary>
	public override void RenderMe(float sizefactor) {

		//Drawing part Of "Wipe Out"
		if (countdown == -1) {
			wipeOut = ScriptLocalization.Get("WIPE OUT");
			// The dark copy is offset 20 px right and down (scaled) to act as a drop shadow
			// beneath the main text.
			GUI.Label(new Rect(Screen.width / 2f - wipeOutFontDark.CalcSize(new GUIContent(wipeOut)).x / 2 + 20 * sizefactor, 300 * sizefactor + 20 * sizefactor, 100, 100), wipeOut, wipeOutFontDark);
			GUI.Label(new Rect(Screen.width / 2f - wipeOutFont.CalcSize(new GUIContent(wipeOut)).x / 2, 300 * sizefactor, 100, 100), wipeOut, wipeOutFont);

		} else if (countdown >= 0) {
			sayCheese = ScriptLocalization.Get("CHEESE");

			GUI.Label(new Rect(Screen.width / 2f - sayCheeseFontDark.CalcSize(new GUIContent(sayCheese)).x / 2 + 20 * sizefactor, 200 * sizefactor + 20 * sizefactor, 100, 100), sayCheese, sayCheeseFontDark);

			GUI.Label(new Rect(Screen.width / 2f - sayCheeseFont.CalcSize(new GUIContent(sayCheese)).x / 2, 200 * sizefactor, 100, 100), sayCheese, sayCheeseFont);

			// The countdown shadow sits 40 px right and 20 px below the main digit, both scaled by
			// sizefactor.
			GUI.Label(new Rect(Screen.width / 2f - countDownFontDark.CalcSize(new GUIContent(countdown.ToString())).x / 2 + 40 * sizefactor, Screen.height - (20 * sizefactor - 40 * sizefactor + countDownFontDark.CalcSize(new GUIContent(countdown.ToString())).y), 100, 100), countdown.ToString(), countDownFontDark);

			GUI.Label(new Rect(Screen.width / 2f - countDownFont.CalcSize(new GUIContent(countdown.ToString())).x / 2, Screen.height - (20 * sizefactor + countDownFontDark.CalcSize(new GUIContent(countdown.ToString())).y), 100, 100), countdown.ToString(), countDownFont);
		}
	}


	public void Reset() {
		countdown = -1;
		foreach (Renderer renderer in assets.renderers) {
			renderer.enabled = false;
		}
	}


	#region helpers



	private IEnumerator Smoke() {
		float secondsToWait = 0;

		//make sure the smoke is after the explosion
		if (shortAnimation) {
			// Smoke starts slightly before the character appears: 3.1 s versus 3.6 s for short,
			// 7.5 s versus 7.6 s for long.
			secondsToWait = 3.1f;
		} else {
			secondsToWait = 7.5f;
		}

		yield return new WaitForSeconds (secondsToWait);
		assets.smoke.Play ();

	} 

	/// <summary>
	/// waits untill animation is close to it's end and stops it
	/// </summary>
	/// <returns>The and count down.</returns>
	private IEnumerator WaitAndCountDown() {
		// Freezes the clip at 5 s or 9 s, after the cameraman has appeared at 3.6 s or 7.6 s.
		int secondsToWait = shortAnimation ? 5 : 9;

		yield return new WaitForSeconds(secondsToWait);
		foreach (AnimationState state in assets.explosionModel.animation) {
			state.speed = 0;
		}
		character.AnimationPlayBackSpeed = 0f;
		
		//as long as the game is paused it will remain at the last frame
		while (paused) {
			// A zero-second wait re-checks once per frame while paused.
			yield return new WaitForSeconds(0f);
		}
		
		countdown = 3;
		yield return new WaitForSeconds(1f);
		
		
		while (paused) {
			yield return new WaitForSeconds(0f);
		}
		countdown = 2;
		yield return new WaitForSeconds(1f);
		while (paused) {
			yield return new WaitForSeconds(0f);
		}
		countdown = 1;
		yield return new WaitForSeconds(1f);
		// Set to -2 so no text is drawn into the photo.
		countdown = -2;
		while (paused) {
			yield return new WaitForSeconds(0f);
		}
		
		yield return StartCoroutine(ScreenshotStart());
		
		// Gives the flash a short moment before the animation resumes.
		yield return new WaitForSeconds(.25f);
		
		//Once the photo has been taken the animation is resumend
		foreach (AnimationState state in assets.explosionModel.animation) {
			state.speed = 1f;
		}
		character.AnimationPlayBackSpeed = 1f;
	}





	/// <returns>The screenshot start.</returns>
	private IEnumerator ScreenshotStart() {
		yield return new WaitForSeconds(.1f);
		//Playing app click
		Singleton<SoundManager>.Instance.PlayAudio(cameraClickSound);
		//white texture for the camera flash
		Texture2D Fade = iTween.CameraTexture(new Color(1f,1f,1f,1f));
		//add the camera fade
		iTween.CameraFadeAdd(Fade);
		// The fade starts at 0.7 white and fades out, which acts as the flash.
		iTween.CameraFadeFrom(iTween.Hash("amount",0.7f));
		//take the screenshot
		Singleton<GameCamera>.Instance.MakeScreenshot();

	}



	/// <summary>
	/// Hide the hovercraft at the same time the cameraman will be shown
	/// It provides the illustion that the camera was taken by the cameraman in background
	/// </summary>
	/// <returns>The parts hide hovercraft.</returns>
	private IEnumerator ShowPartsHideHovercraft() {

		float secondsToWait = 0;

		//make sure to play the sound right before the character appears
		if (shortAnimation) {
			secondsToWait = 3.6f;
		} else {
			secondsToWait = 7.6f;
		}

		yield return new WaitForSeconds(secondsToWait);

		//set the rotation so the character is lookin directly at the camera
		Singleton<Character>.Instance.transform.localEulerAngles = new Vector3(0,21.5f,0);


		// Index 2 of the model's sound sources must exist on every hovercraft model.
		Singleton<SoundManager>.Instance.PlayAudio(Singleton<Hovercraft>.Instance.HoverCraftModelObj.sounds.sources[2]);

		//enable all assets which where disabled in StartMe() including the cameraMan
		foreach (Renderer renderer in assets.renderers) {
			renderer.enabled = true;
		}

		//hide the camera parent and hovercraft parent
		assets.cameraParent.renderer.enabled = false;
		// These two anchors' renderers are switched off again right after the renderers loop may
		// have shown them.
		assets.hovercraftParent.renderer.enabled = false;

		hovercraft.Hide();


	}

	#endregion
}
