using System.IO;
using BelneVan.Properties;

namespace App.Common
{
    internal static class Localizer2
    {
        /// <summary>
        /// Loads Languages\CODE.txt (lines of "English text=translation") for the language in the
        /// settings. English, or a language without a file, has no translations.
        /// </summary>
        public static void LoadLanguage()
        {
            Localizer.Translations.Clear();
            string file = AppHelper.AppDataPath + @"Languages\" + Settings.Default.Language + ".txt";
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                int sep = line.IndexOf('=');
                if (sep > 0)
                    Localizer.Translations[line.Substring(0, sep)] = line.Substring(sep + 1);
            }
        }
    }
}
