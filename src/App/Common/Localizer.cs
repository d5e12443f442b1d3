using System.Collections.Generic;

namespace App.Common
{
    /// <summary>
    /// Translates the program's English texts into the language that Localizer2 loaded. A text
    /// with no translation is returned as it is.
    /// </summary>
    internal static class Localizer
    {
        public static Dictionary<string, string> Translations = new Dictionary<string, string>();

        public static string Translate(string text)
        {
            string translated;
            return text != null && Translations.TryGetValue(text, out translated) ? translated : text;
        }

        /// <summary>
        /// The current language's text for an English developer string, as the combo boxes show
        /// it after Translate.
        /// </summary>
        public static string GetEnDevTextString(string text)
        {
            return Translate(text);
        }
    }
}
