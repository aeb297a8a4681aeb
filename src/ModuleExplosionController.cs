/*
 * Controls an explosion effect made of several particle objects: it can detach two of them,
 * reattach them, restart the effect and tint those two by world. Entries 2 and 3 of
 * ParticlesGameObjects are the detachable, tinted parts, and entry 0 supplies the parent they
 * return to.
 */
using UnityEngine;

public class ModuleExplosionController : MyMonoBehaviour {

	[SerializeField] GameObject[] ParticlesGameObjects;
	public Color[] ParticlesColorOne;
	public Color[] ParticlesColorTwo;

	[SerializeField] Color CurrentColorOne;
	[SerializeField] Color CurrentColorTwo;

	ParticleSystem pSystemOne;
	ParticleSystem pSystemTwo;

	void Awake()
	{
		pSystemOne = ParticlesGameObjects[2].GetComponent<ParticleSystem>();
		pSystemTwo = ParticlesGameObjects[3].GetComponent<ParticleSystem>();
	}
	#region implemented abstract members of MyMonoBehaviour
	public override void StartMe () { }

	public override void UpdateMe () {}

	public override void RenderMe (float sizefactor) {}
	#endregion

	public void UnparentParts()
	{
		// With no parent, the two parts keep their world positions while the former parent moves.
		ParticlesGameObjects[2].transform.parent=null;
		ParticlesGameObjects[3].transform.parent=null;
	}

	public void ReparentParts()
	{
		Transform parent = ParticlesGameObjects[0].transform.parent;
		ParticlesGameObjects[2].transform.parent=parent;
		ParticlesGameObjects[3].transform.parent=parent;
		ParticlesGameObjects[2].transform.position= parent.position;
		ParticlesGameObjects[3].transform.position= parent.position;
	}

	public void Explode(){
		// Turning the object off and on again makes its components receive OnDisable and then
		// OnEnable.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	public void SetExplosionPartsColors(GameController.Worlds world)
	{
		// The world value indexes both color arrays, so each array needs an entry for every world
		// used.
		pSystemOne.renderer.material.SetColor("_Color", ParticlesColorOne[(int)world]);
		pSystemTwo.renderer.material.SetColor("_Color", ParticlesColorTwo[(int)world]);
		SetCurrentColors(ParticlesColorOne[(int)world], ParticlesColorTwo[(int)world]);
	}

	void SetCurrentColors(Color colorOne, Color colorTwo)
	{
		CurrentColorOne=colorOne;
		CurrentColorTwo=colorTwo;
	}
}
