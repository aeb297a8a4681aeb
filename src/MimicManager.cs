using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Holds the landmark positions, indexed by the numbers in the table below, and mouth open/closed
/// thresholds.
/// </summary>
public class MimicManager : Singleton<MimicManager> {
   
    	// Eye and face landmarks:
		/*0	Right eye right corner
		1	Right eye left corner
		2	Left eye right corner
		3	Left eye left corner
		4	Right eye upper boundary
		5	Right eye lower boundary
		6	Left eye upper boundary
		7	Left eye lower boundary
		8	Left eyebrow left corner
		9	Left eyebrow right corner
		10	Right eyebrow left corner
		11	Right eyebrow right corner
		12	Left eyebrow upper middle boundary
		13	Right eyebrow upper middle boundary
		14	Right side face boundary
		15	Left side face boundary
		16	Lower nose boundary
		17	Upper left center of nose
		18	Upper right center of nose
		19	Lower left center of nose
		20	Lower right center of nose
		21	Outer left corner of nose
		22	Outer right corner of nose
		23	Middle left corner of nose
		24	Middle right corner of nose
		25	Outer left corner of mouth
		26	Outer right corner of mouth
		27	Center point between vermilion and outer boundary of upper lip
		28	Center point between vermilion and outer boundary of lower lip
		29	Lower face boundary
		30	Upper left cheekbone area
		31	Upper right cheekbone area
		32	Middle mouth
		33	Mimic Mouth Horizontal Left
		34	Inner Upper Mouth Left
		35	Upper Mouth Lips Middle Left
		36	Inner Upper Mouth Right
		37	Upper Mouth Lips Middle Right
		38	Upper Right Border
		39	Mimic Mouth Horizontal Right
		40	Middle inner mouth lips bottom and upper border
		41	Right inner mouth lip
		42	Bellow Right Lip
		43	Low Right´s Lip´s Border
		44	Lower Right Border
		45	Low bottom left inner mouth
		46	Low Bottom right inner mouth
		47	Middle Bottom Upper Lip Mouth Point
		48	Low Right Inner Mouth 2.
		49	Middle Bottom Upper Lip Mouth Point
		50	Upper Left´s Lip´s Border
		51	Mimic Mouth Vertical Top
		52	Top Right Border
		53	Bottom Left Top Border
		54	Left inner mouth lip
		55	Top Left Border
		56	Bottom Right Top Border
		57	Upper Left Border
		58	Upper Right Border
		59	Left inner mouth Lip 2
		60	Upper Lip Center Border
		61	Lower Right Border
		62	Up Right´s Lip´s Border
		63	Upper Left´s Lip´s Border
		64	Upper Left Border
		65	Low bottom left inner mouth 2
		66	Bottom lip lower border
		67	Right Scaling Reference
		68	Left Scaling Reference
		69	Vertical Scaling Bottom Reference
		70	Vertical Scaling Top Reference
		71	Middle Bottom Upper Lip Mouth Point
		72	Middle Top Lower Lip Mouth Point*/

    public List<Vector3> landmarksWorldPosition = new List<Vector3>();
    public List<Vector2> landmarksImagePosition = new List<Vector2>();

	public float mouthOpenedDistanceThreshold = 10.0f;
    public float mouthClosedDistanceThreshold = 2.0f;

	/// <summary>
	/// The enum values are indexes into the landmark lists, so they must match the table above.
	/// </summary>
	public enum LandmarkLabels
	{
		LeftMouthPoint = 33,
		RightMouthPoint = 39,
		MiddleBottomUpperLipMouthPoint = 47,
		MiddleTopLowerLipMouthPoint = 72,
	};

    public override void StartMe()
    {
    }

    public override void UpdateMe()
    {
    }

    /// <summary>
    /// The mouth counts as open when the inner lip gap reaches mouthOpenedDistanceThreshold. Lists
    /// shorter than 73 entries throw here.
    /// </summary>
    bool IsMouthOpened()
    {   
        float distanceBetweenMouthHeightPoints = Vector3.Distance(landmarksWorldPosition[(int)LandmarkLabels.MiddleTopLowerLipMouthPoint],
            landmarksWorldPosition[(int)LandmarkLabels.MiddleBottomUpperLipMouthPoint]);
        // Only the open threshold is used here; any gap below it returns false.
        if (distanceBetweenMouthHeightPoints >= mouthOpenedDistanceThreshold) 
        {
            return true;   
		}
        return false;
    }
    
    public override void RenderMe(float sizefactor)
    {
    }
    
}
