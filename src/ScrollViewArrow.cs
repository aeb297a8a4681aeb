/*
 * Builds an up or down arrow that scrolls a UIScrollView. A click scrolls one step. While the
 * arrow is held, OnPress sets isArrowPressed and UpdateMe scrolls one step per call. Pressed and
 * hover sprites are made by appending suffixes to the base name captured in StartMe. The shared
 * fade event fades the arrow out.
 */
using UnityEngine;

public class ScrollViewArrow : MyMonoBehaviour {

	public enum ArrowType{

		Up,
		Down
	};

	public ArrowType arrowType;

	public UIScrollView scrollView;
	public float movementSpeed;
	
	/// <summary>
	/// StartMe sets this to 1 for Up and -1 for Down.
	/// </summary>
	private float direction = -1;
	private float movementFactor = 0.5f;
	private bool isArrowPressed = false;

	private Vector3 relativeMovement;

	private UISprite uiSprite;
	private string uiSpriteNormalName;

	public override void StartMe(){

		switch (arrowType) {

			case ArrowType.Up:

				direction = 1;
				break;

			case ArrowType.Down:

				direction = -1;
				break;
		}

		uiSprite = gameObject.GetComponent<UISprite>();
		uiSpriteNormalName = uiSprite.spriteName;
	}

	public override void UpdateMe(){

		if(isArrowPressed && scrollView != null){

			// Only the y component is used. For example, movementSpeed 10 gives Scroll(5) for Up
			// and Scroll(-5) for Down.
			relativeMovement = new Vector3(0, movementSpeed * movementFactor * direction, 0);
			scrollView.Scroll(relativeMovement.y);
		}
	}

	public override void RenderMe(float sizefactor){}

	void OnEnable(){

		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable(){

		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}

	void OnPress(bool isPressed){

		// Holding the arrow drives the scroll in UpdateMe, and releasing it stops.
		isArrowPressed = isPressed;
		if(isPressed){

			uiSprite.spriteName = uiSpriteNormalName + " Pressed";
		}
		else{

			uiSprite.spriteName = uiSpriteNormalName;
		}
	}

	void OnClick(){

		relativeMovement = new Vector3(0, movementSpeed * movementFactor * direction, 0);
		// A click adds one step on top of any steps already taken while the arrow was held.
		scrollView.Scroll(relativeMovement.y);
	}

	void OnHover(bool isOver){

		if(isOver){
			
			uiSprite.spriteName = uiSpriteNormalName + " Hover";
			
		}
		else{
			
			uiSprite.spriteName = uiSpriteNormalName;
		}
	}

	void FadeAlpha(float fadeDuration){

		TweenAlpha.Begin(gameObject, fadeDuration, 0);
	}
}
