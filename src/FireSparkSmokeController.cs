/*
 * Starts or stops particle systems from one array, either every entry or one chosen by FxSystem;
 * all lifecycle hooks are empty.
 */
using UnityEngine;

public class FireSparkSmokeController : MyMonoBehaviour {

	public enum FxSystem
	{
		Fire,
		Smoke,
		Sparks,
		All
	};
	public ParticleSystem[] ParticlsSystems;
	void Awake () {
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public override void StartMe ()
	{}
	
	public override void UpdateMe ()
	{}
	
	public override void RenderMe (float sizefactor)
	{}

	public void ActivateFxSystem(FxSystem fxSystem, bool activate)
	{
		switch(fxSystem)
		{
		case FxSystem.All:
		{
			foreach(ParticleSystem ps in ParticlsSystems)
			{
				if(activate)
					ps.Play();
				else
					ps.Stop();
			}
			break;
		}
		default:
		{
			// The enum value is used as the array index: Fire 0, Smoke 1, Sparks 2.
			if(activate)
				ParticlsSystems[(int)fxSystem].Play();
			else
				ParticlsSystems[(int)fxSystem].Stop();
			break;
		}
		}
	}
}
