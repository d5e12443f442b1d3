using System.Diagnostics;
using System.Web;

namespace App.Common
{
    /// <summary>
    /// The share drop-down: each item opens a page that shares the program's homepage. Pages are
    /// opened through explorer.exe, which hands a web address to the default browser.
    /// </summary>
    internal static class MenuActions
    {
        static string Homepage { get { return HttpUtility.UrlEncode(AppHelper.ErrorTitle); } }

        public static void ShowAbout() { OpenUrl("https://www.facebook.com/sharer/sharer.php?u=" + Homepage); }

        public static void ShowHelp() { OpenUrl("https://twitter.com/intent/tweet?url=" + Homepage); }

        public static void ShowChangelog() { OpenUrl("https://plus.google.com/share?url=" + Homepage); }

        public static void ShowLicense() { OpenUrl("https://www.linkedin.com/shareArticle?url=" + Homepage); }

        public static void ShowCredits() { OpenUrl("mailto:?subject=" + HttpUtility.UrlPathEncode(AppHelper.MessageTitle) + "&body=" + Homepage); }

        public static void OpenUrl(string url)
        {
            Process.Start("explorer.exe", "\"" + url + "\"");
        }
    }
}
