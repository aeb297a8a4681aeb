/*
 * Declares key enums for the race state's localized strings and textures, built on
 * LocalizedAssets.
 */
using UnityEngine;

public class RaceState_LocalizedAssets : LocalizedAssets {

	//strings here..
	
	
	public enum StringKeys {
		DUMMY_STRING_0,
		DUMMY_STRING_1,
		DUMMY_STRING_2
	};
	
	//textures here..
	
	public enum TextureKeys {
		DUMMY_TEXTURE_0,
		DUMMY_TEXTURE_1
	};
	
	
	
}
