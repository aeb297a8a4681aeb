/*
 * String and texture key enums for the warehouse state's localized assets.
 */
using UnityEngine;

public class WarehouseState_LocalizedAssets : LocalizedAssets {

	public enum StringKeys
	{
		DUMMY_STRING_0,
		DUMMY_STRING_1,
		DUMMY_STRING_2,

	}

	public enum TextureKeys {
		DUMMY_TEXTURE_0,
		DUMMY_TEXTURE_1,
	}
}
