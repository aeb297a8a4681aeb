/*
 * Builds a world selector button. StartMe asks ModuleManager whether the world's hovercraft is
 * bought, then sets the colour and lock, and selects the button if it is the home world. Clicking
 * a bought, unselected world raises the static worldSwitchOnClick event. Every enabled listener
 * handles it, selecting the matching world and deselecting the rest, and ScrollSprite also uses it
 * to switch tiles. Clicking an unbought world turns it white and raises ShowWorldInfo.
 */
using UnityEngine;

public class WorldSwitchListener : MyMonoBehaviour {

	public delegate void WorldSwitchOnClick(GameController.Worlds world);
	public static event WorldSwitchOnClick worldSwitchOnClick;

	public delegate void ShowWorldInfoDelegate(WorldSwitchListener currWorld);
	public static event ShowWorldInfoDelegate ShowWorldInfo;

	public GameController.Worlds world;
	public GameObject Lock;

	public Color tintColor;

	private UISprite uiSprite;
	private string spriteNormal;
	private bool isSelected = false;

	/// <summary>
	/// Set only in StartMe and not refreshed after a later purchase.
	/// </summary>
	private bool isWorldHovercraftBought = false;
	
	public override void StartMe(){

		uiSprite = gameObject.GetComponent<UISprite>();
		spriteNormal = uiSprite.spriteName;

		if(Singleton<ModuleManager>.Instance.GetHovercraftStatus(world) == ModuleManager.HovercraftStatus.BOUGHT){

			isWorldHovercraftBought = true;
			uiSprite.color = Color.white;
		}
		else{

			isWorldHovercraftBought = false;
			uiSprite.color = tintColor;
		}

		if(isWorldHovercraftBought){

			Lock.SetActive (false);
		}
		else{

			Lock.SetActive (true);
		}

		if(isWorldHovercraftBought){

			if(Singleton<Hovercraft>.Instance.Homeworld == world){

				// Only a bought home world starts out selected.
				selectWorld();
			}
		}
	}
	
	public override void UpdateMe(){}

	public override void RenderMe(float sizefactor){}
	
	void OnEnable(){

		worldSwitchOnClick += OnWorldClick;
		WarehouseHovercraft.OnFadeAlpha += FadeAlpha;
	}

	void OnDisable(){

		worldSwitchOnClick -= OnWorldClick;
		WarehouseHovercraft.OnFadeAlpha -= FadeAlpha;
	}
	
	void OnClick(){

		Singleton<SoundManager>.Instance.PlayStandardAudio(SoundManager.StandardSounds.NEUTRAL);

		// Clicking the already selected bought world plays the sound and nothing else.
		if(isWorldHovercraftBought && isSelected == false){

			worldSwitchOnClick(world);
		}
		else if (isWorldHovercraftBought == false) {

			// The world stays white while the info popup is open. WorldInformation's close calls
			// deselectWorld.
			uiSprite.color = Color.white;

			if(ShowWorldInfo != null){
			
				ShowWorldInfo(this);
			}
		}
	}
	
	void OnHover(bool isOver){

		// Hover is ignored while the world is selected, so the selected sprite stays.
		if(isSelected == false){

			if(uiSprite != null){

				if(isOver){
					
					uiSprite.spriteName = spriteNormal + " Hover";
					
				}
				else{
					
					uiSprite.spriteName = spriteNormal;
				}
			}
		}
	}

	public void OnWorldClick(GameController.Worlds worldChosen){
		
		if(worldChosen == world){

			selectWorld();
		}
		else{
			
			deselectWorld();
		}
	}

	public void selectWorld(){

		isSelected = true;
		uiSprite.spriteName = spriteNormal + " Selected";
		uiSprite.color = Color.white;
	}

	public void deselectWorld(){

		isSelected = false;
		uiSprite.spriteName = spriteNormal;
		// Deselected worlds get tintColor whether or not their hovercraft is bought.
		uiSprite.color = tintColor;
	}

	void FadeAlpha(float fadeDuration){

		TweenAlpha.Begin(gameObject, fadeDuration, 0);
	}
}
