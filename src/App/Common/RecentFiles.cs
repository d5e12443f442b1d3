/*
 * The three in-memory lists are filled by Initialize from the saved file and changed by AddTo,
 * which rewrites the whole file and refreshes the drop-downs after each change. RemoveMissing
 * prunes paths that no longer exist but neither saves nor refreshes, so its effect reaches the
 * file and menus only at the next AddTo or UpdateMenu. UpdateMenu does nothing until the main form
 * exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BelneVan;

namespace App.Common
{
    /// <summary>
    /// The recently added files, folders and playlists, newest first, kept across runs in
    /// RecentFiles.txt beside the program (one "F|path", "D|path" or "P|path" line each) and listed
    /// in the drop-downs of the three add buttons.
    /// </summary>
    internal static class RecentFiles
    {
        /// <summary>
        /// The limit applies to each list separately, so the file holds at most 30 lines.
        /// </summary>
        const int MaxEntries = 10;
        static List<string> files = new List<string>();
        static List<string> folders = new List<string>();
        static List<string> playlists = new List<string>();

        static string FilePath { get { return AppHelper.AppDataPath + "RecentFiles.txt"; } }

        public static void Initialize()
        {
            files.Clear();
            folders.Clear();
            playlists.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                // A line too short to hold a tag, the separator and at least one path character is
                // skipped.
                if (line.Length < 3)
                    continue;
                // Any tag other than F or D counts as a playlist, and Substring(2) drops the tag
                // and its separator without checking that the separator is '|'.
                List<string> list = line[0] == 'F' ? files : line[0] == 'D' ? folders : playlists;
                list.Add(line.Substring(2));
            }
        }

        public static void RemoveMissing()
        {
            files.RemoveAll(path => !File.Exists(path));
            playlists.RemoveAll(path => !File.Exists(path));
            folders.RemoveAll(path => !Directory.Exists(path));
        }

        public static void UpdateMenu()
        {
            if (frmMain.Instance == null)
                return;
            Fill(frmMain.Instance.tsdbAddFile, files);
            Fill(frmMain.Instance.tsdbAddFolder, folders);
            Fill(frmMain.Instance.tsdbImportList, playlists);
        }

        static void Fill(ToolStripSplitButton button, List<string> list)
        {
            // The drop-down is cleared first so that repeated refreshes don't add the same paths
            // twice.
            button.DropDownItems.Clear();
            foreach (string path in list)
                button.DropDownItems.Add(path);
        }

        /// <summary>
        /// Adds a file or a folder, whichever the path names.
        /// </summary>
        public static void Add(string path)
        {
            // Any path that is not an existing folder, including one that no longer exists, is
            // recorded as a file.
            if (Directory.Exists(path))
                AddRecentFolder(path);
            else
                AddRecentFile(path);
        }

        public static void AddRecentFile(string path) { AddTo(files, path); }

        public static void AddRecentFolder(string path) { AddTo(folders, path); }

        public static void AddRecentPlaylist(string path) { AddTo(playlists, path); }

        /// <summary>
        /// A file opened in the cut dialog counts as a recent file.
        /// </summary>
        public static void RecentlyViewed(string path) { AddRecentFile(path); }

        static void AddTo(List<string> list, string path)
        {
            // A path already in the list, in any letter case, is moved to the front with the new
            // casing instead of being added twice.
            list.RemoveAll(p => string.Equals(p, path, System.StringComparison.OrdinalIgnoreCase));
            list.Insert(0, path);
            // With eleven entries after the insert, the oldest one is dropped.
            if (list.Count > MaxEntries)
                list.RemoveRange(MaxEntries, list.Count - MaxEntries);

            List<string> lines = new List<string>();
            // The lists are written in the order F, D, P, and Initialize adds lines in file order,
            // so each list keeps its newest-first order across runs.
            foreach (string p in files) lines.Add("F|" + p);
            foreach (string p in folders) lines.Add("D|" + p);
            foreach (string p in playlists) lines.Add("P|" + p);
            File.WriteAllLines(FilePath, lines.ToArray());
            UpdateMenu();
        }
    }
}
