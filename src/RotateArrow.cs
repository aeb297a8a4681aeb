/*
 * Builds a left or right arrow button for turning a target in place. Clicking the arrow raises the
 * static OnRotate event with the arrow's type. Pressing and hovering swap the widget sprite
 * between the base name captured in StartMe and suffixed variants. UpdateMe turns the target while
 * isArrowPressed is true. The WarehouseHovercraft.OnFadeAlpha event fades the arrow out.
 */
using UnityEngine;

public class RotateArrow : MyMonoBehaviour {

	public enum ArrowType{

		Left,
		Right
	};

	public delegate void OnRotateDelegate (ArrowType arrowType);
	public static event OnRotateDelegate OnRotate;

	public ArrowType arrowType;

	public Transform target;
	public float rotationSpeed;
	
	/// <summary>
	/// Sign applied to each rotation step: StartMe sets it to 1 for Left and -1 for Right.
	/// </summary>
	private float direction = -1;
	/// <summary>
	/// Degrees per UpdateMe are rotationSpeed × rotationFactor × direction. For example,
	/// rotationSpeed 4 gives 2 for Left and -2 for Right.
	/// </summary>
	private float rotationFactor = 0.5f;
	private bool isArrowPressed = false;

	private UISprite uiSprite;
	private string uiSpriteNormalName;

	public override void StartMe(){

		switch (arrowType) {

			case ArrowType.Left:

				direction = 1;
				break;

			case ArrowType.Right:

				direction = -1;
				break;
		}

		uiSprite = gameObject.GetComponent<UISprite>();
		// OnPress and OnHover build their sprite names from this base. Until StartMe runs,
		// uiSprite is null and those handlers return early.
		uiSpriteNormalName = uiSprite.spriteName;
	}

	public override void UpdateMe(){

		if(isArrowPressed && target != null){

			// RotateAround with the target's own position as pivot spins it in place about the
			// world up axis, without moving it.
			target.RotateAround(target.position, Vector3.up, rotationSpeed * rotationFactor * direction);
		}
	}

	public override void RenderMe(float sizefactor){

		if(arrowType == ArrowType.Left){
		}
	}

	void OnEnable(){

		// Subscribing here and unsubscribing in OnDisable keeps a disabled arrow out of the static
		// fade event.
		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable(){

		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}

	void OnPress(bool isPressed){

		if(uiSprite == null){
			return;
		}

		if(isPressed){

			uiSprite.spriteName = uiSpriteNormalName + " Pressed";
		}
		else{
			
			uiSprite.spriteName = uiSpriteNormalName;
		}
	}

	void OnHover(bool isOver){

		if(uiSprite == null){
			return;
		}

		if(isOver){
			
			uiSprite.spriteName = uiSpriteNormalName + " Hover";
			
		}
		else{
			
			uiSprite.spriteName = uiSpriteNormalName;
		}
	}

	void OnClick(){

		// A static event with no subscribers is null, so it is checked before raising.
		if(OnRotate != null){

			OnRotate(arrowType);
		}
	}

	void OnSelect(bool isSelected){
	}

	void FadeAlpha(float fadeDuration){

		// Tweens this widget's alpha to 0 over fadeDuration seconds.
		TweenAlpha.Begin(gameObject, fadeDuration, 0);
	}
}
