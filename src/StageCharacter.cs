/*
 * Drives a character shown on stage: an animator flag picks the idle animation from world and
 * gender, the head material follows the input controller's Mimic value each frame, and
 * ChangeOutline turns an outline highlight on or off.
 */
using UnityEngine;

public class StageCharacter : MyMonoBehaviour {
	public Animator animator;

	public GameController.Worlds homeworld;
	public GameController.Gender gender;
	public GameObject[] outlineObjects = new GameObject[4];

	private InputController inputController; 
	public Material[] headMaterials;
	public Renderer headRenderer;
	public Material outlineMaterial;


	public StageCharacter(){}

	public override void StartMe (){

		inputController = Singleton<InputController>.Instance;
		Idle();

	}

	public override void UpdateMe (){
		if (headMaterials.Length >0) {
			int materialindex = 0;

				// Mimic is cast straight to an index, so headMaterials needs an entry for each of
				// its values.
				materialindex = (int)inputController.Mimic;
				headRenderer.material = headMaterials[materialindex];
		}
	}

	public override void RenderMe (float sizeFactor){}

	/// <summary>
	/// Sets one bool per world and gender; any gender other than Male picks the girl flag, and
	/// worlds not listed set nothing.
	/// </summary>
	public void Idle(){
		switch (homeworld) {
		case GameController.Worlds.Alien :
			if(gender.Equals(GameController.Gender.Male)){animator.SetBool("alien_boy",true);}else{animator.SetBool("alien_girl",true);}
			break;
		case GameController.Worlds.Earth :
			if(gender.Equals(GameController.Gender.Male)){animator.SetBool("earth_boy",true);}else{animator.SetBool("earth_girl",true);}
			break;
		case GameController.Worlds.Robot :
			if(gender.Equals(GameController.Gender.Male)){animator.SetBool("robot_boy",true);}else{animator.SetBool("robot_girl",true);}
			break;
		case GameController.Worlds.Pirate :
			if(gender.Equals(GameController.Gender.Male)){animator.SetBool("pirate_boy",true);}else{animator.SetBool("pirate_girl",true);}
			break;
		}
	}

	public void ChangeOutline(int changeindex){
		// 0 turns the highlight on with a colour given as 0–255 components scaled into 0–1 and
		// thickness 0.01; any other value sets thickness 0 and black. Each outline object's
		// renderer needs at least two materials, since index 1 is the one changed.
		if (changeindex == 0) {
						for (int i = 0; i < outlineObjects.Length; i++) {
								Color col = new Color (107.0f / 255.0f, 214.0f / 255.0f, 254.0f / 255.0f);
							outlineObjects [i].renderer.materials [1].SetColor ("_outline_color", col);
								outlineObjects [i].renderer.materials [1].SetFloat ("_thickness", .01f);
						}
				} else {
						for (int i = 0; i < outlineObjects.Length; i++) {
								outlineObjects [i].renderer.materials [1].SetFloat ("_thickness", 0);
							outlineObjects [i].renderer.materials [1].SetColor("_outline_color", Color.black);
								
						}
				
				}	
	}

}
