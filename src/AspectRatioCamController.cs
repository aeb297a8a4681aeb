/*
 * Sets up the attached camera at start. It either hands the camera to the shared aspect-ratio
 * manager or, when NGUI mode is on, shrinks its viewport height and turns aspect adjustment off.
 */
using UnityEngine;

public class AspectRatioCamController : MonoBehaviour 
{
	public bool AdjustAspectRatio;
	public bool AdjustNguiRatio;
	public float AdjustNguiValue;

	private Camera cam;
	private Camera AdjustedCam
	{
		get
		{
			// Looks up the camera component once and caches it for later calls.
			if(!cam)
				cam = camera;
			return cam;
		}
	}

	void Awake()
	{
	}


	// Use this for initialization
	void Start () 
	{
		if(AdjustAspectRatio && !AdjustNguiRatio  && AspectRatioManager.hasInstance)
			AspectRatioManager.Instance.SetCamera(AdjustedCam, false);
		if(AdjustNguiRatio)
		{
			// Together with the next line, any value at or below zero becomes 1. For example, -0.5
			// becomes 0 here and then 1; 0.7 passes both lines unchanged.
			AdjustNguiValue = AdjustNguiValue<0?0:AdjustNguiValue;
			AdjustNguiValue = AdjustNguiValue>0?AdjustNguiValue:1;
			AdjustAspectRatio = false;
			
			// The viewport keeps full width, starts at the bottom edge and is AdjustNguiValue of
			// the screen high.
			AdjustedCam.rect = new Rect(0f,0f,1f,AdjustNguiValue);
		}

	}

	void Update()
	{

	}

}
