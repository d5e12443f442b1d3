using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using BelneVan;
using BelneVan.Properties;

namespace App.Common
{
    /// <summary>
    /// Asks the update server named by the UpdateCheckUrl setting for the newest version, a plain
    /// version text such as "1.2.0.0", and compares it with this program's version.
    /// </summary>
    internal static class UpdateHelper
    {
        /// <summary>
        /// A silent check in the background at start: only a newer version is announced.
        /// </summary>
        public static void InitializeCheckVersion()
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                string message = GetUpdateMessage(true);
                if (message != null && frmMain.Instance != null)
                    frmMain.Instance.BeginInvoke((MethodInvoker)delegate { AppHelper.ShowMessage(message); });
            });
        }

        /// <summary>
        /// With silent false, as from the Help menu, "up to date" and a failed check are shown too.
        /// </summary>
        public static void CheckVersion(bool silent)
        {
            string message = GetUpdateMessage(silent);
            if (message != null)
                AppHelper.ShowMessage(message);
        }

        static string GetUpdateMessage(bool silent)
        {
            try
            {
                string latest;
                using (WebClient client = new WebClient())
                    latest = client.DownloadString(Settings.Default.UpdateCheckUrl).Trim();
                if (new Version(latest) > typeof(UpdateHelper).Assembly.GetName().Version)
                    return Localizer.Translate("A new version is available: ") + latest;
                return silent ? null : Localizer.Translate("You have the latest version.");
            }
            catch (Exception ex)
            {
                return silent ? null : Localizer.Translate("Could not check for updates: ") + ex.Message;
            }
        }
    }
}
