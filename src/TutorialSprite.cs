/*
 * Runs a tutorial hint: a copy of the module sprite from the second scroll sprite flies in screen
 * space toward the hovercraft's missing connector, outlines that connector once close, then fades
 * out and resets. StartTween starts a run. iTween calls OnTweenUpdate on each step and
 * TweenCompleted at the end, which starts EndTween, and EndTween begins a new run when loop is
 * set. The T key starts a run in Test mode.
 */
using UnityEngine;
using System.Collections;

public class TutorialSprite : MyMonoBehaviour {

	public GameObject tutorialScrollSprite;
	public Hovercraft.ModulePositions missingConnectorPosition;
	public Camera UI3DCamera;
	public ScrollSpriteManager scrollSpriteManager;
	public float tweenDuration = 2.5f;
	
	public iTween.EaseType easeType;
	public bool loop;

	Vector3 originalPosition;
	GameObject missingConnector;
	/// <summary>
	/// The distance check in OnTweenUpdate runs at most about once per this many seconds, with
	/// currTime accumulating frame time.
	/// </summary>
	float updateInterval = 0.3f;
	float currTime;
	bool outlineActivated;
	

	public override void StartMe() {

		tutorialScrollSprite.GetComponent<UISprite>().enabled = false;
	}
	
	public override void UpdateMe() {

		if (Input.GetKeyDown(KeyCode.T) && GameController.Instance.Mode == GameController.ReleaseMode.Test) {
			StartTween();
		}
	}
	
	public override void RenderMe(float sizefactor) {
	}
	
	public void StartTween() {
		
		missingConnector = Hovercraft.Instance.hoverCraftModel.connectors[(int)missingConnectorPosition];
		if (missingConnector == null) {
			Debug.Log ("Unable to find missing Module");
			return;
		}
		
		if (tutorialScrollSprite == null) {
			Debug.Log ("Unable to find module sprite");
			return;
		}

		TweenAlpha.Begin(tutorialScrollSprite, 1.5f, 1f);

		var sprite = scrollSpriteManager.scrollSprites[1].GetComponent<ScrollSprite>().childSprites[ScrollSprite.Sprites.Module];
		tutorialScrollSprite.transform.position = sprite.transform.position;
		tutorialScrollSprite.GetComponent<UISprite>().spriteName = sprite.gameObject.GetComponent<UISprite>().spriteName;
		// Recorded after the source position is copied, so EndTween returns the sprite to where
		// the hint started.
		originalPosition = tutorialScrollSprite.transform.position;

		var tempPos = UI3DCamera.WorldToScreenPoint(missingConnector.transform.position);
		// Shifts the screen point so the screen centre becomes the origin, matching the local
		// position used with islocal; on a 1920 by 1080 screen, (1200, 700) becomes (240, 160, 0).
		tempPos = new Vector3(tempPos.x - Screen.width/2, tempPos.y - Screen.height/2, 0);

		Hashtable hashParams = new Hashtable();
		hashParams.Add("islocal", true);
		hashParams.Add("position", tempPos);
		hashParams.Add("time", tweenDuration);
		// iTween looks up these callbacks by name on this object, so renaming OnTweenUpdate or
		// TweenCompleted breaks them.
		hashParams.Add("onupdate", "OnTweenUpdate");
		hashParams.Add("onupdatetarget", this.gameObject);
		hashParams.Add("oncomplete", "TweenCompleted");
		hashParams.Add("oncompletetarget", this.gameObject);
		hashParams.Add("easetype", easeType);
		
		tutorialScrollSprite.GetComponent<UISprite>().enabled = true;
		iTween.MoveTo(tutorialScrollSprite, hashParams);
	}

	public GameObject GetModuleSprite(GameObject scrollSpriteGO) {

		var scrollSpriteScript = scrollSpriteGO.GetComponent<ScrollSprite>();
		return scrollSpriteScript.childSprites[ScrollSprite.Sprites.Module];
	}

	public void OnTweenUpdate() {

		if (missingConnector == null) {
			return;
		}

		currTime += Time.deltaTime;
		if (currTime > updateInterval) {
			currTime = 0f;
			var tempPos = UI3DCamera.WorldToScreenPoint(missingConnector.transform.position);
			tempPos = new Vector3(tempPos.x - Screen.width/2, tempPos.y - Screen.height/2, 0);		
			var distance = Vector3.Distance(tempPos, tutorialScrollSprite.gameObject.transform.localPosition);
			
			if (Mathf.Abs(distance) < 30f && ! outlineActivated) {
				missingConnector.GetComponentInParent<Connector>().ActivateOutline(.05f);
				// The flag limits the outline to one activation per run; EndTween clears it.
				outlineActivated = true;
			}
		}
	}
	
	public void TweenCompleted() {
		
		StartCoroutine (EndTween(1.5f));
	}

	IEnumerator EndTween(float delay) {
		
		TweenAlpha.Begin(tutorialScrollSprite, delay, 0f);
		
		yield return new WaitForSeconds(delay);
		
		tutorialScrollSprite.GetComponent<UISprite>().enabled = false;
		tutorialScrollSprite.transform.position = originalPosition;
		missingConnector.GetComponentInParent<Connector>().DeActivateOutline();
		outlineActivated = false;
		
		currTime = 0f;

		if (loop){
			StartTween();
		}
	}
}
