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
        static string Homepage { get { return HttpUtility.UrlEncode(AppHelper.HomepageUrl); } }

        public static void ShareOnFacebook() { OpenUrl("https://www.facebook.com/sharer/sharer.php?u=" + Homepage); }

        public static void ShareOnTwitter() { OpenUrl("https://twitter.com/intent/tweet?url=" + Homepage); }

        public static void ShareOnGooglePlus() { OpenUrl("https://plus.google.com/share?url=" + Homepage); }

        public static void ShareOnLinkedIn() { OpenUrl("https://www.linkedin.com/shareArticle?url=" + Homepage); }

        public static void ShareByMail() { OpenUrl("mailto:?subject=" + HttpUtility.UrlPathEncode(AppHelper.MessageTitle) + "&body=" + Homepage); }

        public static void OpenUrl(string url)
        {
            Process.Start("explorer.exe", "\"" + url + "\"");
        }
    }
}
