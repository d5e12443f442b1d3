using System.Collections.Generic;
using System.Drawing;

namespace BelneVan
{
    /// <summary>
    /// The languages of the language menu: codes, names and flags in parallel lists. A language
    /// other than English reads its texts from Languages\CODE.txt.
    /// </summary>
    public static class frmLanguage
    {
        public static List<string> LangCodes = new List<string> { "en", "de" };
        public static List<string> LangDesc = new List<string> { "English", "Deutsch" };
        public static List<Image> LangImg = new List<Image> { new Bitmap(16, 16), new Bitmap(16, 16) };
    }
}
