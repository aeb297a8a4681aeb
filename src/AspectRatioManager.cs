/*
 * Fits a camera's viewport to a fixed target aspect ratio by adding black bars on the sides or top
 * and bottom, and gives other components that viewport in pixels. StartMe copies the inspector
 * values into the fields SetCamera reads, takes this object's Camera as templateCam and passes it
 * to SetCamera. The pixel, offset and mouse properties all read templateCam.rect, so they only
 * give useful values after StartMe has run.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AspectRatioManager : Singleton<AspectRatioManager>
{
	public bool AddBackgroundCam = false;
	
	private int lastScreenHeight = 0;
	private int lastScreenWidth = 0;
	private bool lastfullscreen = false;
	/// <summary>
	/// Working copy of TargetAspectRatio that SetCamera reads; it is only refreshed when StartMe
	/// runs.
	/// </summary>
	private float targetAspectRatio;
	private Camera templateCam;
	private Camera backgroundCam;
	public float TargetAspectRatio = 16f / 9f; 
	public bool LandscapeModeOnly = true;
	/// <summary>
	/// Static copy of LandscapeModeOnly, set in StartMe and read by SetCamera.
	/// </summary>
	public static bool _landscapeModeOnly = true;
	
	public float CurrentAspectRatio
	{
		get 
		{
			return (float)Screen.width / (float)Screen.height;
		}
	}
	
	public bool IsTargetAspectRatio { get; private set; }
	
	/// <summary>
	/// Viewport height in whole pixels, truncated. For example, a 1200 px screen with rect.height
	/// 0.9375 gives 1125.
	/// </summary>
	public int screenHeight { get { return (int)(Screen.height * templateCam.rect.height); } }
	public int screenWidth { get { return (int)(Screen.width * templateCam.rect.width); } }
	public int xOffset { get { return (int)(Screen.width * templateCam.rect.x); } }
	public int yOffset { get { return (int)(Screen.height * templateCam.rect.y); } }

	public Rect screenRect { get { return new Rect(templateCam.rect.x * Screen.width,
                                                  templateCam.rect.y * Screen.height,
                                                  templateCam.rect.width * Screen.width,
                                                  templateCam.rect.height * Screen.height); } }
	
	public Vector3 mousePosition
	{
		get 
		{
			Vector3 mousePos = Input.mousePosition;
			// Moves the origin to the viewport's lower-left corner, so a click on the lower edge
			// of the visible area reads as y = 0 rather than the bar height.
			mousePos.y -= (int)(templateCam.rect.y * Screen.height);
			mousePos.x -= (int)(templateCam.rect.x * Screen.width);
			return mousePos;
		}
	}
	
	public Vector2 guiMousePosition
	{
		get 
		{
			Vector2 mousePos = Event.current.mousePosition;
			// Clamps each axis to the viewport's pixel span, so positions over the bars snap to
			// the nearest edge.
			mousePos.y = Mathf.Clamp(mousePos.y, (templateCam.rect.y * Screen.height), (templateCam.rect.y * Screen.height) + (templateCam.rect.height * Screen.height));
			mousePos.x = Mathf.Clamp(mousePos.x, (templateCam.rect.x * Screen.width), (templateCam.rect.x * Screen.width) + (templateCam.rect.width * Screen.width));
			return mousePos;
		}
	}
	
	// Use this for initialization
	public override void StartMe ()
	{
		_landscapeModeOnly = LandscapeModeOnly;
		
		targetAspectRatio = TargetAspectRatio;
		// Uses a fixed threshold of 1.77, so it does not follow TargetAspectRatio.
		IsTargetAspectRatio = CurrentAspectRatio >= 1.77f;
		if(!templateCam)
		{
			templateCam = gameObject.GetComponent(typeof(Camera)) as Camera;
		}
		// auto correct gui camera FOV
		templateCam.fieldOfView = 30;
		SetCamera(templateCam, AddBackgroundCam);
	}
	
	// Update is called once per frame
	public override void UpdateMe() {}

	public override void RenderMe(float sizefactor) {}

	/// <summary>
	/// Works out the screen ratio, then sets toAdjustCam.rect to the largest centred area with the
	/// target ratio. It can also create a black background camera for the bars.
	/// </summary>
	public void SetCamera(Camera toAdjustCam, bool addBackgroundCam = false)
	{
		float aspectRatio = 0;
		
		if ((Screen.orientation == ScreenOrientation.LandscapeLeft) || (Screen.orientation.ToString() == "LandscapeRight"))
		{
			aspectRatio = (float)Screen.width / (float)Screen.height;
		}
		else if(Screen.height > Screen.width && _landscapeModeOnly)
		{
			// In portrait with landscape-only mode, the ratio is inverted so it stays at 1 or
			// above, as if the screen were turned sideways.
			aspectRatio = (float)Screen.height / (float)Screen.width;
		}
		else
		{
			aspectRatio = (float)Screen.width / (float)Screen.height;
		}

		if(Screen.fullScreen == false)
		{
			// Both ratios are cut to two decimals before comparing. 16/9 = 1.7777 and 1366/768 =
			// 1.7786 both become 1.77 and count as a match. This early return only applies in
			// windowed mode.
			if((int)((aspectRatio*100f))/100f == (int)((targetAspectRatio*100f))/100f)
			{
				// No need to change anything
				toAdjustCam.rect = new Rect(0f,0f,1f,1f);
				if(backgroundCam)
				{
					// remove background cam if no more needed
					Destroy(backgroundCam.gameObject);
				}
				return;
			}
		}

		// Pillarbox
		if(aspectRatio > targetAspectRatio)
		{
			// Example: 2560x1080 gives 2.370 against 1.778. The inset is 1 - 0.75 = 0.25, so the
			// rect starts at x 0.125 with width 0.75.
			float inset = 1f - targetAspectRatio/aspectRatio;
			toAdjustCam.rect = new Rect(inset/2f, 0f, 1f-inset, 1f);
		}
		else 
		{
			// Example: 4:3 gives 1.333 / 1.778 = 0.75. The inset is 0.25, so the rect starts at y
			// 0.125 with height 0.75.
			float inset = 1f - aspectRatio/targetAspectRatio;
			toAdjustCam.rect = new Rect(0f, inset/2f, 1f, 1f-inset);
		}
		
		if(addBackgroundCam == false)
			return;
		
		// Created once and reused. It is destroyed only in the windowed matching-ratio branch
		// above.
		if(!backgroundCam)
		{
			backgroundCam = new GameObject("BackgroundCam", typeof(Camera)).camera;
			// Lowest depth with an empty culling mask, so it draws no objects and only clears the
			// screen to black before the other cameras render.
			backgroundCam.depth = int.MinValue;
			backgroundCam.clearFlags = CameraClearFlags.SolidColor;
			backgroundCam.backgroundColor = Color.black;
			backgroundCam.cullingMask = 0;
			backgroundCam.transform.parent = toAdjustCam.transform;
		}
	}
}
