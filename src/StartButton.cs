/*
 * Builds a start button whose action is chosen once in StartMe. First-time players get MoveToExit
 * and the "RACE" label, and the button is hidden. Other players get SaveAndExit and the "NEXT"
 * label. A click plays a sound, raises the static OnStartButtonClick, runs the chosen action, then
 * disables the collider so the button acts only once.
 */
using UnityEngine;

public class StartButton : MyMonoBehaviour {

	public delegate void EventDelegate();
	/// <summary>
	/// A plain static delegate field, not an event, so any code can assign or invoke it.
	/// </summary>
	public static EventDelegate OnStartButtonClick;

	private EventDelegate OnButtonClick;
	public WarehouseHovercraft warehouseHovercraft;
	public UILabel buttonLabel;

	public override void StartMe(){

		if(LoadingState.FirstTimePlayer){
			
			OnButtonClick = warehouseHovercraft.MoveToExit;

			buttonLabel.text = I2.Loc.ScriptLocalization.Get("RACE");

			gameObject.SetActive(false);
		}
		else{

			OnButtonClick = warehouseHovercraft.SaveAndExit;

			buttonLabel.text = I2.Loc.ScriptLocalization.Get("NEXT");
		}
	}

	public override void UpdateMe(){}

	public override void RenderMe(float sizefactor){}

	void OnEnable(){

		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable(){

		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}

	void OnClick(){
		
		if(OnButtonClick == null){
			return;
		}
		
		if(LoadingState.FirstTimePlayer){

			// First-time players also have the home background music stopped before leaving.
			Singleton<SoundManager>.Instance.StopAudio(Singleton<SoundManager>.Instance.standardSoundsHolder, (int) SoundManager.StandardSounds.PLAYER_HOME_BG);
		}

		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.FORWARD);

		if(OnStartButtonClick != null){
			
			OnStartButtonClick();
		}

		if(OnButtonClick != null){
			
			OnButtonClick();
		}

		// Disabling the collider blocks any further clicks after the first.
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	void FadeAlpha(float fadeDuration){

		TweenAlpha.Begin(gameObject, fadeDuration, 0);
	}
}
