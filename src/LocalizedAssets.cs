/*
 * Base for components that carry their own localized strings and textures. StartMe gathers the
 * LocalizedAssetSet components under this object into one slot per language, and the lookups read
 * the slot for the controller's current language, falling back to slot 0.
 */
using System;
using UnityEngine;

public abstract class LocalizedAssets : MyMonoBehaviour
{

    /// <summary>
    /// Stays null until StartMe runs, and lookups made before then throw inside the try blocks and
    /// return empty or null.
    /// </summary>
    private LocalizedAssetSet[] assets;

    public string getLocalizedString(int key) {
        try
        {
            return assets[(int)Singleton<LocalizationController>.Instance.language].Strings[key];
        }
        catch (Exception)
        {
            print("no localized version of string available");
        }
        try
        {
            return assets[0].Strings[key];
        }
        catch (Exception)
        {
            print("no english fallback version of string available");
        }
        return string.Empty;
    }

    public Texture2D getLocalizedTexture(int key) {
        try
        {
            return assets[(int)Singleton<LocalizationController>.Instance.language].Textures[key];
        }
        catch (Exception)
        {
            print("no localized version of texture available");
        }
        try
        {
            return assets[0].Textures[key];
        }
        catch (Exception)
        {
            print("no english fallback version of texture available");
        }
        return null;
    }

    public override void StartMe()
    {
        // Sized to the number of languages so every language value has a slot. Languages without a
        // set stay null, and when two sets name the same language the later one found replaces the
        // earlier. GetComponentsInChildren also searches this object itself and skips inactive
        // objects by default.
        assets = new LocalizedAssetSet[Enum.GetValues(typeof(LocalizationController.SupportedLanguages)).Length];
        LocalizedAssetSet[] components = GetComponentsInChildren<LocalizedAssetSet>();
        foreach (LocalizedAssetSet asset in components) {
            assets[(int)asset.language] = asset;
        }
    }

    public override void UpdateMe()
    {

    }

    public override void RenderMe(float sizefactor)
    {

    }
}
