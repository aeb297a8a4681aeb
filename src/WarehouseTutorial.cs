/*
 * Runs the first-visit tutorials for the warehouse and the pitstop. WarehouseTutorial picks a
 * tutorial in StartMe and stores its start method in a delegate. DelayedStart then sets tutorial
 * mode, drops the TutorialInformation panel into view, waits, and calls that method. The warehouse
 * tutorial plays the sprite hint and ends when a module is added at the hinted position; the
 * pitstop tutorial shows an overlay and instructions until EnablePitstopUI starts the countdown.
 * isTutorialMode is static, so every instance shares it.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class TutorialInformation : MyMonoBehaviour {

	public UILabel informationText;
	public UILabel successText;
	public UISprite raceButton;
	public UISprite characterImage;
	public override void StartMe() {

		if (Character.hasInstance) {
			// The sprite name is the homeworld and the gender joined by a space.
			characterImage.spriteName = Character.Instance.homeworld + " " + Character.Instance.gender;
		}
	}
	
	public override void UpdateMe() {
	}
	
	public override void RenderMe(float sizefactor) {
	}
	
	public void TutorialInformationTween () {

		Vector3 pos = this.transform.localPosition;
		// The panel starts 500 units above its resting local position and bounces down to it over
		// three seconds; a resting y of 20 starts at 520.
		this.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y + 500, this.transform.localPosition.z);

		gameObject.SetActive(true);

		Hashtable moveToParams = new Hashtable();
		moveToParams.Add("position", pos);
		moveToParams.Add("islocal", true);
		moveToParams.Add("time", 3f);
		moveToParams.Add("easetype", iTween.EaseType.easeOutBounce);
		
		iTween.MoveTo(gameObject, moveToParams);
	}
}

public class WarehouseTutorial : MyMonoBehaviour {

	public TutorialInformation tutorialInformation;
	public TutorialSprite tutorialSprite;
	public CountdownTimer countDownTimer;
	public GameObject backgroundOverlay;

	delegate void StartTutorialDelegate();
	StartTutorialDelegate StartTutorial;

	public GameController.States tutorialType;

	public static bool isTutorialMode = false;

	public override void StartMe() {

		// A tutorial left unfinished on an earlier visit must not carry over.
		isTutorialMode = false;

		switch (tutorialType) {
		case GameController.States.WAREHOUSE:
			// Runs for first-time players, or in any development state other than OFF, after a
			// three second delay.
			if (LoadingState.FirstTimePlayer || GameController.Instance.developmentState != GameController.States.OFF) {
				tutorialInformation.informationText.text = ScriptLocalization.Get("MISSING MODULE") + "\n" + ScriptLocalization.Get("ADD MODULE");
				StartTutorial = StartWarehouseTutorial;
				StartCoroutine(DelayedStart(3f));
			}
			break;
		case GameController.States.PITSTOP:
			float pitstopEntered = Statistics.Get(Statistics.StatisticsEntry.PitstopEntered);
			bool noHighScore = SaverLoader.Instance.SelectedSlot.HighScores == null || SaverLoader.Instance.SelectedSlot.HighScores.HighScore == 0f;

			// Only the first pitstop entry without a high score gets the tutorial; incrementing
			// the counter makes later entries start the timer directly.
			if (noHighScore && pitstopEntered <= 0f) {
				Statistics.Increase(Statistics.StatisticsEntry.PitstopEntered, 1f);
				StartTutorial = StartPitstopTutorial;
				StartCoroutine(DelayedStart(0f));
			}
			else {
				countDownTimer.StartTimer();
			}
			break;
		}
	}

	public override void UpdateMe() {
	}

	public override void RenderMe(float sizefactor) {
	}

	#region delegates

	void OnEnable() {
		// The same tutorialType check guards subscribing and unsubscribing, so the two stay
		// paired.
		if (tutorialType == GameController.States.WAREHOUSE) {
			WarehouseHovercraft.OnModuleAddedEvent += OnModuleAdded;
		}
	}

	void OnDisable() {
		if (tutorialType == GameController.States.WAREHOUSE) {
			WarehouseHovercraft.OnModuleAddedEvent -= OnModuleAdded;
		}
	}

	#endregion delegates

	public void StartWarehouseTutorial() {
		tutorialSprite.StartTween();
	}

	public void StartPitstopTutorial() {

		tutorialInformation.informationText.text = ScriptLocalization.Get("PITSTOP WELCOME") + "\n\n" + ScriptLocalization.Get("PITSTOP INST") + "\n\n" + ScriptLocalization.Get("PITSTOP TIMER");
		DisablePitstopUI();
		// Shows the full duration with at least two digits, so 5 reads 05.
		countDownTimer.timerLabel.text = countDownTimer.timerDuration.ToString("00");
	}

	public void DisablePitstopUI() {
		backgroundOverlay.SetActive(true);
	}

	public void EnablePitstopUI() {

		backgroundOverlay.SetActive(false);
		TweenAlpha.Begin(tutorialInformation.gameObject, 1f, 0f);
		// With its collider disabled, the race button no longer receives clicks.
		tutorialInformation.raceButton.GetComponent<BoxCollider>().enabled = false;
		countDownTimer.StartTimer();
		isTutorialMode = false;
	}

	public IEnumerator DelayedStart(float delay) {

		// Set before the wait, so a module added during the delay already counts.
		isTutorialMode = true;
		tutorialInformation.TutorialInformationTween();

		yield return new WaitForSeconds(delay);

		if (StartTutorial != null) {
			StartTutorial();
		}
	}

	#region subscribed methods

	void OnModuleAdded(Module module, Hovercraft.ModulePositions position) {

		// Because isTutorialMode is cleared at the end, this reacts only once.
		if (isTutorialMode && position == tutorialSprite.missingConnectorPosition) {

			tutorialSprite.gameObject.SetActive(false);
			TweenAlpha.Begin(tutorialInformation.informationText.gameObject, 1f, 0f);

			tutorialInformation.successText.text = ScriptLocalization.Get("GREAT") + "\n" + ScriptLocalization.Get("ROTATE AND SWAP");
			tutorialInformation.successText.alpha = 0f;
			tutorialInformation.successText.gameObject.SetActive(true);
			TweenAlpha.Begin(tutorialInformation.successText.gameObject, 1f, 1f);

			tutorialInformation.raceButton.gameObject.SetActive(true);
			TweenObjectScale raceButtonScale = tutorialInformation.raceButton.GetComponent<TweenObjectScale>();
			if (raceButtonScale != null) {
				raceButtonScale.StartTweenScale();
			}

			isTutorialMode = false;
		}
	}

	#endregion subscribed methods
}
