using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug HUD: camera images, head and pointer markers, and update-rate statistics.
/// </summary>
public class RealSenseDebugger: Singleton<RealSenseDebugger> {
    /// <summary>
    /// Is this component up and running
    /// </summary>
    public bool IsStarted { get;private set; }

    #region image showing variables
    /// <summary>
    /// It displays or not the depth image in debug mode
    /// </summary>
    public bool showDepthImage;
    /// <summary>
    /// Is this component displaying the color image?
    /// </summary>
    public bool showColorImage;
    /// <summary>
    /// Image data used from real sense toolkit
    /// </summary>
    internal PXCMImage.ImageData depthImageData;
    /// <summary>
    /// Image data used from real sense toolkit
    /// </summary>
    internal PXCMImage.ImageData colorImageData;
    /// <summary>
    /// Did the depthImageData information returned? Is it active
    /// </summary>
    private bool newDepthImageAvailableFromCamera;
    /// <summary>
    /// Did the colorImageData information returned? Is it active
    /// </summary>
    private bool newColorImageAvailableFromCamera;

    /// <summary>
    /// Depth image
    /// </summary>
    private Texture2D depthImage;
    /// <summary>
    /// Color image
    /// </summary>
    private Texture2D colorImage;

    /// <summary>
    /// Update frames called per sec
    /// </summary>
    private float updateFPS;
    /// <summary>
    /// Both start at 0; a minimum of 0 means none yet, so the first update sets it.
    /// </summary>
    private float minUpdateFPS;
    private float maxUpdateFPS;
    
    /////////////
    private float frameCount = 0;
    private float dt = 0.0f;
    private float fps = 0.0f;
    /// <summary>
    /// The average below is recomputed about four times per second.
    /// </summary>
    private float updateRate = 4.0f;  // 4 updates per sec.
    #endregion

    public bool showHandsData;
    public bool showMimicData;

    /// <summary>
    /// This variable is egth is this application is going to show or not the finger tracking data
    /// </summary>
    public bool showHandsOnScreen;


    public bool showFaceData;

    #region output variables
    
    string handsOutput;
    List<string> faceOutput;

    /// <summary>
    /// Hands icons to be displayed on screen
    /// </summary>
    List<GameObject> handsGeometries;

    bool isUpdating;

    #endregion

    public override void StartMe ()
    {
        IsStarted = true;    
    }

    /// <summary>
    /// Update the texture based on the new available results.
    /// </summary>
    public override void UpdateMe ()
    {
        // Texture changes only reach the GPU on Apply, so it runs once per new frame and not on
        // every pixel write.
        if(newDepthImageAvailableFromCamera){
            depthImage.Apply();
            newDepthImageAvailableFromCamera = false;
        }
        if(newColorImageAvailableFromCamera){
            colorImage.Apply();
            newColorImageAvailableFromCamera = false;
        }

        //Calculate the FPS for updates
        updateFPS = 1 / Time.deltaTime;
        // Time.deltaTime is in seconds, so 1/deltaTime is frames per second. For example, 0.02 s
        // gives 50.
        minUpdateFPS = updateFPS < minUpdateFPS || minUpdateFPS == 0 ? updateFPS : minUpdateFPS;
        maxUpdateFPS = updateFPS > maxUpdateFPS ? updateFPS : maxUpdateFPS;


        /////////////////////
        ///average FPS
        frameCount++;
        dt += Time.deltaTime;
        if ( dt > 1.0f/updateRate )
        {
            // Averages over the window, then subtracts one interval instead of resetting, so any
            // leftover time carries over. For example, 5 frames in 0.3 s gives about 16.7.
            fps = frameCount / dt ;
            frameCount = 0;
            // frameCount is reset, but dt keeps its overshoot past 0.25 s.
            dt -= 1.0f/updateRate;
        }            
    }

    public override void RenderMe (float sizefactor)
	{
	}

    public void StopMe()
    {
        IsStarted = false;    
    }

	private void OnGUI()
	{
		if(IsStarted)
		{
			if(showMimicData)
			{
				{
                
					// A new 1x1 texture is created on every OnGUI call, which Unity can call
					// several times per frame, so each is freed at the end of its call.
					Texture2D solid_black = new Texture2D (1, 1);
					solid_black.SetPixel (0, 0, Color.black);
					solid_black.Apply ();
					GUIStyle MimicString = new GUIStyle ();
					MimicString.normal.background = solid_black;
					MimicString.normal.textColor = Color.blue;
					Destroy(solid_black);
				}
			}

			if(showFaceData){
                Vector2 faceVectorPosition;
                faceVectorPosition = Singleton<InputController>.Instance.RelativeHeadPosition;
				{
					Texture2D solid_red = new Texture2D (1, 1);
					solid_red.SetPixel (0, 0, Color.red);
					solid_red.Apply ();
					GUIStyle faceStyle = new GUIStyle ();
					faceStyle.normal.background = solid_red;
					faceStyle.normal.textColor = Color.blue;
					
					// Only x follows the head; the marker stays at half screen height.
					GUI.Box(new Rect(faceVectorPosition.x * Screen.width, Screen.height/2, 30, 30), "head", faceStyle);
					Destroy(solid_red);
				}
			}
			
			if(showHandsData)
			{		
                Vector2 rightHandLocation;
                rightHandLocation = Singleton<InputController>.Instance.RelativeMousePosition;
				
                {
					Texture2D solid_mouse = new Texture2D(1, 1);
					Color c;
					if(Singleton<InputController>.Instance.isMouseDown)
					{
							c = Color.red;
					}else
					{
							c = Color.cyan;
					}
					solid_mouse.SetPixel(0, 0, c);
					solid_mouse.Apply ();

					GUIStyle rightJointStyle = new GUIStyle ();
					rightJointStyle.normal.background = solid_mouse;
					rightJointStyle.normal.textColor = Color.blue;
					
					Color d;

					if(Singleton<InputController>.Instance.isMouseDown)
					{
						d = Color.red;
					}else
					{
						d = Color.yellow;
					}
					Texture2D wristColor = new Texture2D(1, 1);
					wristColor.SetPixel (0, 0, d);
					wristColor.Apply ();
					GUIStyle wristStyle = new GUIStyle ();
					wristStyle.normal.background = wristColor;
					wristStyle.normal.textColor = Color.blue;

					// Flips y, because GUI coordinates grow downward while relative positions grow
					// upward.
					GUI.Box(new Rect(rightHandLocation.x * Screen.width, Screen.height - rightHandLocation.y * Screen.height, 30, 30), "right joint center", wristStyle);


					Texture2D solid_black = new Texture2D(1, 1);
					solid_black.SetPixel (0, 0, Color.black);
					solid_black.Apply ();
					GUIStyle mimicString = new GUIStyle ();
					mimicString.normal.background = solid_black;
					mimicString.normal.textColor = Color.blue;
					Destroy(solid_mouse);
					Destroy(wristColor);
					Destroy(solid_black);
				}
			}

			if(showDepthImage && depthImage != null)
			{
				// rotate 180
                Vector2 coords = new Vector2((0.0f + Screen.width * 0.5f), (0.0f + Screen.height * 0.5f));
				// Rotates the GUI around the screen centre, so the image drawn at the top left
				// lands flipped at the bottom right.
				GUIUtility.RotateAroundPivot(180, coords );
				
                GUI.Label(new Rect(0, 0, depthImage.width/2, depthImage.height/2), depthImage);
				
				//This line should be in the end of every rotation; End of rotation
				//can be used to place drawings like text labels.
				GUI.matrix =  Matrix4x4.identity;
			}

			if(showColorImage && colorImage != null)
            {
                // rotate 180
				Vector2 coords = new Vector2((0.0f + Screen.width * 0.5f), (0.0f + Screen.height * 0.5f));
				GUIUtility.RotateAroundPivot(180f, coords);

				GUI.Label(new Rect(0, 0, colorImage.width / 2, colorImage.height / 2), colorImage);
                
				//This line should be in the end of every rotation; End of rotation
                //can be used to place drawings like text labels.
				GUI.matrix =  Matrix4x4.identity;
			}
			
			#region DEBUG INFO HUD
            //////// Debug Info
			{
				GUIStyle debugInfoStyle = new GUIStyle ();
				debugInfoStyle.normal.textColor = Color.red;
				
				GUI.Label(new Rect(20,Screen.height-20,100,20), "update FPS: :" + updateFPS, debugInfoStyle);
				GUI.Label(new Rect(20,Screen.height-40,100,20), "min update FPS: :" + minUpdateFPS, debugInfoStyle);
				GUI.Label(new Rect(20,Screen.height-60,100,20), "max update FPS: :" + maxUpdateFPS, debugInfoStyle);
				GUI.Label(new Rect(20,Screen.height-80,100,20), "average update FPS: :" +fps, debugInfoStyle);
				
			}
			#endregion
		}
	}
}
