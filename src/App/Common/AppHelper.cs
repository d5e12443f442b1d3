using System;
using System.IO;
using System.Windows.Forms;
using BelneVan;

namespace App.Common
{
    internal static class AppHelper
    {
        /// <summary>
        /// The window title.
        /// </summary>
        public static string MessageTitle = "Audio Converter";

        /// <summary>
        /// The tray icon's text.
        /// </summary>
        public static string TitleAndVersion = MessageTitle + " " + typeof(AppHelper).Assembly.GetName().Version;

        /// <summary>
        /// The homepage that the help menu opens. The product's own address is not known here, so
        /// this is a placeholder.
        /// </summary>
        public static string HomepageUrl = "https://www.example.com/";

        /// <summary>
        /// The help page that the link label opens (a placeholder, as above).
        /// </summary>
        public static string HelpUrl = "https://www.example.com/help";

        /// <summary>
        /// Each extension as ".*.ext", so that AddFolder's ".*" + ext and the playlist importer's
        /// plain ".ext" are both found by IndexOf.
        /// </summary>
        public static string SupportedExtensions = ".*.mp3;.*.wav;.*.flac;.*.ogg;.*.opus;.*.m4a;.*.aac;.*.wma;.*.ac3;.*.aiff;.*.mp2;.*.amr;.*.wv;.*.ape;.*.mka";

        /// <summary>
        /// The filter of the open-file dialogs.
        /// </summary>
        public static string AudioFileFilter = "Audio files|" + SupportedExtensions.Replace(".*.", "*.") + "|All files|*.*";

        /// <summary>
        /// The profile a conversion runs with.
        /// </summary>
        public static BelneVan.FormatSetting DefaultFormat = null;

        /// <summary>
        /// The program's own folder, where the profile file, settings and lists are kept.
        /// </summary>
        public static string AppDataPath
        {
            get
            {
                string path = AppDomain.CurrentDomain.BaseDirectory;
                if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    path += Path.DirectorySeparatorChar;
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool IsSupportedAudioFile(string file)
        {
            string ext = Path.GetExtension(file).ToLower();
            return ext != "" && (SupportedExtensions + ";").Contains(".*" + ext + ";");
        }

        /// <summary>
        /// A rooted folder path without wildcards or invalid characters.
        /// </summary>
        public static bool IsValidPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.IndexOf('*') >= 0 || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            return Path.IsPathRooted(path);
        }

        public static void ShowMessage(string message)
        {
            MessageBox.Show(message.Replace("<br />", Environment.NewLine), MessageTitle);
        }

        public static DialogResult AskYesNo(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static void ReportError(string message, Exception ex)
        {
            ReportError(message, ex.ToString());
        }

        public static void ReportError(string message, string details)
        {
            frmError frm = new frmError(message, details);
            frm.ShowDialog();
        }
    }
}
