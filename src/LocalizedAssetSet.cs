/*
 * Holds one language's strings and textures behind read-only properties, and its language field
 * names the slot it fills when LocalizedAssets gathers the sets.
 */
using UnityEngine;

public class LocalizedAssetSet : MyMonoBehaviour {

	public LocalizationController.SupportedLanguages language;
    public string[] strings;
	public Texture2D[] textures;
    public string[] Strings {
        get { return strings; }
    }
    public Texture2D[] Textures {
        get { return textures; }
    }

	public override void StartMe ()
	{

	}
	
	public override void UpdateMe()
	{
		
	}
	
	public override void RenderMe(float sizefactor)
	{
		
	}
}
