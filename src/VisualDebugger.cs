using UnityEngine;


/// <summary>
/// Every object with this script can be easily seen as a 2D Screen box and eazily debugged as 3D object.
/// </summary>
public class VisualDebugger : MonoBehaviour {

	/// <summary>
	/// Time to debug the game object
	/// </summary>
	private float startTime;

	/// <summary>
	/// The time it should be shown in the screen.
	/// </summary>
	public float numberOfSeconds;
	/// <summary>
	/// Is the 2D coords position in screen for viszualizing.
	/// </summary>
	public Vector2 screenCoords;

	/// <summary>
	/// Color of visual debugger.
	/// </summary>
	public Color color;

	/// <summary>
	/// Is it valids still using.
	/// </summary>
	public bool isValid = true;

	/// <summary>
	/// Creates the visual debugger class and assigns it to a GameObject.
	/// </summary>
	/// <returns>The created component.</returns>
	/// <param name="where">Where.</param>
	/// <param name="numberOfSeconds">Number of seconds.</param>
	/// <param name="screenCoords">Screen coords.</param>
	public static VisualDebugger CreateComponent(GameObject where, float numberOfSeconds, Vector2 screenCoords)
	{
		// Adds a new component on each call; several can be stacked on one object.
		VisualDebugger debugger = where.AddComponent<VisualDebugger>();

		debugger.numberOfSeconds = numberOfSeconds;
		debugger.screenCoords = screenCoords;

		return debugger;
	}

	/// <summary>
	/// Creates the visual debugger class and assigns it to a GameObject.
	/// </summary>
	/// <returns>The created component.</returns>
	/// <param name="where">Where.</param>
	/// <param name="numberOfSeconds">Number of seconds.</param>
	/// <param name="screenCoords">Screen coords.</param>
	/// <param name="color">Color to draw text.</param>
	public static VisualDebugger CreateComponent(GameObject where, float numberOfSeconds, Vector2 screenCoords, Color color)
	{
		VisualDebugger debugger = where.AddComponent<VisualDebugger>();
		
		debugger.numberOfSeconds = numberOfSeconds;
		debugger.screenCoords = screenCoords;
		debugger.color = color;
		
		return debugger;
	}

	private void Start()
	{
		startTime = Time.time;
	}

	void OnGUI()
	{
		if (isValid)
		{
			 GUIStyle style = new GUIStyle();
			 {
	 					Texture2D tex = new Texture2D(1, 1);
	 					tex.SetPixel (0, 0, color);
	 					tex.Apply ();
	 					style.normal.background = tex;
			 }
             
            
			GUI.Box(new Rect(screenCoords.x, screenCoords.y, 3, 3), GUIContent.none, style );
			// The texture is made anew on each call, so it is freed once drawn.
			Destroy(style.normal.background);

            // A duration of 0 draws the box exactly once and then removes the component.
            if (numberOfSeconds == 0)
            {
                Destroy(this);
            }
		}
	}

	private void Update()
	{
		// After the set number of seconds, the box stops drawing and the component removes itself.
		if (Time.time > startTime + numberOfSeconds)
		{
			isValid = false;
			Destroy(this);
		}
	}
}
