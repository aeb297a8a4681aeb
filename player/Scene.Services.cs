// Localization in the scene: the legacy LocalizedAssetSet objects with their per-state strings, the I2 language
// buttons and developer keys, and the intro labels that IntroClipLocalizationFix moves. The legacy strings come
// in English (the fallback) and German, the second language of the term table.
using System;
using System.Linq;
using I2.Loc;
using UnityEngine;
using Language = LocalizationController.SupportedLanguages;

public static partial class Scene
{
    /// <summary>LocalizationController.assets: one slot per SupportedLanguages value; a slot left empty falls back to English.</summary>
    static void Localization(LocalizationController l)
    {
        l.assets = new LocalizedAssetSet[Enum.GetValues(typeof(Language)).Length];
        l.assets[(int)Language.ENGLISH_US] = AssetSet(l.transform, Language.ENGLISH_US,
            "MOD SHOP", "CANCEL", "CONFIRM", "TOTAL", "RACE", "BUY MODULE", "DO THIS", "NO", "YES", "MODULE NOT AVAILABLE",
            "DO YOU WANT TO BUY IT?", "OK", "NOT ENOUGH STUDS", "YOU NEED", "MORE STUDS", "MISSING MODULE", "ADD A NEW MODULE",
            "GREAT!", "ROTATE THE HOVERCRAFT", "INCOMING RACER", "DO YOU WANT TO QUIT?", "PIT STOP", "WELCOME TO THE PIT STOP",
            "REPLACE A MODULE", "KEEP AN EYE ON THE TIMER", "DON'T MISS YOUR CHANCE");
        l.assets[(int)Language.GERMAN] = AssetSet(l.transform, Language.GERMAN,
            "MODULSHOP", "ABBRECHEN", "BESTÄTIGEN", "GESAMT", "RENNEN", "MODUL KAUFEN", "MACH DAS", "NEIN", "JA", "MODUL NICHT VERFÜGBAR",
            "MÖCHTEST DU ES KAUFEN?", "OK", "NICHT GENUG NOPPEN", "DU BRAUCHST", "NOCH MEHR NOPPEN", "MODUL FEHLT", "FÜGE EIN NEUES MODUL HINZU",
            "KLASSE!", "DREHE DAS HOVERCRAFT", "EIN RENNFAHRER KOMMT", "MÖCHTEST DU AUFHÖREN?", "BOXENSTOPP", "WILLKOMMEN IM BOXENSTOPP",
            "ERSETZE EIN MODUL", "ACHTE AUF DIE ZEIT", "VERPASSE DEINE CHANCE NICHT");
    }

    /// <summary>A state's LocalizedAssetSet children; of the states' keys only the first instructions' are read.</summary>
    static void LocalizedAssetSets(LocalizedAssets assets)
    {
        if (!(assets is FirstInstruction_LocalizedAssets)) return;
        AssetSet(assets.transform, Language.ENGLISH_US, "RAISE YOUR RIGHT HAND", "RAISE YOUR LEFT HAND", "RAISE YOUR HAND",
            "SELECT THE ITEM", "NICE!", "ALRIGHT!", "REACH FOR IT", "GREAT!", "LEAN RIGHT", "LEAN LEFT", "AWESOME!", "COMPLETED!",
            "GOOD JOB!", "GRAB IT");
        AssetSet(assets.transform, Language.GERMAN, "HEB DEINE RECHTE HAND", "HEB DEINE LINKE HAND", "HEB DEINE HAND",
            "WÄHLE DAS TEIL", "SCHÖN!", "PRIMA!", "GREIF DANACH", "KLASSE!", "NACH RECHTS LEHNEN", "NACH LINKS LEHNEN", "SUPER!",
            "GESCHAFFT!", "GUT GEMACHT!", "GREIF ZU");
    }

    static LocalizedAssetSet AssetSet(Transform parent, Language language, params string[] strings)
    {
        return Make<LocalizedAssetSet>(language.ToString(), parent, s =>
        {
            s.language = language;
            s.strings = strings;
            s.textures = new Texture2D[0];
        });
    }

    /// <summary>I2 SetLanguage buttons for the languages that the term table holds texts in.</summary>
    static void LanguageButtons(Transform parent)
    {
        foreach (var language in new[] { "English (United States)", "German (Germany)" })
            Make<SetLanguage>(language, parent, s => s._Language = language).gameObject.AddComponent<BoxCollider>();
    }

    /// <summary>The intro slides' ten labels, which IntroClipLocalizationFix moves for Chinese, Korean and Japanese.</summary>
    static void IntroLabels(NGUISlideshow show)
    {
        show.gameObject.AddComponent<IntroClipLocalizationFix>().Label = Enumerable.Range(0, 10)
            .Select(i => Make<UILabel>("Label" + i, show.slides[i % show.slides.Length])).ToArray();
    }
}
