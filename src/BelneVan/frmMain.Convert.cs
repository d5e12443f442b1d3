/*
 * Runs a conversion job from the main form, and one click handler does three things: it suspends
 * the running encoder process (psFFMpeg) by its id, resumes it, or starts a new run. A new run
 * first checks the output folder and the source table and sums the row durations into the progress
 * bar maximum. It then builds an argument string for each selected row, creates a new process,
 * hands the string to the bwConvert worker and pumps the message loop until that worker is idle. A
 * second pass joins the selected rows that share a group value through bwConvertJoin. The fields
 * isRunning, isPaused, isStopRequested, errstr, psFFMpeg and FilesToDelete are shared with code
 * outside this method, and the finally block restores the form and reports on every exit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.IO;
using System.Windows.Forms;
using BelneVan.Properties;
using System.Globalization;
using App.Common;

namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// A single button handler with three states. While a job is running (isRunning) it pauses.
        /// While paused (isPaused) it resumes. Otherwise it validates the inputs, encodes each
        /// selected row, runs the joins and then reports the result.
        /// </summary>
        private void StartOrPauseConversion(object sender, EventArgs e)
        {
            if (isRunning == true)
            {
                // If the process has already exited, the click does nothing: isRunning stays true
                // and the button keeps its pause look.
                if (psFFMpeg.HasExited == false)
                {
                    // The suspend uses the id of whichever process CreateFFMpegProcess made last,
                    // so it always targets the file being encoded right now.
                    ProcessSuspender.Suspend(psFFMpeg.Id);
                    // After these two flags change, the next click takes the resume branch below
                    // and not the pause branch.
                    isPaused = true;
                    isRunning = false;
                    // Stopping elapsedTimer here means the elapsed-time display stops counting
                    // while the process is suspended.
                    elapsedTimer.Enabled = false;
                    // The button goes back to its idle image and text 15091, because the next
                    // click resumes the job.
                    convertButton.Image = ImageResources.flash1;
                    convertButton.Text = Localizer.Translate(StringTable.Get(15091));
                }
            }
            else
            {
                // This is reached only after a pause, because pausing clears isRunning and sets
                // isPaused. Resuming sets isRunning back so the next click pauses again.
                if (isPaused == true)
                {
                    isRunning = true;
                    isPaused = false;
                    // The timer is turned back on before the process resumes, so elapsed time
                    // counts again from the same value.
                    elapsedTimer.Enabled = true;
                    ProcessSuspender.Resume(psFFMpeg.Id);
                    convertButton.Image = ImageResources.media_pause;
                    convertButton.Text = Localizer.Translate(StringTable.Get(15104));
                }
                else
                {
                    // Clearing FilesToDelete at the start means the finally block deletes only
                    // entries that were added during this run.
                    FilesToDelete.Clear();
                    dgFiles.Invalidate();
                    // This call runs before any row column is read below, so both loops see the
                    // output names it produces.
                    UpdateAllOutputNames();
                    // There is no catch here, only a finally. Every return inside, whether from a
                    // validation failure or a stop, and any exception still passes through the
                    // cleanup and reporting below.
                    try
                    {
                        // A true isStopRequested value stops the loops, so it has to start false for
                        // every run.
                        isStopRequested = false;
                        // Errors are gathered into errstr rather than shown at once. The finally
                        // block decides how to show them, based on isRunning.
                        errstr = "";
                        // This flag is declared once for the whole run. After any row or join sets
                        // it to true, it stays true for every later row and join in the same run.
                        bool bKeepId3v23Tags = false;
                        lblElapsedTime.Visible = true;
                        statusLabel.Visible = true;
                        // The progress bar takes the width the two labels leave in the strip,
                        // minus 32 pixels. For example, a strip 800 wide with labels 200 and 100
                        // wide gives 468.
                        progressBar.Width = statusStrip.ClientRectangle.Width - statusLabel.Width - lblElapsedTime.Width - 32;
                        progressBar.Visible = true;
                        // FirstOutputFile is cleared here so that the first row to reach the
                        // encode step in the loop below sets it.
                        FirstOutputFile = "";
                        CompletedSecs = 0;
                        // NormalizeAudioFiles is read once per run. When it is set, the progress
                        // total below gains one extra pass of durations.
                        NormalizeAudioFiles = normalizeConvertedAudioFilesToolStripMenuItem.Checked;
                        // AppHelper.DefaultFormat is chosen by the profile combo's position. Every
                        // argument built below, in both passes, reads from this one object.
                        AppHelper.DefaultFormat = formatSettings[cmbProfiles.SelectedIndex];
                        ComboBoxLoader.AddToHistory(cmbOutputDir.Text.Trim());
                        // The folder is created only when the path is valid and does not match
                        // translated string 11914. Any other text moves on to the checks below.
                        if (AppHelper.IsValidPath(cmbOutputDir.Text.Trim()) == true && cmbOutputDir.Text.Trim() != Localizer.Translate(StringTable.Get(11914)))
                        {
                            if (Directory.Exists(cmbOutputDir.Text) == false)
                            {
                                try
                                {
                                    Directory.CreateDirectory(cmbOutputDir.Text);
                                }
                                catch
                                {
                                    errstr += Localizer.Translate(StringTable.Get(15137));
                                    // This return happens before isRunning is set, so the finally
                                    // block shows errstr as a plain message.
                                    return;
                                }
                            }
                        }

                        // This check runs after the create attempt. Empty text, or text that
                        // begins with string 15216, ends the run with error 15235.
                        if (cmbOutputDir.Text.Trim() == String.Empty || cmbOutputDir.Text.StartsWith(StringTable.Get(15216)))
                        {
                            errstr += Localizer.Translate(StringTable.Get(15235));
                            return;
                        }

                        // An empty source table ends the run before any progress setup is done.
                        if (sourceTable.Rows.Count == 0)
                        {
                            errstr += Localizer.Translate(StringTable.Get(15312));
                            return;
                        }

                        ComboBoxLoader.AddToHistory(cmbOutputDir.Text.Trim());
                        TotalSecs = 0;
                        int normalizeAudioFilesSeconds = 0;

                        // This loop walks every row, selected or not. It zeroes column 15395 and
                        // adds each row's duration to the total. The duration comes from column
                        // 4127 for audio-file rows and from column 4156 for the others. A row
                        // flagged in column 14255 counts twice. For example, rows of 60 and 90
                        // with the second flagged give TotalSecs 240 and
                        // normalizeAudioFilesSeconds 150, or a total of 390 with normalization on.
                        for (int i = 0; i < sourceTable.Rows.Count; i++)
                        {
                            sourceTable.Rows[i][StringTable.Get(15395)] = 0;
                            if ((bool)sourceTable.Rows[i][StringTable.Get(4112)])
                            {
                                TotalSecs += (int)sourceTable.Rows[i][StringTable.Get(4127)];
                                normalizeAudioFilesSeconds += (int)sourceTable.Rows[i][StringTable.Get(4127)];
                                if ((bool)sourceTable.Rows[i][StringTable.Get(14255)] == true)
                                {
                                    TotalSecs += (int)sourceTable.Rows[i][StringTable.Get(4127)];
                                }
                            }
                            else
                            {
                                TotalSecs += (int)sourceTable.Rows[i][StringTable.Get(4156)];
                                normalizeAudioFilesSeconds += (int)sourceTable.Rows[i][StringTable.Get(4156)];
                                if ((bool)sourceTable.Rows[i][StringTable.Get(14255)] == true)
                                {
                                    TotalSecs += (int)sourceTable.Rows[i][StringTable.Get(4156)];
                                }
                            }
                        }
                        if (NormalizeAudioFiles == true)
                        {
                            TotalSecs += normalizeAudioFilesSeconds;
                        }
                        // The bar's maximum is the total traced above, and the value starts at
                        // zero for this run.
                        progressBar.Maximum = TotalSecs;
                        progressBar.Value = 0;

                        // The toolbar stays disabled until the finally block enables it again.
                        SetToolbarEnabled(false);

                        for (int i = 0; i < sourceTable.Rows.Count; i++)
                        {
                            // A new process object is created for each row. psFFMpeg therefore
                            // always refers to the current encode when pause or resume uses its
                            // Id.
                            CreateFFMpegProcess();
                            // The argument string starts from the row's source path in column
                            // 14848. String 15410 follows every path and metadata value appended
                            // in this method.
                            ffmpegArguments = StringTable.Get(3490) + sourceTable.Rows[i][StringTable.Get(14848)].ToString() + StringTable.Get(15410);
                            ffmpegArguments += StringTable.Get(15415);
                            // frequenciesChanged is reset for each row. Only the 15760 audio type
                            // sets it, and it skips the channel, sample rate and bitrate
                            // fragments.
                            bool frequenciesChanged = false;
                            bool isAudioFile = (bool)sourceTable.Rows[i][StringTable.Get(4112)];
                            bool isFileToBeConverted = (bool)sourceTable.Rows[i][StringTable.Get(14255)];

                            // Only rows whose column 14351 holds bool.TrueString are encoded.
                            // Other rows skip the whole body, including the directory check and
                            // the worker start.
                            if (sourceTable.Rows[i][StringTable.Get(14351)].ToString() == bool.TrueString)
                            {
                                // The format combo text must contain this separator, because the
                                // audio type is the text before its first occurrence. Without it,
                                // IndexOf returns -1 and Substring throws.
                                int separatorIndex = outputFormatComboBox.Text.IndexOf(StringTable.Get(15426));
                                String strAudioType = outputFormatComboBox.Text.Substring(0, separatorIndex);

                                // This chain appends one fragment chosen by the audio type. Types
                                // 4532 and 15660 share fragment 15569, and type 4553, like any
                                // unmatched type, adds nothing. The join pass repeats this chain,
                                // so a change here must be made there too.
                                if (strAudioType == StringTable.Get(4516))
                                {
                                    ffmpegArguments += StringTable.Get(15433);
                                }
                                else if (strAudioType == StringTable.Get(4523))
                                {
                                    ffmpegArguments += StringTable.Get(15474);
                                }
                                else if (strAudioType == StringTable.Get(4553))
                                {
                                    ffmpegArguments += "";
                                }
                                else if (strAudioType == StringTable.Get(4546))
                                {
                                    ffmpegArguments += StringTable.Get(15503);
                                }
                                else if (strAudioType == StringTable.Get(4560))
                                {
                                    ffmpegArguments += StringTable.Get(15542);
                                }
                                else if (strAudioType == StringTable.Get(4532))
                                {
                                    ffmpegArguments += StringTable.Get(15569);
                                }
                                else if (strAudioType == StringTable.Get(15660))
                                {
                                    ffmpegArguments += StringTable.Get(15569);
                                }
                                else if (strAudioType == StringTable.Get(4576))
                                {
                                    ffmpegArguments += StringTable.Get(15667);
                                }
                                else if (strAudioType == StringTable.Get(4567))
                                {
                                    ffmpegArguments += StringTable.Get(15694);
                                }
                                else if (strAudioType == StringTable.Get(4539))
                                {
                                    ffmpegArguments += StringTable.Get(15729);
                                }
                                else if (strAudioType == StringTable.Get(15760))
                                {
                                    ffmpegArguments += StringTable.Get(15767);
                                    frequenciesChanged = true;
                                }
                                else if (strAudioType == StringTable.Get(15820))
                                {
                                    ffmpegArguments += StringTable.Get(15829);
                                }

                                if (frequenciesChanged == false)
                                {
                                    // Channels take fragment 15848 when AudioChannels equals 4386,
                                    // and fragment 15861 for any other value.
                                    if (AppHelper.DefaultFormat.AudioChannels == StringTable.Get(4386))
                                    {
                                        ffmpegArguments += StringTable.Get(15848);
                                    }
                                    else
                                    {
                                        ffmpegArguments += StringTable.Get(15861);
                                    }
                                    // The sample rate is appended with every occurrence of string
                                    // 15885 removed from its text.
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(15874) + AppHelper.DefaultFormat.SamplingRate.Replace(StringTable.Get(15885), "");
                                    // When EncodeMode equals 4590, the VBR quality is appended
                                    // with suffix 3424. Any other mode appends BitRate.
                                    if (AppHelper.DefaultFormat.EncodeMode == StringTable.Get(4590))
                                    {
                                        ffmpegArguments = ffmpegArguments + StringTable.Get(15890) + AppHelper.DefaultFormat.VBRQuality + StringTable.Get(3424);
                                    }
                                    else
                                    {
                                        ffmpegArguments = ffmpegArguments + StringTable.Get(15903) + AppHelper.DefaultFormat.BitRate;
                                    }
                                }

                                // When KeepTheSameMetadata equals 4604, the ten DefaultFormat
                                // metadata values are written out, each one closed with 15410.
                                // Otherwise bKeepId3v23Tags is set, and fragment 16506 is added
                                // further down.
                                if (AppHelper.DefaultFormat.KeepTheSameMetadata == StringTable.Get(4604))
                                {
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(15914) + AppHelper.DefaultFormat.Title + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(15951) + AppHelper.DefaultFormat.Timestamp + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(15996) + AppHelper.DefaultFormat.Author + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16035) + AppHelper.DefaultFormat.Copyright + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16080) + AppHelper.DefaultFormat.Comment + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16121) + AppHelper.DefaultFormat.Album + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16158) + AppHelper.DefaultFormat.Track + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16195) + AppHelper.DefaultFormat.Date + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16230) + AppHelper.DefaultFormat.Artist + StringTable.Get(15410);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16269) + AppHelper.DefaultFormat.Genre + StringTable.Get(15410);
                                }
                                else
                                {
                                    bKeepId3v23Tags = true;
                                }

                                // Fragment 16340 is chosen when ID3v2 equals 4597, and fragment
                                // 16335 is chosen otherwise.
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16306) + (AppHelper.DefaultFormat.ID3v2 == StringTable.Get(4597) ? StringTable.Get(16340) : StringTable.Get(16335));

                                if (AppHelper.DefaultFormat.WriteID3v2_3Tags == StringTable.Get(4597))
                                {
                                    ffmpegArguments += StringTable.Get(16345);
                                }

                                if (AppHelper.DefaultFormat.KeepAlbumArt == StringTable.Get(4597))
                                {
                                    // Instance.KeepAlbumArt is set on the shared Instance for each
                                    // row, before that row's worker starts.
                                    Instance.KeepAlbumArt = true;
                                }
                                else
                                {
                                    Instance.KeepAlbumArt = false;
                                }

                                // The volume text, with string 52 removed, must parse as an
                                // integer, because int.Parse throws on anything else and that
                                // exception leaves through the finally block. The value is scaled
                                // against 256. For example, 100 becomes 256, 75 becomes 192 and 50
                                // becomes 128.
                                int volume = int.Parse(AppHelper.DefaultFormat.VolumeControl.Replace(StringTable.Get(52), ""));
                                volume = (int)(volume * 256 / 100m);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16380) + volume.ToString();

                                // The fade section opens with 16393 and closes with 15410. When
                                // both fades are on, separator 3724 sits between them. In the
                                // seconds text, 3724 is replaced by 55.
                                if (Properties.Settings.Default.FadeInFadeOut == true)
                                {
                                    ffmpegArguments += StringTable.Get(16393);

                                    if (Properties.Settings.Default.FadeIn == true)
                                    {
                                        // The fade-in always starts at time zero and lasts
                                        // FadeInSecs.
                                        ffmpegArguments = ffmpegArguments + StringTable.Get(16430) + GetSecsTimeFromMsecs(0);
                                        ffmpegArguments = ffmpegArguments + StringTable.Get(16459) +
                                                            Properties.Settings.Default.FadeInSecs.ToString(StringTable.Get(16466)).Replace(StringTable.Get(3724), StringTable.Get(55));
                                    }

                                    if (Properties.Settings.Default.FadeIn == true && Properties.Settings.Default.FadeOut == true)
                                    {
                                        ffmpegArguments += StringTable.Get(3724);
                                    }

                                    if (Properties.Settings.Default.FadeOut == true)
                                    {
                                        // The fade-out start is the row's column 4156 value minus
                                        // FadeOutSecs times 100, truncated to an integer. For
                                        // example, a value of 18000 with FadeOutSecs 5 gives secs
                                        // 500 and a start of 17500.
                                        int secs = (int)(Properties.Settings.Default.FadeOutSecs * 100);
                                        string fadeOutStartTime = GetSecsTimeFromMsecs((int)sourceTable.Rows[i][StringTable.Get(4156)] - secs);
                                        ffmpegArguments = ffmpegArguments + StringTable.Get(16475) + fadeOutStartTime +
                                                            StringTable.Get(16459) +
                                                            Properties.Settings.Default.FadeOutSecs.ToString(StringTable.Get(16466)).Replace(StringTable.Get(3724), StringTable.Get(55));
                                    }

                                    ffmpegArguments += StringTable.Get(15410);
                                }

                                if (bKeepId3v23Tags == true)
                                {
                                    ffmpegArguments += StringTable.Get(16506);
                                }

                                if (isAudioFile == true)
                                {
                                    // The column 7736 value is multiplied by 10 and treated as
                                    // milliseconds, so 1500 becomes 15000 ms, which is 15 seconds.
                                    // That TotalSeconds is formatted with pattern 16561 under
                                    // culture 8937, so the number's text does not depend on the
                                    // user's locale.
                                    TimeSpan ts = new TimeSpan(0, 0, 0, 0, (int)sourceTable.Rows[i][StringTable.Get(7736)] * 10);
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16541) + sourceTable.Rows[i][StringTable.Get(8372)].ToString() + StringTable.Get(16552) +
                                                        ts.TotalSeconds.ToString(StringTable.Get(16561), new CultureInfo(StringTable.Get(8937)));
                                }

                                // Rows flagged in column 14255 write to their column 14324 path.
                                // The join pass later reads these same 14324 paths as its inputs.
                                // Other rows write straight to column 10059.
                                if (isFileToBeConverted == true)
                                {
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16572) + sourceTable.Rows[i][StringTable.Get(14324)].ToString() + StringTable.Get(15410);
                                }
                                else
                                {
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(16572) + sourceTable.Rows[i][StringTable.Get(10059)].ToString() + StringTable.Get(15410);
                                }

                                // FirstOutputFile always takes the column 10059 path of the first
                                // row that reaches this point, even when that row writes to column
                                // 14324.
                                if (FirstOutputFile == String.Empty)
                                {
                                    FirstOutputFile = sourceTable.Rows[i][StringTable.Get(10059)].ToString();
                                }

                                // The folder check uses the directory of column 10059 in both
                                // cases. If creating it fails, the error is recorded and the row
                                // is skipped without starting an encode.
                                if (Directory.Exists(Path.GetDirectoryName(sourceTable.Rows[i][StringTable.Get(10059)].ToString())) == false)
                                {
                                    try
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(sourceTable.Rows[i][StringTable.Get(10059)].ToString()));
                                    }
                                    catch
                                    {
                                        errstr = errstr + Localizer.Translate(StringTable.Get(16577)) +
                                                 StringTable.Get(4003) + Path.GetDirectoryName(sourceTable.Rows[i][StringTable.Get(10059)].ToString());
                                        continue;
                                    }
                                }
                                // Setting isRunning marks a job as running, so a click during the
                                // encode pauses instead of starting a new run.
                                isRunning = true;
                                stopConvertButton.Visible = true;
                                // The finished string is placed on the process's StartInfo before
                                // the worker starts. SelectedDTRowIndex records which table row is
                                // being encoded.
                                psFFMpeg.StartInfo.Arguments = ffmpegArguments;
                                SelectedDTRowIndex = i;
                                elapsedTimer.Enabled = true;
                                // BackgroundWorker.RunWorkerAsync throws while the worker is still
                                // busy. The wait loop below makes sure it is idle before the next
                                // row calls it again.
                                bwConvert.RunWorkerAsync();
                                convertButton.Image = ImageResources.media_pause;
                                stopConvertButton.Enabled = true;
                                convertButton.Text = Localizer.Translate(StringTable.Get(15104));
                                // Application.DoEvents keeps the form responsive while the worker
                                // runs, so a click on the pause button re-enters this method and
                                // takes the isRunning branch. Files are still encoded strictly one
                                // at a time, because the loop does not move on until bwConvert is
                                // idle.
                                while (bwConvert.IsBusy == true)
                                {
                                    Application.DoEvents();
                                }

                                // isStopRequested is cleared at the start of the run, so a true value
                                // here means something set it during the encode. The remaining
                                // files and all joins are then skipped, and the finally block
                                // still restores the UI and deletes temporary files.
                                if (isStopRequested == true)
                                {
                                    return;
                                }
                            }
                        }
                        // Each selected row with joinFiles set starts its own join. It gathers, in
                        // table order, the column 14324 path of every selected row whose group
                        // value in column 14272 matches its own, and that includes the row itself.
                        for (int i = 0; i < sourceTable.Rows.Count; i++)
                        {
                            bool joinFiles = (bool)sourceTable.Rows[i][StringTable.Get(14295)];
                            bool isSelected = (bool)sourceTable.Rows[i][StringTable.Get(14351)];
                            if (joinFiles == false || isSelected == false)
                            {
                                continue;
                            }
                            List<string> arrJoinAudioFiles = new List<string>();
                            int mergeGroup = (int)sourceTable.Rows[i][StringTable.Get(14272)];
                            for (int j = 0; j < sourceTable.Rows.Count; j++)
                            {
                                bool isRowSelected = (bool)sourceTable.Rows[j][StringTable.Get(14351)];
                                // Group values are compared as strings, so the boxed value in each
                                // row only has to print the same as mergeGroup.
                                if (mergeGroup.ToString() == sourceTable.Rows[j][StringTable.Get(14272)].ToString() && isRowSelected == true)
                                {
                                    arrJoinAudioFiles.Add(sourceTable.Rows[j][StringTable.Get(14324)].ToString());
                                }
                            }
                            // The argument string is rebuilt from scratch here. Each gathered file
                            // becomes one input, in the same order as arrJoinAudioFiles.
                            ffmpegArguments = String.Empty;
                            for (int j = 0; j < arrJoinAudioFiles.Count; j++)
                            {
                                ffmpegArguments = ffmpegArguments + StringTable.Get(3490) + arrJoinAudioFiles[j] + StringTable.Get(15410);
                            }
                            ffmpegArguments += StringTable.Get(15415);
                            // A new process is created before its arguments are assigned, so the
                            // pause branch targets this join.
                            CreateFFMpegProcess();
                            bool frequenciesChanged = false;
                            int separatorIndex = outputFormatComboBox.Text.IndexOf(StringTable.Get(15426));
                            String strAudioType = outputFormatComboBox.Text.Substring(0, separatorIndex);
                            if (strAudioType == StringTable.Get(4516))
                            {
                                ffmpegArguments += StringTable.Get(15433);
                            }
                            else if (strAudioType == StringTable.Get(4523))
                            {
                                ffmpegArguments += StringTable.Get(15474);
                            }
                            else if (strAudioType == StringTable.Get(4553))
                            {
                                ffmpegArguments += "";
                            }
                            else if (strAudioType == StringTable.Get(4546))
                            {
                                ffmpegArguments += StringTable.Get(15503);
                            }
                            else if (strAudioType == StringTable.Get(4560))
                            {
                                ffmpegArguments += StringTable.Get(15542);
                            }
                            else if (strAudioType == StringTable.Get(4532))
                            {
                                ffmpegArguments += StringTable.Get(15569);
                            }
                            else if (strAudioType == StringTable.Get(15660))
                            {
                                ffmpegArguments += StringTable.Get(15569);
                            }
                            else if (strAudioType == StringTable.Get(4576))
                            {
                                ffmpegArguments += StringTable.Get(15667);
                            }
                            else if (strAudioType == StringTable.Get(4567))
                            {
                                ffmpegArguments += StringTable.Get(15694);
                            }
                            else if (strAudioType == StringTable.Get(4539))
                            {
                                ffmpegArguments += StringTable.Get(15729);
                            }
                            else if (strAudioType == StringTable.Get(15760))
                            {
                                ffmpegArguments += StringTable.Get(15767);
                                frequenciesChanged = true;
                            }
                            else if (strAudioType == StringTable.Get(15820))
                            {
                                ffmpegArguments += StringTable.Get(15829);
                            }

                            if (frequenciesChanged == false)
                            {
                                if (AppHelper.DefaultFormat.AudioChannels == StringTable.Get(4386))
                                {
                                    ffmpegArguments += StringTable.Get(15848);
                                }
                                else
                                {
                                    ffmpegArguments += StringTable.Get(15861);
                                }
                                ffmpegArguments = ffmpegArguments + StringTable.Get(15874) + AppHelper.DefaultFormat.SamplingRate.Replace(StringTable.Get(15885), "");
                                if (AppHelper.DefaultFormat.EncodeMode == StringTable.Get(4590))
                                {
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(15890) + AppHelper.DefaultFormat.VBRQuality + StringTable.Get(3424);
                                }
                                else
                                {
                                    ffmpegArguments = ffmpegArguments + StringTable.Get(15903) + AppHelper.DefaultFormat.BitRate;
                                }
                            }

                            // The volume scaling matches the per-row pass. Unlike that pass,
                            // section 16393 is always opened here, without any fade settings.
                            int volume = int.Parse(AppHelper.DefaultFormat.VolumeControl.Replace(StringTable.Get(52), ""));
                            volume = (int)(volume * 256 / 100m);
                            ffmpegArguments = ffmpegArguments + StringTable.Get(16380) + volume.ToString();
                            ffmpegArguments += StringTable.Get(16393);

                            // One fragment is written for each input, carrying that input's index,
                            // followed by the input count. For example, three files give indices
                            // 0, 1 and 2 and then the count 3.
                            for (int j = 0; j < arrJoinAudioFiles.Count; j++)
                            {
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16644) + j.ToString() +
                                                    StringTable.Get(16647);
                            }
                            ffmpegArguments = ffmpegArguments + StringTable.Get(16656) + arrJoinAudioFiles.Count.ToString() + StringTable.Get(16675);
                            // If the output folder of row i cannot be created, the error is
                            // recorded and only this join is skipped. The later joins still run.
                            if (Directory.Exists(Path.GetDirectoryName(sourceTable.Rows[i][StringTable.Get(10059)].ToString())) == false)
                            {
                                try
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(sourceTable.Rows[i][StringTable.Get(10059)].ToString()));
                                }
                                catch
                                {
                                    errstr = errstr + Localizer.Translate(StringTable.Get(16577)) +
                                             StringTable.Get(4003) + Path.GetDirectoryName(sourceTable.Rows[i][StringTable.Get(10059)].ToString());
                                    continue;
                                }
                            }

                            if (AppHelper.DefaultFormat.KeepTheSameMetadata == StringTable.Get(4604))
                            {
                                ffmpegArguments = ffmpegArguments + StringTable.Get(15914) + AppHelper.DefaultFormat.Title + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(15951) + AppHelper.DefaultFormat.Timestamp + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(15996) + AppHelper.DefaultFormat.Author + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16035) + AppHelper.DefaultFormat.Copyright + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16080) + AppHelper.DefaultFormat.Comment + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16121) + AppHelper.DefaultFormat.Album + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16158) + AppHelper.DefaultFormat.Track + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16195) + AppHelper.DefaultFormat.Date + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16230) + AppHelper.DefaultFormat.Artist + StringTable.Get(15410);
                                ffmpegArguments = ffmpegArguments + StringTable.Get(16269) + AppHelper.DefaultFormat.Genre + StringTable.Get(15410);
                            }
                            else
                            {
                                // The same run-wide flag as in the first pass is set, so it can
                                // also carry over into later joins.
                                bKeepId3v23Tags = true;
                            }

                            ffmpegArguments = ffmpegArguments + StringTable.Get(16306) + (AppHelper.DefaultFormat.ID3v2 == StringTable.Get(4597) ? StringTable.Get(16340) : StringTable.Get(16335));

                            if (AppHelper.DefaultFormat.WriteID3v2_3Tags == StringTable.Get(4597))
                            {
                                ffmpegArguments += StringTable.Get(16345);
                            }

                            if (AppHelper.DefaultFormat.KeepAlbumArt == StringTable.Get(4597))
                            {
                                Instance.KeepAlbumArt = true;
                            }
                            else
                            {
                                Instance.KeepAlbumArt = false;
                            }

                            if (bKeepId3v23Tags == true)
                            {
                                ffmpegArguments += StringTable.Get(16506);
                            }

                            // The joined result is written to row i's column 10059 path.
                            ffmpegArguments = ffmpegArguments + StringTable.Get(16572) + sourceTable.Rows[i][StringTable.Get(10059)].ToString() + StringTable.Get(15410);
                            isRunning = true;
                            stopConvertButton.Visible = true;
                            psFFMpeg.StartInfo.Arguments = ffmpegArguments;
                            SelectedDTRowIndex = i;
                            elapsedTimer.Enabled = true;
                            // Joins run on the separate bwConvertJoin worker. The same busy-wait
                            // keeps them strictly one at a time.
                            bwConvertJoin.RunWorkerAsync();
                            convertButton.Image = ImageResources.media_pause;
                            stopConvertButton.Enabled = true;
                            convertButton.Text = Localizer.Translate(StringTable.Get(15104));
                            while (bwConvertJoin.IsBusy == true)
                            {
                                Application.DoEvents();
                            }
                            // A stop during a join skips the remaining joins, and the finally
                            // block still runs.
                            if (isStopRequested == true)
                            {
                                return;
                            }
                        }
                    }
                    finally
                    {
                        // Turning the timer off and zeroing elapsedSeconds means the next run
                        // counts from zero.
                        elapsedTimer.Enabled = false;
                        elapsedSeconds = 0;
                        SetToolbarEnabled(true);
                        // Each delete is wrapped in its own try, so a missing or locked file
                        // neither stops the other deletions nor hides the messages shown below.
                        for (int i = 0; i < FilesToDelete.Count; i++)
                        {
                            try
                            {
                                if (File.Exists(FilesToDelete[i]) == true)
                                {
                                    File.Delete(FilesToDelete[i]);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // A false isRunning with errors means the run stopped before any encode
                        // started, or was left paused. The errors are then shown as a plain
                        // message.
                        if (isRunning == false && errstr != String.Empty)
                        {
                            AppHelper.ShowMessage(errstr);
                        }
                        else
                        {
                            // Clearing isRunning means the next click starts a new run and does
                            // not try to pause.
                            isRunning = false;
                            stopConvertButton.Visible = false;
                            // The completion message appears when whenFinishedCheckBox is unchecked,
                            // or when it is checked and when-finished index 7 or 8 is chosen. It is
                            // never shown after a stop.
                            if (whenFinishedCheckBox.Checked == false || (whenFinishedCheckBox.Checked == true && (whenFinishedComboBox.SelectedIndex == 8 || whenFinishedComboBox.SelectedIndex == 7)))
                            {
                                if (isStopRequested == false)
                                {
                                    if (errstr != String.Empty)
                                    {
                                        // Errors collected during the encodes are shown in
                                        // frmError under title 16726, and the user must close it
                                        // before the rest of this block runs.
                                        frmError frmError = new frmError(Localizer.Translate(StringTable.Get(16726)), errstr);
                                        frmError.ShowDialog();
                                    }
                                    else
                                    {
                                        // With no errors, the fixed string 16793 is shown as a
                                        // plain message.
                                        AppHelper.ShowMessage(StringTable.Get(16793));
                                    }
                                }
                            }

                            // The after-finish action runs only when whenFinishedCheckBox is checked
                            // and the run was not stopped.
                            if (whenFinishedCheckBox.Checked == true && isStopRequested == false)
                            {
                                // The after-finish action runs only after the messages above have
                                // been shown and closed.
                                ApplyWhenFinishedAction();
                            }
                        }
                        // The convert button goes back to its idle image and text 15035, and the
                        // stop button is disabled again for the next run.
                        convertButton.Image = ImageResources.flash1;
                        stopConvertButton.Enabled = false;
                        convertButton.Text = Localizer.Translate(StringTable.Get(15035));
                    }
                }
            }
        }
    }
}
