/*
 * Handles the main form's button, slider and grid events for a file list that feeds a conversion
 * run and a preview player. Files reach the bound sourceTable through AddFile, either picked one
 * by one or found by a folder scan, and each add path then refreshes the output names. The
 * playback handlers share playerState, isSeeking and positionSlider. Transport buttons and slider
 * drags move the slider in whole seconds and send commands through WriteToEncoder, a timer
 * advances it, and StopPlayback resets it. Stopping a conversion sets the run flags, kills
 * psFFMpeg and cancels bwConvert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Text;
using App.Common;

namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        #region Buttons Events

        /// <summary>
        /// Multiselect lets one dialog add many files, and FileName is cleared so the dialog opens
        /// without the last selection. Output names are refreshed even when the dialog is
        /// cancelled.
        /// </summary>
        void OnAddFilesClick(object sender, EventArgs e)
        {
            openFileDialog.Filter = AppHelper.AudioFileFilter;
            openFileDialog.Multiselect = true;
            openFileDialog.FileName = "";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < openFileDialog.FileNames.Length; i++)
                    AddFile(openFileDialog.FileNames[i]);
            }
            UpdateAllOutputNames();
        }

        /// <summary>
        /// Reads the first grid row's ColPriority as an int and writes it back plus one, so 3
        /// becomes 4. An empty grid, or a cell that does not hold a boxed int, throws.
        /// </summary>
        void IncrementFirstRowValue(object sender, EventArgs e)
        {
            int MaxConvert = (int)dgFiles.Rows[0].Cells["ColPriority"].Value;
            MaxConvert++;
            dgFiles.Rows[0].Cells["ColPriority"].Value = MaxConvert;
        }

        void OnAboutClick(object sender, EventArgs e)
        {
            // The About form is shown modally, so the main form waits until it closes.
            frmAbout ctrAbout = new frmAbout();
            ctrAbout.ShowDialog();
        }

        void OnExitClick(object sender, EventArgs e)
        {
           Application.Exit();
        }

        /// <summary>
        /// Playback follows the selected row's Source value. With no current row, playback stops.
        /// Selecting a row with a different source updates currentFile, stops playback and resets
        /// the slider and label. Reselecting the same source leaves playback as it is.
        /// </summary>
        void OnCurrentRowChanged(object sender, EventArgs e)
        {
            if (dgFiles.CurrentRow == null)
            {
                StopPlayback(null, null);
            }
            else
            {
                if (dgFiles.CurrentRow == null)
                    return;

                if (((DataRowView)dgFiles.CurrentRow.DataBoundItem)["Source"].ToString() != currentFile)
                {
                    currentFile = ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["Source"].ToString();

                    StopPlayback(null, null);
                    positionSlider.Value = 0;



                    TimeSpan ts = new TimeSpan(0, 0, positionSlider.Value);
                    // The label shows the slider value as elapsed seconds in hh, mm and ss parts,
                    // followed by the row's Duration text. For example, 75 seconds gives
                    // "00h:01m:15s:" and then the duration.
                    elapsedTimeLabel.Text = ts.Hours.ToString("00") + "h:" + ts.Minutes.ToString("00") + "m:" + ts.Seconds.ToString("00") + "s:" + ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["Duration"].ToString();

                  }
            }

        }

        /// <summary>
        /// Each tick adds one to the slider only while playerState is Ready and the slider is below
        /// Maximum, so it stops at the end. The label is rebuilt in the same format, which needs a
        /// current row.
        /// </summary>
        void OnPlayTimerTick(object sender, EventArgs e)
        {
            if (playerState == ConversionState.Ready)
            {
                if (positionSlider.Value + 1 <= positionSlider.Maximum)
                {
                    positionSlider.Value++;
                    TimeSpan ts = new TimeSpan(0, 0, positionSlider.Value);
                    elapsedTimeLabel.Text = ts.Hours.ToString("00") + "h:" + ts.Minutes.ToString("00") + "m:" + ts.Seconds.ToString("00") + "s:" + ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["Duration"].ToString();

                }
            }
        }

        void OnFastForwardClick(object sender, EventArgs e)
        {
            // The target is clamped to Maximum: with Value 95 and Maximum 100, the slider lands on
            // 100 rather than 105. The status prefix is added only while playerState is Started,
            // and the command is sent before the slider moves.
            int iMoveValue = positionSlider.Value + 10;

            if (positionSlider.Value + 10 <= positionSlider.Maximum)
            {
                iMoveValue = positionSlider.Value + 10;
            }
            else
            {
                iMoveValue = positionSlider.Maximum;

            }
            string strStatus = "";
            if (playerState == ConversionState.Started)
            {
                strStatus = "Time Move To : ";
            }

            WriteToEncoder(strStatus + StringTable.GetString(14783));

            positionSlider.Value = iMoveValue;




        }

        void OnRewindClick(object sender, EventArgs e)
        {
            // The target is clamped at zero: Value 4 moves to 0, while Value 30 moves to 20.
            int iMoveValue = positionSlider.Value - 10;
            if (positionSlider.Value - 10 >= 0)
            {
                iMoveValue = positionSlider.Value - 10;
            }
            else
            {
                iMoveValue = 0;

            }
            string strStatus = "";
            if (playerState == ConversionState.Started)
            {
                strStatus = "Time Move To : ";
            }

            WriteToEncoder(strStatus + StringTable.GetString(14802));

            positionSlider.Value = iMoveValue;



        }
        #endregion
        #region Trackbar events
        void OnPlaybackCheck(object sender, EventArgs e)
        {


            // A seek is sent only while the mouse holds the slider; isSeeking is set on mouse
            // down and cleared on mouse up.
            if (isSeeking && playerState != ConversionState.Stopped)
            {
                string strStatus = "";
                if (playerState == ConversionState.Started)
                {
                    strStatus = "Time Move To : ";
                }

                // The seek command places the slider value, in seconds, between two table strings.
                WriteToEncoder(strStatus + StringTable.GetString(14823) + positionSlider.Value.ToString() + StringTable.GetString(14834));
            }
            // Whenever this check finds the slider at Maximum, it stops playback, which also moves
            // the slider back to zero.
            if (positionSlider.Value == positionSlider.Maximum)
            {
                StopPlayback(null, null);
            }
        }
        private void OnSliderScroll(object sender, ScrollEventArgs e)
        {
  
        }

        /// <summary>
        /// isSeeking is true only between mouse down and mouse up. OnPlaybackCheck therefore sends
        /// seeks for user drags, not for timer or button moves.
        /// </summary>
        void OnSliderMouseDown(object sender, MouseEventArgs e)
        {
            isSeeking = true;
        }

        void OnSliderMouseUp(object sender, MouseEventArgs e)
        {
            isSeeking = false;
        }


        #endregion
        #region Player functions


        /// <summary>
        /// Sends the stop command, returns the slider to zero, shows the play image and disables
        /// rewind and fast forward. The label is reset to zero elapsed time plus Duration only when
        /// a row is selected, since it reads that row.
        /// </summary>
        void StopPlayback(object sender, EventArgs e)
        {
            WriteToEncoder(StringTable.GetString(7671));
            positionSlider.Value = 0;
            btnPlay.Image = ImageResources.play;

            playerState = ConversionState.Stopped;
            btnRewind.Enabled = false;
            btnFastForward.Enabled = false;
            if (dgFiles.CurrentRow != null)
            {
                TimeSpan ts = new TimeSpan(0, 0, positionSlider.Value);
                elapsedTimeLabel.Text = ts.Hours.ToString("00") + "h:" + ts.Minutes.ToString("00") + "m:" + ts.Seconds.ToString("00") + "s:" + ((DataRowView)dgFiles.CurrentRow.DataBoundItem)["Duration"].ToString();
            }

        }

        private void OnPlaceholderClick2(object sender, EventArgs e)
        {

        }

        private void OnMuteClick(object sender, MouseEventArgs e)
        {
            // Sends one fixed command on each mouse click; no mute state is kept here.
            WriteToEncoder(StringTable.GetString(14839));
        }

        #endregion
        #region Upperside button events
        void OnAddFolderClick(object sender, EventArgs e)
        {

            // The Music folder is used only when no path has been chosen yet, so later opens start
            // from the last selected folder.
            if (folderBrowserDialog.SelectedPath == string.Empty)
                folderBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                AddFolder(folderBrowserDialog.SelectedPath);
            }


            UpdateAllOutputNames();
        }

        public void AddFolder(string folderpath)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                String[] strFiles = null;

                // Interactive adds ask whether to scan subfolders and record the folder in
                // RecentFiles. Silent adds always scan every subfolder and skip both the prompt
                // and the recent list.
                if (SilentAdd == false)
                {
                    if (AppHelper.AskYesNo(
                    "Do you want the detailed scan? It can take up a few Minutes to a few Hours depending on the Folder size.", "Enhanced Scan")
                    == DialogResult.Yes)
                    {
                        strFiles = Directory.GetFiles(folderpath, "*.*", SearchOption.AllDirectories);
                    }
                    else
                    {
                        strFiles = Directory.GetFiles(folderpath, "*.*", SearchOption.TopDirectoryOnly);
                    }
                    RecentFiles.Add(folderpath);
                }
                else
                {
                    strFiles = Directory.GetFiles(folderpath, "*.*", SearchOption.AllDirectories);
                }
                for (int i = 0; i < strFiles.Length; i++)
                {
                    // A file is kept when ".*" plus its lower-cased extension occurs in
                    // SupportedExtensions; for "Song.MP3" the search text is ".*.mp3". This is a
                    // substring search, not an exact match.
                    if (AppHelper.SupportedExtensions.IndexOf(".*" + Path.GetExtension(strFiles[i]).ToLower()) >= 0)
                    {
                        AddFile(strFiles[i]);
                    }
                }
            }
            finally
            {
                // The finally block restores the cursor even when a directory read throws, for
                // example on a folder that cannot be opened.
                Cursor = Cursors.Default;
            }
        }
    #region delete datagrid
    /// <summary>
    /// Each selected grid row is mapped back to its DataRow through its DataRowView and removed
    /// from sourceTable by index. The IndexOf check skips rows the grid no longer contains.
    /// </summary>
    void OnRemoveSelectedClick(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection dgRowCol = dgFiles.SelectedRows;
            for (int i = 0; i < dgRowCol.Count; i++)
            {
                if (dgFiles.Rows.IndexOf(dgRowCol[i]) >= 0)
                {
                    DataRowView drv = (DataRowView)dgRowCol[i].DataBoundItem;
                    int iIndex = sourceTable.Rows.IndexOf(drv.Row);

                    // The row leaves the table, and the bound grid row with it.
                    sourceTable.Rows.RemoveAt(iIndex);


                }
            }
        }
        #endregion
        /// <summary>
        /// Lowers every tracked conversion process to Idle priority. A process that has exited, or
        /// refuses the change, throws, and the empty catch skips it so the rest are still set.
        /// </summary>
        void SetProcessesIdle(object sender, EventArgs e)
        {
            for (int i = 0; i < lstProcessConvert.Count; i++)
            {
                try
                {

                    lstProcessConvert[i].PriorityClass = ProcessPriorityClass.Idle;

                }
                catch{

                }

            }
        }
      #endregion
       #region Delegate functions
        /// <summary>
        /// Builds a relative path by splitting both paths on the platform separator and comparing
        /// segments without regard to case. Null inputs throw. Rooted paths on different roots, and
        /// paths whose first segments differ, come back as toPath unchanged.
        /// </summary>
        public static string MakeRelativePath(String fromDirectory, String toPath)
        {
            if (fromDirectory == null)
                throw new ArgumentNullException("fromDirectory");

            if (toPath == null)
                throw new ArgumentNullException("toPath");

            bool isRooted = (Path.IsPathRooted(fromDirectory) && Path.IsPathRooted(toPath));

            if (isRooted)
            {
                bool isDifferentRoot = (String.Compare(Path.GetPathRoot(fromDirectory), Path.GetPathRoot(toPath), true) != 0);

                if (isDifferentRoot)
                    return toPath;
            }

            List<String> relativePath = new List<String>();
            string[] fromDirectories = fromDirectory.Split(Path.DirectorySeparatorChar);

            string[] toDirectories = toPath.Split(Path.DirectorySeparatorChar);

            int length = Math.Min(fromDirectories.Length, toDirectories.Length);

            int lastCommonRoot = -1;

            // find common root
            for (int x = 0; x < length; x++)
            {
                if (String.Compare(fromDirectories[x], toDirectories[x], true) != 0)
                    break;

                lastCommonRoot = x;
            }

            // From "C:\Music\Rock" to "C:\Music\Out\a.mp3", segments match through index 1, so
            // lastCommonRoot is 1. "Rock" adds one "..", then "Out" and "a.mp3" follow, giving
            // "..\Out\a.mp3".
            if (lastCommonRoot == -1)
                return toPath;

            // add relative folders in from path
            for (int x = lastCommonRoot + 1; x < fromDirectories.Length; x++)
                if (fromDirectories[x].Length > 0)
                    relativePath.Add("..");

            // add to folders to path
            for (int x = lastCommonRoot + 1; x < toDirectories.Length; x++)
                relativePath.Add(toDirectories[x]);

            // create relative path
            string[] relativeParts = new string[relativePath.Count];
            relativePath.CopyTo(relativeParts, 0);

            string newPath = string.Join(Path.DirectorySeparatorChar.ToString(), relativeParts);

            return newPath;
        }
        #endregion

        private void OnBrowseOutputClick(object sender, EventArgs e)
        {
            // The dialog starts in the current output folder only when that folder exists. A
            // chosen folder is appended to the combo and selected, and every row's output name is
            // recomputed afterwards, also on cancel.
            if (Directory.Exists(cmbOutputDir.Text))
            {
                folderBrowserDialog.SelectedPath = cmbOutputDir.Text;
            }
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                cmbOutputDir.Items.Add(folderBrowserDialog.SelectedPath);
                cmbOutputDir.SelectedIndex = cmbOutputDir.Items.Count - 1;
            }
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                UpdateOutputNames(i);
            }
        }

        private void OnIdleEvent(object sender, EventArgs e)
        {

        }

        private void OnUnusedEvent(object sender, EventArgs e)
        {

        }

        private void OnStopConvertClick(object sender, EventArgs e)
        {
            // The flags are set and the convert button is reset before psFFMpeg is killed. A kill
            // that throws, for example when no process is running, is ignored. CancelAsync only
            // sets CancellationPending, so bwConvert stops only when its own work checks that
            // flag.
            isStopRequested = true;
            isRunning = false;
            isPaused = false;
            stopConvertButton.Enabled = false;
            convertButton.Image = ImageResources.flash1;
            convertButton.Text = Localizer.Translate(StringTable.GetString(15035));
            try
            {
                psFFMpeg.Kill();
            }
            catch {

            }
            bwConvert.CancelAsync();
            AppHelper.ShowMessage("Stopped converting");
        
        
        }

    }
}
