using System.Collections.Generic;
using System.IO;
using BelneVan;

namespace App.Common
{
    /// <summary>
    /// The output-folder history: the entries of cmbOutputDir after its four fixed ones, kept in
    /// OutputFolders.txt beside the program, so a saved selection index finds the same entry.
    /// </summary>
    internal static class ComboBoxLoader
    {
        const int FixedEntries = 4;

        static string FilePath { get { return AppHelper.AppDataPath + "OutputFolders.txt"; } }

        public static void Load()
        {
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
                if (line.Trim() != "" && !frmMain.Instance.cmbOutputDir.Items.Contains(line))
                    frmMain.Instance.cmbOutputDir.Items.Add(line);
        }

        public static void AddToHistory(string folder)
        {
            var items = frmMain.Instance.cmbOutputDir.Items;
            if (folder != "" && !items.Contains(folder))
                items.Add(folder);

            List<string> lines = new List<string>();
            for (int i = FixedEntries; i < items.Count; i++)
                lines.Add(items[i].ToString());
            File.WriteAllLines(FilePath, lines.ToArray());
        }
    }
}
