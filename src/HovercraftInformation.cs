/*
 * A behaviour whose start, update and render hooks are all empty.
 */
using UnityEngine;


public class HovercraftInformation : MyMonoBehaviour
{

	public override void StartMe()
	{

	}

	public override void UpdateMe()
	{
		
	}

	public override void RenderMe (float sizefactor)
	{
	}
}
