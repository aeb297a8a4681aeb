/// <summary>
/// Declares two texture keys and three string keys for the stage state's localized assets.
/// </summary>
public class StageState_LocalizedAssets : LocalizedAssets
{
    public enum TextureKeys
    {
        DUMMY_TEXTURE_0,

        DUMMY_TEXTURE_1
    }

    public enum StringKeys
    {
        DUMMY_STRING_0,

        DUMMY_STRING_1,

        DUMMY_STRING_2
    }
}
