using UnityEngine;

public class Utils : MonoBehaviour 
{

    public static Vector3 ConvertToUnity(Vector3 worldPosition)
    {        
        // Divides by 10 to convert sensor units into scene units, then flips y to change the axis
        // direction. For example, (100, 50, 300) becomes (10, -5, 30).
        Vector3 result = worldPosition;

        // Change real sense to unity pixels        
        result /= 10;

        // Switch to right orientation
        result.y = -result.y;

        return result;
    }
	/// <summary>
	/// Scales and inverts x axis.
	/// </summary>
	/// <returns>Vector2 x: screenWidth - (pt.x*ratio_x) y:(pt.y*ratio_y)</returns>
	/// <param name="pt">Point to be converted</param>
	public static Vector2 ConvertToScreenRatio(Vector2 pt)
	{
		// Scales from a 640x480 image to the screen and mirrors x. For example, on a 1280 screen,
		// x 100 becomes 1280 - 200 = 1080.
		var ratio_x = Screen.width/640f;
		var ratio_y = Screen.height/480f;
		return new Vector2(Screen.width - (pt.x*ratio_x),pt.y*ratio_y);
	}
}
