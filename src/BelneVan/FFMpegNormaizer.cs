/*
 * Normalizes the peak level of one audio file in place with two ffmpeg runs. A volumedetect pass
 * reads max_volume from stderr; unless that peak is exactly 0.0 dB, the file is moved to a backup
 * and re-encoded from it, with a volume gain, back to the original path. Both runs use frmMain's
 * shared psFFMpeg process and take progress and cancel state from its bwConvert worker, reading
 * the current row's durations from sourceTable. File-handling and ffmpeg error text is appended to
 * frmMain.errstr. The method returns false only when the backup cannot be cleared or created.
 */
using System;
using System.Windows.Forms;
using System.IO;
using App.Common;

namespace BelneVan
{
    public class FFMpegNormaizer
    {
        public FFMpegNormaizer()
        {
        }

        /// <summary>
        /// Runs the analysis pass and then either re-encodes with a gain or, when no gain is
        /// needed, adds the row's full duration to CompletedSecs and reports 100.
        /// </summary>
        public static bool NormalizeAudio(String InputFile)
        {
            // CreateFFMpegProcess is called before each run, and every later step of that run goes
            // through psFFMpeg.
            frmMain.Instance.CreateFFMpegProcess();
            // The audio goes to the null format, so this pass writes no file and only prints the
            // volumedetect statistics.
            frmMain.Instance.psFFMpeg.StartInfo.Arguments = "-i \"" + InputFile + "\" -hide_banner -af volumedetect -f null NUL";
            frmMain.Instance.psFFMpeg.Start();
            frmMain.Instance.SetThreadPriorityLevel(frmMain.Instance.psFFMpeg);
            string line = null;
            string dbDiff = "";
            // ffmpeg prints its statistics on standard error, so that stream is read line by line
            // until it ends.
            while ((line = frmMain.Instance.psFFMpeg.StandardError.ReadLine()) != null)
            {
                if (frmMain.Instance.bwConvert.CancellationPending)
                    break;

                // Pending window messages are pumped between lines while this loop blocks on the
                // read.
                Application.DoEvents();
                if (line.Contains("max_volume:"))
                {
                    // For "max_volume: -3.5 dB" the text between the label and " dB" is trimmed to
                    // "-3.5". If several lines match, the last one wins.
                    int i1 = line.IndexOf("max_volume:") + "max_volume:".Length;
                    int i2 = line.IndexOf(" dB", i1);
                    dbDiff = line.Substring(i1, i2 - i1).Trim();
                }
            }

            // A reading of exactly "0.0", or none at all (no audio, or a cancel during the
            // analysis), skips re-encoding. The comparison is on text, so "-0.0" still re-encodes.
            if (dbDiff != "0.0" && dbDiff != "")
            {
                // For "dir\song.mp3" the backup is "dir\song-bakup.mp3", in the same folder, with
                // the same extension.
                String backupFile = Path.Combine(Path.GetDirectoryName(InputFile), Path.GetFileNameWithoutExtension(InputFile) + "-bakup" + Path.GetExtension(InputFile));
                // True while the backup is the only copy of the original.
                bool backupOnly = false;

                // Both early returns below still pass through the finally block.
                try
                {
                    try
                    {
                        // A leftover backup from an earlier run is removed first, because
                        // File.Move fails when the target already exists.
                        if (File.Exists(backupFile))
                        {
                            File.Delete(backupFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        frmMain.Instance.errstr += Localizer.Translate("Exception while normalizing audio file :") + ".\n Message :"+ backupFile;
                        return false;
                    }

                    try
                    {
                        File.Move(InputFile, backupFile);
                        backupOnly = true;
                    }
                    catch(Exception ex)
                    {
                        frmMain.Instance.errstr += Localizer.Translate("Exception while normalizing audio file :") + ".\n Message :" + backupFile;
                        return false;
                    }

                    // The minus is dropped so that the gain equals the size of the peak's distance
                    // below 0 dB: "-3.5" becomes volume=3.5dB.
                    if (dbDiff.StartsWith("-"))
                    {
                        dbDiff = dbDiff.Substring(1);
                    }

                    frmMain.Instance.CreateFFMpegProcess();
                    frmMain.Instance.psFFMpeg.StartInfo.Arguments = "-i \"" + backupFile + "\" -hide_banner -af volume=" + dbDiff + "dB \"" + InputFile + "\"";
                    frmMain.Instance.psFFMpeg.Start();
                    frmMain.Instance.SetThreadPriorityLevel(frmMain.Instance.psFFMpeg);
                    line = null;
                    string Response = "";
                    // CompletedSecs is captured once, so each progress line sets it to this base
                    // plus the current position instead of adding to it repeatedly.
                    int PrevCompleteSecs = frmMain.Instance.CompletedSecs;
                    bool TimeFound = false;
                    String exceptionLine = "";
                    while ((line = frmMain.Instance.psFFMpeg.StandardError.ReadLine()) != null)
                    {
                        if (frmMain.Instance.bwConvert.CancellationPending)
                        {
                            break;
                        }

                        Response += line;
                        // Only the most recent line is kept here, for use as error text if no
                        // progress line ever appears.
                        exceptionLine = line;
                        if ((line != null) && (line.Contains("time=")))
                        {
                            TimeFound = true;
                            try
                            {
                                int i1 = line.LastIndexOf("time=") + "time=".Length;
                                int i2 = line.IndexOf(" bitrate", i1);
                                // The slice runs through the space before " bitrate", so the fixed
                                // offsets below see "HH:MM:SS.hh". The hundredths are multiplied
                                // by 10 to make milliseconds.
                                string s1 = line.Substring(i1, i2 - i1 + 1);//time=00:01:31.00
                                TimeSpan dur = new TimeSpan(0, int.Parse(s1.Substring(0, 2)), int.Parse(s1.Substring(3, 2)), int.Parse(s1.Substring(6, 2)), int.Parse(s1.Substring(9, 2)) * 10);
                                // CurrentSecs is TotalMilliseconds / 10, which is hundredths of a
                                // second: "00:01:31.00" gives 91000 ms and 9100.
                                int CurrentSecs = System.Convert.ToInt32(dur.TotalMilliseconds / 10);
                                int SelectedRowLength = 0;

                                if ((bool)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["SASE"] == true)
                                {
                                    SelectedRowLength = ((int)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["SelectedDurationInSecs"]);
                                }
                                else
                                {
                                    SelectedRowLength = ((int)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["DurationInSecs"]);
                                }
                                // Doubling the length makes the row's full duration, added below,
                                // count as the first half, so this pass reports from 50 upward.
                                SelectedRowLength *= 2;

                                int SelectedRowCompleteSecs = 0;
                                if ((bool)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["SASE"] == true)
                                {
                                    SelectedRowCompleteSecs = ((int)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["SelectedDurationInSecs"]);
                                }
                                else
                                {
                                    SelectedRowCompleteSecs = ((int)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["DurationInSecs"]);
                                }


                                // With a row duration of 200 and CurrentSecs 100: (200 + 100) *
                                // 100 / 400 = 75.
                                int temp1 = (int)((decimal)((SelectedRowCompleteSecs + CurrentSecs) * 100) / SelectedRowLength);
                                frmMain.Instance.CompletedSecs = PrevCompleteSecs + CurrentSecs;
                                frmMain.Instance.bwConvert.ReportProgress(temp1, frmMain.Instance.CompletedSecs);

                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Lines beginning with "error" in any case are collected, except those
                            // containing "Do you wish".
                            if (line != null && line.ToLower().StartsWith("error"))
                            {
                                if (!line.Contains("Do you wish"))
                                {
                                    frmMain.Instance.errstr += line + "\n";
                                }
                            }
                        }
                        Application.DoEvents();
                    }

                    if (!TimeFound)
                    {
                        frmMain.Instance.errstr += exceptionLine + "\n";
                    }

                    // Only a run that was not cancelled is waited for. A cancel leaves backupOnly
                    // true, so the original is restored below.
                    if (!frmMain.Instance.bwConvert.CancellationPending)
                    {
                        frmMain.Instance.psFFMpeg.WaitForExit();
                        // A zero exit code is the only outcome that keeps the new file.
                        backupOnly = frmMain.Instance.psFFMpeg.ExitCode != 0;
                    }

                }
                finally
                {
                    // Unless re-encoding succeeded, the original is put back from the backup. The
                    // backup is then removed.
                    try
                    {
                        // The copy overwrites whatever the failed or cancelled run left at
                        // InputFile.
                        if (backupOnly)
                            File.Copy(backupFile, InputFile, true);
                        if (File.Exists(backupFile))
                        {
                            File.Delete(backupFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        frmMain.Instance.errstr += Localizer.Translate("Exception while normalizing audio file :") + ".\n Message :" + backupFile;
                    }
                }
            }
            else
            {
                // No gain is needed, or no reading was found, so the row's whole duration is
                // counted as done at once.
                int SelectedRowLength = 0;

                if ((bool)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["SASE"] == true)
                {
                    SelectedRowLength = ((int)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["SelectedDurationInSecs"]);
                }
                else
                {
                    SelectedRowLength = ((int)frmMain.Instance.sourceTable.Rows[frmMain.Instance.SelectedDTRowIndex]["DurationInSecs"]);
                }

                frmMain.Instance.CompletedSecs = frmMain.Instance.CompletedSecs + SelectedRowLength;
                frmMain.Instance.bwConvert.ReportProgress(100, frmMain.Instance.CompletedSecs);
            }


            return true;
        }
    }
}
