/*
 * An object driven by ObjectManager's phases. Run activates it when enableOnRun is set, StopMe
 * deactivates it, and UpdateMe copies the GameCamera singleton's position and rotation when
 * followGameCamera is set.
 */
using UnityEngine;

public class CustomGameObject : MyMonoBehaviour
{
	public bool enableOnRun;

	public bool followGameCamera;

	public void InitializeMe()
	{
	}

	public void Run()
	{
		if (enableOnRun)
		{
			base.gameObject.SetActive(value: true);
		}
	}

	public override void StartMe()
	{
	}

	public override void UpdateMe()
	{
		if (followGameCamera)
		{
			base.transform.position = Singleton<GameCamera>.Instance.transform.position;
			base.transform.rotation = Singleton<GameCamera>.Instance.transform.rotation;
		}
	}

	public override void RenderMe(float sizefactor)
	{
	}

	public void StopMe()
	{
		base.gameObject.SetActive(value: false);
	}

	public void DestroyMe()
	{
	}
}
