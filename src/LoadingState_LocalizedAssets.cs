/// <summary>
/// Key enums for the loading state's localized assets: three string keys (0 to 2) and two texture
/// keys (0 to 1).
/// </summary>
public class LoadingState_LocalizedAssets : LocalizedAssets
{
    public enum StringKeys
    {
        DUMMY_STRING_0,
        DUMMY_STRING_1,
        DUMMY_STRING_2
    };

    public enum TextureKeys
    {
        DUMMY_TEXTURE_0,
        DUMMY_TEXTURE_1
    };
}
