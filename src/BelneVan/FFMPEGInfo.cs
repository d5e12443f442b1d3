/*
 * Runs an external process on a file and reads a duration from the lines it writes to standard
 * error. The text between two markers on the last matching line is turned into a number and
 * formatted again through TimeUpDownControl. If no duration is found, a message is shown, and any
 * exception is reported, not thrown. The static helpers convert between "HH:MM:SS.ff" or
 * "HH:MM:SS.fff" strings and integer counts.
 */
using System;
using System.Diagnostics;
using System.IO;
using App.Common;

namespace BelneVan
{
    public class FFMPEGInfo
    {
        public string DurationStr = "";
        public int DurationMsecs = 0;

        public FFMPEGInfo(string filepath)
        {
            try
            {
                Process fmpeg_process = new Process();

                fmpeg_process.StartInfo.FileName = StringTable.Get(3677);
                fmpeg_process.StartInfo.CreateNoWindow = true;
                fmpeg_process.StartInfo.UseShellExecute = false;
                fmpeg_process.StartInfo.RedirectStandardInput = true;
                fmpeg_process.StartInfo.RedirectStandardOutput = true;
                fmpeg_process.StartInfo.RedirectStandardError = true;
                // The file path is appended directly after the argument prefix.
                fmpeg_process.StartInfo.Arguments = StringTable.Get(3692) + filepath;

                fmpeg_process.Start();
                // Standard error is read alongside standard output, so neither pipe can fill up
                // and stall the tool while the other is read to its end.
                var standardErrorTask = fmpeg_process.StandardError.ReadToEndAsync();

                string strStandardOutput =
                fmpeg_process.StandardOutput.ReadToEnd();

                string strStandardError =
                standardErrorTask.Result;
                fmpeg_process.WaitForExit();

                if (!fmpeg_process.HasExited)
                    fmpeg_process.Kill();

                fmpeg_process.Dispose();

                StringReader theReader = new StringReader(strStandardError);
                string theLine = null;
                while ((theLine = theReader.ReadLine()) != null)
                {
                    // Every matching line overwrites the fields, so the last match wins.
                    if (theLine.Trim().StartsWith(StringTable.Get(3703)))
                    {
                        theLine = theLine.Trim();

                        // If the end marker is missing, stoppos is -1 and Substring throws. The
                        // catch below then reports the error.
                        int stoppos = theLine.IndexOf(StringTable.Get(3724));
                        DurationStr = theLine.Substring(StringTable.Get(3703).Length, stoppos - StringTable.Get(3703).Length);

                        DurationMsecs = TimeUpDownControl.StringToMsecs2DecimalPlaces(DurationStr);
                        DurationStr = TimeUpDownControl.MsecsToString2DecimalPlaces(DurationMsecs);
                    }
                }

                // Zero also covers the case where no line matched at all.
                if (DurationMsecs == 0)
                    AppHelper.ShowMessage(StringTable.Get(3727));
            }
            catch (Exception errmsg)
            {
                AppHelper.ReportError(StringTable.Get(3727), errmsg);
            }
        }

        /// <summary>
        /// Returns hundredths of a second. An 11-character "01:02:03.45" becomes 3723450 ms, which
        /// divided by 10 gives 372345. "01:02:03.456" becomes 3723456 ms, which truncates to the
        /// same 372345. Input that doesn't fit these fixed positions throws.
        /// </summary>
        public static int TimeStringToMsecs(string str)
        {
            TimeSpan ts;
            if (str.Length == 11)
            {
                ts = new TimeSpan(0, int.Parse(str.Substring(0, 2)), int.Parse(str.Substring(3, 2)), int.Parse(str.Substring(6, 2)), int.Parse(str.Substring(9, 2)) * 10);
                return (int)(ts.TotalMilliseconds / 10);
            }
            else
            {
                ts = new TimeSpan(0, int.Parse(str.Substring(0, 2)), int.Parse(str.Substring(3, 2)), int.Parse(str.Substring(6, 2)), int.Parse(str.Substring(9, 3)));
                return (int)(ts.TotalMilliseconds / 10);
            }
        }

        /// <summary>
        /// Treats its argument as milliseconds. The result drops Days, so 90000000 ms, which is 25
        /// hours, shows hours as 1.
        /// </summary>
        public static string TimeMsecsToString(int msecs)
        {
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, msecs);
            return ts.Hours.ToString(StringTable.Get(3669)) + StringTable.Get(3674) +
                     ts.Minutes.ToString(StringTable.Get(3669)) + StringTable.Get(3674) +
                     ts.Seconds.ToString(StringTable.Get(3669)) + StringTable.Get(55) +
                     ts.Milliseconds.ToString(StringTable.Get(3669));
        }
    }
}
