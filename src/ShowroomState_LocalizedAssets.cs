/*
 * Declares the string and texture key enums for the showroom's localized assets.
 */
using UnityEngine;

public class ShowroomState_LocalizedAssets : LocalizedAssets {
	public enum StringKeys {
		DUMMY_STRING_0,
		DUMMY_STRING_1,
		DUMMY_STRING_2
	}
	public enum TextureKeys {
		DUMMY_TEXTURE_0,
		DUMMY_TEXTURE_1
	}
}
