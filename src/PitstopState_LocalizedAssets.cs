/*
 * Declares the key enums for the pitstop state's localized strings and textures, on top of
 * LocalizedAssets.
 */
using UnityEngine;
using I2.Loc;

public class PitstopState_LocalizedAssets : LocalizedAssets 
{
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
