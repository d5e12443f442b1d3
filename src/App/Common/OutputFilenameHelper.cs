using System.IO;
using BelneVan;

namespace App.Common
{
    internal static class OutputFilenameHelper
    {
        /// <summary>
        /// When set, existing output files are overwritten and a path is used as it is.
        /// </summary>
        public static bool Overwrite = false;

        /// <summary>
        /// With Overwrite off, a path that an existing file or an earlier row's output already takes
        /// becomes "name (1).ext", "name (2).ext" ... whichever is free first.
        /// </summary>
        public static string GetFinalFilename(int rowindex, string path)
        {
            if (Overwrite)
                return path;

            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            string candidate = path;
            for (int n = 1; IsTaken(rowindex, candidate); n++)
                candidate = Path.Combine(dir, name + " (" + n + ")" + ext);
            return candidate;
        }

        static bool IsTaken(int rowindex, string path)
        {
            if (File.Exists(path))
                return true;
            var rows = frmMain.Instance.sourceTable.Rows;
            for (int i = 0; i < rowindex && i < rows.Count; i++)
                if (string.Equals(rows[i]["OutputFormat"].ToString(), path, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }
    }
}
