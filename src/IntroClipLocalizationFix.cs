/*
 * Adjusts the intro clip's NGUI labels for languages whose text needs a different layout. Start
 * reads the current language once and moves the chosen labels vertically, keeping their x and z.
 * Chinese (Simplified) gets one layout, Korean and Japanese share another, and every other
 * language is left as laid out. Because this runs only at Start, a later language change does not
 * move the labels again.
 */
using UnityEngine;

public class IntroClipLocalizationFix : MonoBehaviour
{

    public UILabel[] Label = new UILabel[3];

    /// <summary>
    /// Label must hold at least seven entries for the Chinese branch and ten for the Korean or
    /// Japanese branch.
    /// </summary>
    private void Start () 
	{
		string language = I2.Loc.LocalizationManager.CurrentLanguage;
		// For Chinese, the first label also gets wider character spacing and a 24-point font.
		if(language == "Chinese (Simplified)")
		{
			Label[0].spacingX = 4;
			Label[0].fontSize = 24; 
			// Each assignment rebuilds localPosition with only y replaced, e.g. (10, 0, 0) becomes
			// (10, 295, 0).
			Label[1].transform.localPosition = new Vector3(Label[1].transform.localPosition.x, 295, Label[1].transform.localPosition.z);
			
			Label[5].transform.localPosition = new Vector3(Label[5].transform.localPosition.x, 265, Label[5].transform.localPosition.z);
			Label[6].transform.localPosition = new Vector3(Label[6].transform.localPosition.x, -243, Label[6].transform.localPosition.z);
		}
		
		
		
		// Labels 5 and 6 get the same y values here as in the Chinese branch.
		if(language == "Korean" || language == "Japanese")
		{
			Label[2].transform.localPosition = new Vector3(Label[2].transform.localPosition.x, -294, Label[2].transform.localPosition.z);
			
			Label[3].transform.localPosition = new Vector3(Label[3].transform.localPosition.x, 294, Label[3].transform.localPosition.z);
			Label[4].transform.localPosition = new Vector3(Label[4].transform.localPosition.x, 213, Label[4].transform.localPosition.z);
			
			Label[5].transform.localPosition = new Vector3(Label[5].transform.localPosition.x, 265, Label[5].transform.localPosition.z);
			Label[6].transform.localPosition = new Vector3(Label[6].transform.localPosition.x, -243, Label[6].transform.localPosition.z);
			
			Label[7].transform.localPosition = new Vector3(Label[7].transform.localPosition.x, 290, Label[7].transform.localPosition.z);
			Label[8].transform.localPosition = new Vector3(Label[8].transform.localPosition.x, 276, Label[8].transform.localPosition.z);
			Label[9].transform.localPosition = new Vector3(Label[9].transform.localPosition.x, -304, Label[9].transform.localPosition.z);
		}
	}

    private void Update()
    {

    }
}
