/*
 * Picks a display language from the system culture at start and serves strings and textures from
 * per-language asset sets, falling back to the first set. The assets array is indexed by the
 * integer value of SupportedLanguages, so entry 0 must be the ENGLISH_US set for the fallback to
 * give English.
 */
using System;
using I2.Loc;
using UnityEngine;

public class LocalizationController : Singleton<LocalizationController>
{
	public SupportedLanguages language;
	public LocalizedAssetSet[] assets;

	/// <summary>
	/// Declaration order fixes each language's index into assets, so reordering or inserting
	/// members shifts every lookup.
	/// </summary>
	public enum SupportedLanguages {
		ENGLISH_US,
		CHINESE_TRADITIONAL,
		CHINESE_SIMPLIFIED,
		JAPANESE,
		SPANISH,
		ENGLISH_UK,
		FRENCH,
		ITALIAN,
		GERMAN,
		PORTUGESE,
		KOREAN,
        RUSSIAN,
        DUTCH,
    };
    public enum StringKeys{
		MODSHOP,
		CANCEL,
		CONFIRM,
		TOTAL,
		RACE,
		BUYMOD,
		DOTHIS,
		NO,
		YES,
		MODNA,
        YNPUR,
        OK,
        INSUFSTUDS,
        YOUNEED,
        MORESTUDS,
        MISSINGMOD,
        ADDNEW,
        GREAT,
        ROTATEHOVER,
        INCOMRACER,
        WANTTOQUIT,
        PITSTOP,
        WELCOMEPITSTOP,
        REPLACEMOD,
        KEEPEYETIMER,
        MISSCHANCE
	};

	public override void StartMe ()
	{
        language = SupportedLanguages.ENGLISH_US;
        // Culture names such as de-DE or zh-TW are matched by substring in the order below, and
        // the first hit wins. For example en-GB gives ENGLISH_UK and zh-Hant-TW gives
        // CHINESE_TRADITIONAL, while an empty name or one that matches nothing keeps ENGLISH_US.
        var lang = System.Globalization.CultureInfo.CurrentCulture.Name;
        if (lang.Contains("de")) {
            language = SupportedLanguages.GERMAN;
        } else if (lang.Contains("en")) {
            if (lang.Contains("GB")) {
                language = SupportedLanguages.ENGLISH_UK;
            } else {
                language = SupportedLanguages.ENGLISH_US;
            }
        } else if (lang.Contains("zh")) {
            if (lang.Contains("CHT") || lang.Contains("TW") || lang.Contains("HK") || lang.Contains("MO") || lang.Contains("Hant")) {
                language = SupportedLanguages.CHINESE_TRADITIONAL;
            } else {
                language = SupportedLanguages.CHINESE_SIMPLIFIED;
            }
        } else if (lang.Contains("fr")) {
            language = SupportedLanguages.FRENCH;
        } else if (lang.Contains("it")) {
            language = SupportedLanguages.ITALIAN;
        } else if (lang.Contains("es")) {
            language = SupportedLanguages.SPANISH;
        } else if (lang.Contains("ja")) {
            language = SupportedLanguages.JAPANESE;
        } else if (lang.Contains("pt")) {
            language = SupportedLanguages.PORTUGESE;
        } else if (lang.Contains("ko")) {
            language = SupportedLanguages.KOREAN;
        } else if (lang.Contains("ru")) {
            language = SupportedLanguages.RUSSIAN;
        } else if (lang.Contains("nl")) {
            language = SupportedLanguages.DUTCH;
        }

        // The I2 localization manager is set to US English whenever that language exists,
        // regardless of the language chosen above.
        var currentLanguage = "English (United States)";
        if (LocalizationManager.HasLanguage(currentLanguage, true)) {
            LocalizationManager.CurrentLanguage = currentLanguage;
        }
    }
	
	/// <summary>
	/// Any exception, such as a missing set or a key past the end of its strings, is caught and
	/// logged, and then the set at index 0 is tried. If that also fails the result is an empty
	/// string. Example: GERMAN is index 8, so with only five sets the first lookup throws and the
	/// index 0 string is returned.
	/// </summary>
	public string getLocalizedString( int key ){
		try{
			return assets[(int)language].Strings[key];
		}
		catch(Exception){
			print ("no localized version of string available");
		}
        try {
            return assets[0].Strings[key];
        } catch (Exception) {
            print("no english fallback version of string available");
        }
        return string.Empty;
	}

    public Texture2D getLocalizedTexture(int key)
    {
        try
        {
            // Reads language through Instance rather than this object's field, and returns null
            // when both lookups fail.
            return assets[(int)Instance.language].Textures[key];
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
	
	public override void UpdateMe()
	{
		
	}
	
	public override void RenderMe(float sizefactor)
	{
		
	}
}
