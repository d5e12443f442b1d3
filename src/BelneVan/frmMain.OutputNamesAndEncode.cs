/*
 * Works out where each source row's converted audio and album art will be written, runs the
 * encoder process for the selected row while reporting progress, and handles the grid's actions
 * for playing, locating and opening results. Output names are recomputed row by row in ascending
 * order when a format is selected, and rows of one merge group share the output of the group's
 * first row flagged as a cue split point. Encoding profiles are read from an XML file into two
 * index-aligned lists that fill the profile combo box. The background conversion reads the
 * encoder's error stream, turns Duration lines into progress in the shared CompletedSecs counter,
 * and after exit may normalize the result or write album art; the Completed status then set on the
 * row is what the play and open actions check.
 */
namespace BelneVan
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using App.Common;

    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// Fills the row's OutputFormat with its destination file, and for merged rows also its
        /// album art path and, for a split point, a temporary encode path. The name is the source's
        /// base name plus an extension cut from the format combo text. The folder depends on the
        /// output-directory combo: the source folder, a subfolder named by the text after '*', or
        /// the combo text used as a directory. Returns with the row untouched when the format list
        /// is empty.
        /// </summary>
        private void UpdateOutputNames(int rowindex)
        {
            if (this.outputFormatComboBox.Items.Count == 0)
                return;

            string sourcepath = this.sourceTable.Rows[rowindex]["Source"].ToString();
            // Unboxing cast, so Merged must hold a real bool; DBNull throws here.
            bool isMerged = (bool)this.sourceTable.Rows[rowindex]["Merged"];

            string finalExpectedDestinationpath = "";
            string finalExpectedDestinationAlbumArtpath = "";

            string filename = Path.GetFileNameWithoutExtension(sourcepath);
            // Built from the name before any "_Temp" suffix and extended below, so "song" becomes
            // "song_AlbumArt.jpg.mp3" when the format is mp3.
            string destinationAlbumArtfilename = filename + "_AlbumArt.jpg";

            //original file source path directory
            string destdir = Path.GetDirectoryName(sourcepath);

            string splitPointOutput = "";

            bool foundSplitPoint = false;

            if (isMerged)
            {
                int mergeGroup = (int)this.sourceTable.Rows[rowindex]["MergeGroup"];
                int srcidx = 0;

                // Scans rows up to and including this one for the first row with the same
                // MergeGroup that is already a cue split point. That row's OutputFormat is
                // reused, so the rows share its output.
                for (srcidx = 0; srcidx <= rowindex; srcidx++)
                {
                    // MergeGroup and IsCueSplitPoint are compared as text, so the flag matches
                    // only when it renders exactly as "True".
                    if (this.sourceTable.Rows[srcidx]["MergeGroup"].ToString()
                        == mergeGroup.ToString() &&
                        this.sourceTable.Rows[srcidx]["IsCueSplitPoint"].ToString()
                        == bool.TrueString)
                    {
                        foundSplitPoint = true;
                        splitPointOutput = this.sourceTable.Rows[srcidx]["OutputFormat"].ToString();

                        break;
                    }
                }

                // No matching split point was found, so this row becomes one. Its temp output is
                // named from Source with "_Temp", in Source's folder. Later calls find
                // this row in the scan above.
                if (!foundSplitPoint)
                {
                    this.sourceTable.Rows[rowindex]["IsCueSplitPoint"] = true;
                    filename = Path.GetFileNameWithoutExtension(this.sourceTable.Rows[rowindex]["Source"].ToString());

                    filename += "_Temp";

                    destdir = Path.GetDirectoryName(this.sourceTable.Rows[rowindex]["Source"].ToString());
                }
            }

            // Everything before the first '(' is lower-cased and kept, spaces included, so
            // "MP3(x)" yields "mp3"; text with no '(' makes IndexOf return -1 and Substring throw.
            int audioformatindex = this.outputFormatComboBox.Text.IndexOf("(");

            string fileext = this.outputFormatComboBox.Text.Substring(0, audioformatindex).ToLower();

            // Only an exact "opus" prefix is remapped, giving the file an .ogg extension.
            if (fileext == "opus")
                fileext = "ogg";

            filename += "." + fileext;

            destinationAlbumArtfilename += "." + fileext;

            //if user didn't specify the output directory
            if (this.cmbOutputDir.Text.Trim() == Localizer.GetEnDevTextString("The same as input file"))
            {
                // destdir is Source's folder for a new split point, while album art always
                // goes next to the source.
                finalExpectedDestinationpath = Path.Combine(destdir, filename);

                finalExpectedDestinationAlbumArtpath = Path.Combine(Path.GetDirectoryName(sourcepath), destinationAlbumArtfilename);
            }
            else if (!AppHelper.IsValidPath(this.cmbOutputDir.Text))
            {
                int extindex;
                string extstr = "";

                // With no '*' IndexOf gives -1, so extindex is 0 and the whole text is used.
                // Example: "Subfolder *Out" gives extstr "Out" and a path of destdir\Out\filename.
                extindex = this.cmbOutputDir.Text.IndexOf("*") + 1;
                extstr = this.cmbOutputDir.Text.Substring(extindex).Trim();

                finalExpectedDestinationpath = Path.Combine(destdir + @"\" + extstr, filename);
                finalExpectedDestinationAlbumArtpath = Path.Combine(Path.GetDirectoryName(sourcepath) + @"\" + extstr, destinationAlbumArtfilename);
            }
            else
            {
                // A literal directory receives both the audio file and the album art, whatever the
                // source folder.
                finalExpectedDestinationpath = Path.Combine(this.cmbOutputDir.Text, filename);
                finalExpectedDestinationAlbumArtpath = Path.Combine(this.cmbOutputDir.Text, destinationAlbumArtfilename);
            }

            // A row that found an existing split point copies that point's path exactly, so the
            // whole group writes to one file; otherwise the computed path goes through
            // GetFinalFilename together with the row index.
            if (foundSplitPoint)
                this.sourceTable.Rows[rowindex]["OutputFormat"] = splitPointOutput;
            else
                this.sourceTable.Rows[rowindex]["OutputFormat"] = OutputFilenameHelper.GetFinalFilename(rowindex, finalExpectedDestinationpath);

            if (isMerged)
            {
                // Album art paths are stored only for merged rows.
                this.sourceTable.Rows[rowindex]["Album_Art_Destpath_FileName"] = OutputFilenameHelper.GetFinalFilename
                                                            (rowindex, finalExpectedDestinationAlbumArtpath);
                // A split point's own encode goes to a temporary file that the join reads.
                if ((bool)this.sourceTable.Rows[rowindex]["IsCueSplitPoint"])
                    this.sourceTable.Rows[rowindex]["TempDestination"] = AppHelper.AppDataPath + @"Temp\" + Path.GetFileNameWithoutExtension(sourcepath) + "_Temp." + fileext;
            }
        }

        /// <summary>
        /// Ascending order matters: the lowest-indexed row of a merge group without a split point
        /// becomes one, and later rows of that group find it in their scan.
        /// </summary>
        private void UpdateAllOutputNames()
        {
            for (int i = 0; i < this.sourceTable.Rows.Count; i++)
            {
                this.UpdateOutputNames(i);
            }
        }

        // Events
        private void OnFormatSelectionChanged(object sender, EventArgs e)
        {
            // Skips recalculation when the list is empty or nothing is selected, since the
            // extension is cut from the selected format text.
            if ((this.outputFormatComboBox.Items.Count > 0) && (this.outputFormatComboBox.SelectedIndex >= 0))
            {
                this.UpdateAllOutputNames();
            }
        }

        /// <summary>
        /// Rebuilds dtprofile, formatSettings, profileNames and the profile combo from scratch, so
        /// calling it again never duplicates entries.
        /// </summary>
        private void LoadProfiles()
        {
            this.dtprofile.Rows.Clear();
            this.formatSettings.Clear();
            this.profileNames.Clear();
            // When the profile file is absent BuildFileTable runs first; the read below opens the
            // same path and expects the file to exist by then.
            if (!File.Exists(AppHelper.AppDataPath + @"\FFMpegProfile.xml"))
            {
                this.BuildFileTable();
            }
            XmlReaderSettings settings = new XmlReaderSettings();
            // A document with a DTD raises XmlException instead of being processed, and with no
            // resolver no external resources are fetched.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(AppHelper.AppDataPath + @"\FFMpegProfile.xml", settings))
            {
                this.dtprofile.ReadXml(reader);
            }
            // Date, Artist and Genre are added when missing so the reads below succeed on files
            // without them; the other columns are read unchecked and must be present.
            if (this.dtprofile.Columns.IndexOf("Date") < 0)
            {
                this.dtprofile.Columns.Add("Date");
            }
            if (this.dtprofile.Columns.IndexOf("Artist") < 0)
            {
                this.dtprofile.Columns.Add("Artist");
            }
            if (this.dtprofile.Columns.IndexOf("Genre") < 0)
            {
                this.dtprofile.Columns.Add("Genre");
            }
            // formatSettings and profileNames grow in step, so index i of each describes dtprofile
            // row i.
            for (int i = 0; i < this.dtprofile.Rows.Count; i++)
            {
                DataRow row = this.dtprofile.Rows[i];
                FormatSetting item = new FormatSetting();
                item.AudioChannels = row["AudioChannels"].ToString();
                item.BitRate = row["BitRate"].ToString();
                this.profileNames.Add(row["FormatName"].ToString());
                item.SamplingRate = row["SamplingRate"].ToString();
                item.VolumeControl = row["VolumeControl"].ToString();
                item.Title = row["Title"].ToString();
                item.Timestamp = row["Timestamp"].ToString();
                item.Author = row["Author"].ToString();
                item.Copyright = row["Copyright"].ToString();
                item.Comment = row["Comment"].ToString();
                item.Album = row["Album"].ToString();
                item.Track = row["Track"].ToString();
                item.Date = row["Date"].ToString();
                item.Artist = row["Artist"].ToString();
                item.Genre = row["Genre"].ToString();
                item.KeepTheSameMetadata = row["KeepTheSameMetadata"].ToString();
                item.EncodeMode = row["EncodeMode"].ToString();
                item.WriteID3v2_3Tags = row["WriteID3v2_3Tags"].ToString();
                item.KeepAlbumArt = row["KeepAlbumArt"].ToString();
                item.VBRQuality = row["VBRQuality"].ToString();
                item.ID3v2 = row["ID3v2"].ToString();
                this.formatSettings.Add(item);
            }

            // Combo items follow profileNames' order, which lets cmbProfiles.SelectedIndex index
            // formatSettings directly.
            this.cmbProfiles.Items.Clear();
            for (int j = 0; j < this.profileNames.Count; j++)
            {
                this.cmbProfiles.Items.Add(this.profileNames[j]);
            }
        }

        //modify profile button click event.
        private void OnEditProfileClick(object sender, EventArgs e)
        {
            // A profile must be selected; an index of -1 makes the formatSettings lookup throw.
            frmProfile profile = new frmProfile(this.formatSettings[this.cmbProfiles.SelectedIndex], this.cmbProfiles.Text, this.cmbProfiles.SelectedIndex);
            if (profile.ShowDialog() == DialogResult.OK)
            {
                this.LoadProfiles();
                // Profiles are reloaded after saving, and the selection is restored from the
                // dialog's index.
                this.cmbProfiles.SelectedIndex = profile.SelectedProfileIndex;
            }
        }

        public void SetThreadPriorityLevel(Process ps)
        {
            // Waits briefly after start before changing priority. Each branch checks HasExited
            // because setting PriorityClass on an exited process throws. Any other priorityLevel
            // leaves the priority unchanged.
            System.Threading.Thread.Sleep(300);
            if (this.priorityLevel == PriorityLevel.RealTime2)
            {
                if ((ps != null) && !ps.HasExited)
                {
                    ps.PriorityClass = ProcessPriorityClass.RealTime;
                }
            }
            else if (this.priorityLevel == PriorityLevel.High2)
            {
                if ((ps != null) && !ps.HasExited)
                {
                    ps.PriorityClass = ProcessPriorityClass.High;
                }
            }
            else if (this.priorityLevel == PriorityLevel.Normal2)
            {
                if ((ps != null) && !ps.HasExited)
                {
                    ps.PriorityClass = ProcessPriorityClass.Normal;
                }
            }
            else if (this.priorityLevel == PriorityLevel.AboveNormal2)
            {
                if ((ps != null) && !ps.HasExited)
                {
                    ps.PriorityClass = ProcessPriorityClass.AboveNormal;
                }
            }
            else if (this.priorityLevel == PriorityLevel.BelowNormal2)
            {
                if ((ps != null) && !ps.HasExited)
                {
                    ps.PriorityClass = ProcessPriorityClass.BelowNormal;
                }
            }
            else if (this.priorityLevel == PriorityLevel.Idle2)
            {
                if ((ps != null) && !ps.HasExited)
                {
                    ps.PriorityClass = ProcessPriorityClass.Idle;
                }
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker; psFFMpeg must already be configured with redirected
        /// standard error, or reading StandardError throws.
        /// </summary>
        private void OnConvertDoWork(object sender, DoWorkEventArgs e)
        {
            this.psFFMpeg.Start();
            this.SetThreadPriorityLevel(this.psFFMpeg);

            do
            {
                // Progress within one pass is compsecs plus the latest Duration value, so several
                // Duration lines in a pass replace one another instead of adding up.
                int compsecs = this.CompletedSecs;
                bool durationfound = false;
                string errline = "";
                string line;

                while ((line = this.psFFMpeg.StandardError.ReadLine()) != null)
                {
                    errline = line;
                    Application.DoEvents();

                    // Leaving here keeps line non-null, so WaitForExit is skipped and the outer
                    // loop ends on CancellationPending.
                    if (this.bwConvert.CancellationPending)
                        break;

                    if ((line != null) && line.Contains("Duration:"))
                    {
                        durationfound = true;
                        try
                        {
                            int frmdurindex = line.LastIndexOf("Duration:") + "Duration:".Length;
                            int todurindex = line.IndexOf(", start:", frmdurindex);
                            // ffmpeg writes a space after "Duration:", which is trimmed so the fields
                            // below start at the hours.
                            string durationstr = line.Substring(frmdurindex, (todurindex - frmdurindex) + 1).Trim();
                            // The fields are read at fixed offsets as hours, minutes, seconds and
                            // hundredths. Example: "00:03:25.40" gives 0 h, 3 min, 25 s and 400
                            // ms, so TotalMilliseconds is 205400 and totsecs is 20540 hundredths.
                            TimeSpan ts = new TimeSpan(0, int.Parse(durationstr.Substring(0, 2)), int.Parse(durationstr.Substring(3, 2)), int.Parse(durationstr.Substring(6, 2)), int.Parse(durationstr.Substring(9, 2)) * 10);
                            int totsecs = (int)(ts.TotalMilliseconds / 10.0);
                            int totalvalue = 0;
                            // The denominator is the row's stored duration: the selected span for
                            // merged rows, the full duration otherwise.
                            totalvalue = ((bool)this.sourceTable.Rows[this.SelectedDTRowIndex]["Merged"]) ? ((int)this.sourceTable.Rows[this.SelectedDTRowIndex]["SelectedDurationInSecs"]) : ((int)this.sourceTable.Rows[this.SelectedDTRowIndex]["DurationInSecs"]);
                            if (this.NormalizeAudioFiles)
                            {
                                // With normalization on, the total is doubled, so a full encode
                                // reports 50 percent.
                                totalvalue *= 2;
                            }
                            // Parse failures, and a zero total making the decimal division throw,
                            // are swallowed by the empty catch, so that line reports no progress.
                            int percentProgress = (int)((((decimal)totsecs) * 100M) / ((decimal)totalvalue));
                            this.CompletedSecs = compsecs + totsecs;
                            this.bwConvert.ReportProgress(percentProgress, this.CompletedSecs);
                        }
                        catch
                        {
                        }
                    }
                    else if ((line != null) && line.ToLower().StartsWith("error"))
                    {
                        // Lines beginning with "error" are collected unless they contain "02:
                        // invalid argument".
                        if (!line.Contains("02: invalid argument"))
                        {
                            this.errstr = this.errstr + line + Environment.NewLine;
                        }
                    }
                }

                // Once stderr has ended, the exit is waited for, so no empty pass follows.
                if (line == null)
                {
                    this.psFFMpeg.WaitForExit();
                }

                // If a pass saw no Duration line, its last stderr line is recorded as the error.
                if (!durationfound)
                {
                    this.errstr = this.errstr + errline + Environment.NewLine;
                }
            }
            while (!this.psFFMpeg.HasExited && !this.bwConvert.CancellationPending);

            // Merged rows were encoded to their temp path, so that file is normalized and later
            // deleted; other rows work on their final OutputFormat file.
            bool isMerged = (bool)this.sourceTable.Rows[this.SelectedDTRowIndex]["Merged"];
            string path = "";
            if (isMerged)
            {
                path = this.sourceTable.Rows[this.SelectedDTRowIndex]["TempDestination"].ToString();
                this.FilesToDelete.Add(path);
            }
            else
            {
                path = this.sourceTable.Rows[this.SelectedDTRowIndex]["OutputFormat"].ToString();
            }
            if (this.NormalizeAudioFiles)
            {
                FFMpegNormaizer.NormalizeAudio(path);
            }
            // Album art is written only for unmerged rows, copied from the original source into
            // the finished file.
            if (this.KeepAlbumArt && !isMerged)
            {
                string source = this.sourceTable.Rows[this.SelectedDTRowIndex]["Source"].ToString();
                FFMpegAlbumArtHelper.WriteAlbumArt(source, path);
            }
        }

        private void OnConvertProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Every grid row bound to the selected DataRow is matched by reference and gets the
            // percentage.
            for (int i = 0; i < this.dgFiles.Rows.Count; i++)
            {
                DataRow row = ((DataRowView)this.dgFiles.Rows[i].DataBoundItem).Row;
                if (row == this.sourceTable.Rows[this.SelectedDTRowIndex])
                {
                    row["ProgressValue"] = e.ProgressPercentage;
                }
            }

            // The bar takes CompletedSecs only within 1..Maximum; zero or an overshoot both show a
            // full bar.
            if ((this.CompletedSecs > 0) && (this.CompletedSecs <= this.progressBar.Maximum))
            {
                this.progressBar.Value = this.CompletedSecs;
            }
            else
            {
                this.progressBar.Value = this.progressBar.Maximum;
            }
        }

        private void OnConvertCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A file whose encode ran to its end can be played and opened.
            if (e.Error == null && !this.isStopRequested)
                this.sourceTable.Rows[this.SelectedDTRowIndex]["ProgressValue"] = "Completed";
        }

        private void OnElapsedTick(object sender, EventArgs e)
        {
            // Each tick counts one second. Only the Hours component is shown, so 90061 seconds (1
            // day, 1 h, 1 min, 1 s) displays as "01:01:01".
            this.elapsedSeconds++;
            TimeSpan ts = new TimeSpan(0, 0, this.elapsedSeconds);
            this.lblElapsedTime.Text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        private void OnOpenWebsiteClick(object sender, EventArgs e)
        {
            Process.Start("http://www.mozilla.org/en-US/participate/");
        }

        private void OnGridContextMenuOpening(object sender, CancelEventArgs e)
        {
            // Control.MousePosition is in screen coordinates and must be converted before
            // hit-testing the grid.
            System.Drawing.Point loc = this.dgFiles.PointToClient(new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));

            DataGridView.HitTestInfo info = this.dgFiles.HitTest(loc.X, loc.Y);

            if (info.RowIndex >= 0)
            {
                // Right-clicking a row header gives ColumnIndex -1, so column 0 is used to keep
                // CurrentCell valid.
                dgFiles.CurrentCell = this.dgFiles.Rows[info.RowIndex].Cells[Math.Max(info.ColumnIndex, 0)];
                dgFiles.Rows[info.RowIndex].Selected = true;
            }
            else
            {
                // Clicks outside any row, including the column header, cancel the menu.
                e.Cancel = true;
            }
        }

        private void OnPlayOutputClick(object sender, EventArgs e)
        {
            if (dgFiles.CurrentRow == null)
                return;

            // The "Completed" text set by OnConvertCompleted is the only state that allows
            // playback.
            if (((DataRowView)dgFiles.CurrentRow.DataBoundItem)["ProgressValue"].ToString() != "Completed")
            {
                AppHelper.ShowMessage("Please convert the file before playing");
                return;
            }

            StopPlayback(null, null);
            string src = ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["OutputFormat"].ToString();
            // The path is wrapped in quotes so spaces survive when pendingInputFile is used by
            // StartEncoderProcess.
            pendingInputFile = "\"" + src + "\"";
            StartEncoderProcess();

            positionSlider.Value = 0;

            // DurationInSecs is unboxed and divided by 100 with integer division, so 20540 gives a
            // slider maximum of 205.
            positionSlider.Maximum = (int)((DataRowView)dgFiles.CurrentRow.DataBoundItem)["DurationInSecs"] / 100;
            playerState = ConversionState.Ready;

            btnStop.Enabled = true;
            btnFastForward.Enabled = true;
            btnRewind.Enabled = true;

            this.btnPlay.Image = ImageResources.pause;
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            if (dgFiles.CurrentRow == null)
                return;

            // A current row is required even though stopping does not read it.
            StopPlayback(null, null);
            ResetPlayback(null, null);
        }

        private void OnShowInFolderClick(object sender, EventArgs e)
        {
            if (dgFiles.CurrentRow == null)
                return;
            // Explorer's "/select," switch opens the folder with the file highlighted; quoting
            // keeps paths with spaces intact. This one points at the source file.
            string arguments = string.Format("/select, \"{0}\"", ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["Source"].ToString());

            ProcessStartInfo ps = new ProcessStartInfo();
            ps.FileName = "explorer.exe";
            ps.UseShellExecute = true;
            ps.Arguments = arguments;

            Process.Start(ps);
        }

        private void OnOpenFileClick(object sender, EventArgs e)
        {
            if (dgFiles.CurrentRow == null)
                return;

            if (((DataRowView)dgFiles.CurrentRow.DataBoundItem)["ProgressValue"].ToString() != "Completed")
            {
                AppHelper.ShowMessage("Please convert the file before playing");
                return;
            }

            // Same Explorer call as for the source, but aimed at the output file and gated on the
            // Completed state.
            string arguments = string.Format("/select, \"{0}\"", ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["OutputFormat"].ToString());

            ProcessStartInfo ps = new ProcessStartInfo();
            ps.FileName = "explorer.exe";
            ps.UseShellExecute = true;
            ps.Arguments = arguments;

            Process.Start(ps);
        }
    }
}
