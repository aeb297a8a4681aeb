// Stand-in for I2 Localization's LocalizationManager (a localization library): reads the languages
// and terms from the project's term table (src/I2/Loc/Languages.csv, copied to the output folder as
// I2/Loc/Languages.csv). The table is ';'-separated without quoting: a header row "Term;<language>..."
// and one row per term with its text in each language.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> languages;
        private static Dictionary<string, string[]> terms;
        private static string currentLanguage;

        // The first language of the table until another known language is set.
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return currentLanguage;
            }
            set
            {
                string language = FindLanguage(value, true);
                if (language != null)
                {
                    currentLanguage = language;
                }
            }
        }

        // With allowDiscardingRegion, "English (Canada)" also matches "English (United States)".
        public static bool HasLanguage(string language, bool allowDiscardingRegion)
        {
            return FindLanguage(language, allowDiscardingRegion) != null;
        }

        // The current language's text, else the first language's text, or null for an unknown term.
        public static string GetTermTranslation(string term)
        {
            Load();
            string[] texts;
            if (term == null || !terms.TryGetValue(term, out texts))
            {
                return null;
            }
            int index = languages.IndexOf(currentLanguage);
            if (index >= 0 && index < texts.Length && texts[index] != "")
            {
                return texts[index];
            }
            return texts.Length > 0 ? texts[0] : null;
        }

        private static string FindLanguage(string language, bool allowDiscardingRegion)
        {
            Load();
            if (language == null)
            {
                return null;
            }
            if (languages.Contains(language))
            {
                return language;
            }
            if (allowDiscardingRegion)
            {
                string baseName = WithoutRegion(language);
                foreach (string known in languages)
                {
                    if (WithoutRegion(known) == baseName)
                    {
                        return known;
                    }
                }
            }
            return null;
        }

        private static string WithoutRegion(string language)
        {
            int open = language.IndexOf('(');
            return (open < 0 ? language : language.Substring(0, open)).Trim();
        }

        private static void Load()
        {
            if (terms != null)
            {
                return;
            }
            string path = Path.Combine(AppContext.BaseDirectory, "I2", "Loc", "Languages.csv");
            string[] lines = File.ReadAllLines(path);
            var table = new Dictionary<string, string[]>();
            languages = new List<string>();
            string[] header = lines[0].Split(';');
            for (int i = 1; i < header.Length; i++)
            {
                languages.Add(header[i]);
            }
            for (int l = 1; l < lines.Length; l++)
            {
                if (lines[l] == "")
                {
                    continue;
                }
                string[] cells = lines[l].Split(';');
                string[] texts = new string[cells.Length - 1];
                Array.Copy(cells, 1, texts, 0, texts.Length);
                table[cells[0]] = texts;
            }
            currentLanguage = languages.Count > 0 ? languages[0] : null;
            terms = table;
        }
    }
}
