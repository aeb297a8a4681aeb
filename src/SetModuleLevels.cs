/*
 * Shows a module's level as up to three star sprites, hides the rest and re-lays out the parent
 * UIGrid. setLevels shows one more star than the level's integer value. setModuleLevels shows
 * exactly that integer and also sets the module image and type icon.
 */
using UnityEngine;

public class SetModuleLevels : MyMonoBehaviour {

	public UISprite[] levels;
	public UISprite moduleImage;
	public UISprite moduleTypeIcon;

	public override void StartMe(){}
	
	public override void UpdateMe(){}
	
	public override void RenderMe(float sizefactor){}

	public void setModuleLevels(ModuleManager.Levels moduleLevel, ModuleManager.ModuleType moduleType, GameController.Worlds moduleWorld){

			if(moduleImage != null){

				moduleImage.spriteName = moduleWorld + " " + moduleType + " " + (int) moduleLevel;
			}

			if(moduleTypeIcon != null){

				moduleTypeIcon.spriteName = moduleType + " Icon";
			}

			int i = 0;

			// For example, a level value of 2 activates two stars and hides the third.
			for(i = 0; i < (int) moduleLevel; i++){
				
				levels[i].spriteName = "Star";
				levels[i].gameObject.SetActive(true);
			}

			for(i = i; i < 3; i++){

				levels[i].gameObject.SetActive(false);
			}

			//grid warning problem
			UIGrid uiGrid = levels[0].transform.parent.gameObject.GetComponent<UIGrid>();

			if(uiGrid != null){

				uiGrid.Reposition();
			}
	}

	public void setLevels(ModuleManager.Levels moduleLevel){

		int i = 0;
		
		// Inclusive bound: value 0 gives one star and value 2 gives three. levels must hold at
		// least three entries.
		for(i = 0; i <= (int) moduleLevel; i++){
			
			levels[i].spriteName = "Star";
			levels[i].gameObject.SetActive(true);
		}
		
		for(i = i; i < 3; i++){
			
			levels[i].gameObject.SetActive(false);
		}
		
		//grid warning problem
		UIGrid uiGrid = levels[0].transform.parent.gameObject.GetComponent<UIGrid>();
		
		if(uiGrid != null){
			
			uiGrid.Reposition();
		}
	}
}
