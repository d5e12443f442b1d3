using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using App.Common;
using BelneVan.Properties;

namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// Hundredths of a second as the seconds text of the fade options: 12345 gives "123.45".
        /// </summary>
        private string GetSecsTimeFromMsecs(int msecs)
        {
            return (msecs / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Ends the player and forgets its file, so that nothing restarts it until a file is
        /// played again.
        /// </summary>
        private void ResetPlayback(object sender, EventArgs e)
        {
            pendingInputFile = null;
            try
            {
                encoderProcess.Kill();
            }
            catch { }
            encoderStarted = false;
        }

        private void OnBtnPlayMouseClick(object sender, MouseEventArgs e)
        {
            if (playerState == ConversionState.Ready)
                StopPlayback(null, null);
            else
                OnPlayOutputClick(sender, e);
        }

        private void OnVolumeSliderValueChanged(object sender, EventArgs e)
        {
            WriteToEncoder("setvol " + volumeSlider.Value);
        }

        private void OnNotifyIconMouseClick(object sender, MouseEventArgs e)
        {
            Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
        }

        private void OnTrayMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            OnNotifyIconMouseClick(sender, null);
        }

        /// <summary>
        /// Drops unsaved edits of the selected profile by reading the profiles again.
        /// </summary>
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            int index = cmbProfiles.SelectedIndex;
            LoadProfiles();
            cmbProfiles.SelectedIndex = index;
        }

        private void OnOutputDirLabelClick(object sender, EventArgs e)
        {
            cmbOutputDir.Focus();
        }

        private void OnSourceLabelClick(object sender, EventArgs e)
        {
            dgFiles.Focus();
        }

        private void OnClearClick(object sender, EventArgs e)
        {
            sourceTable.Rows.Clear();
        }

        private void OnClearListClick(object sender, EventArgs e)
        {
            OnClearClick(sender, e);
        }

        private void OnWhenFinishedSelectionChanged(object sender, EventArgs e)
        {
            Settings.Default.WhenFinished = whenFinishedComboBox.SelectedIndex;
        }

        private void OnOutputDirSelectionChanged(object sender, EventArgs e)
        {
            if (Equals(cmbOutputDir.SelectedItem, Strings.ChooseManually))
                OnBrowseOutputClick(sender, e);
            else
                UpdateAllOutputNames();
        }

        /// <summary>
        /// A click on a check box cell of column 0 flips it; the grid itself is read-only.
        /// </summary>
        private void OnGridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 0 || e.RowIndex < 0)
                return;
            DataGridViewCell cell = dgFiles.Rows[e.RowIndex].Cells[0];
            cell.Value = !(cell.Value is bool && (bool)cell.Value);
        }

        /// <summary>
        /// Shows the file information that ReadMediaInfo collected for the row.
        /// </summary>
        private void OnGridCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            frmMessage msg = new frmMessage();
            msg.txtMsg.Text = ((DataRowView)dgFiles.Rows[e.RowIndex].DataBoundItem)["col_playtime_msecs"].ToString();
            msg.ShowDialog();
        }

        private void OnGridDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnGridDragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;
            foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                if (Directory.Exists(path))
                    AddFolder(path);
                else
                    AddFile(path);
            }
            UpdateAllOutputNames();
        }

        /// <summary>
        /// A click below the rows clears the selection.
        /// </summary>
        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            if (dgFiles.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.None)
                dgFiles.ClearSelection();
        }

        private void OnFileSubMenuClick(object sender, EventArgs e)
        {
            OnAddFilesClick(sender, e);
        }

        private void OnVisitWebsiteClick(object sender, EventArgs e)
        {
            MenuActions.OpenUrl(AppHelper.HomepageUrl);
        }

        /// <summary>
        /// Keeps the settings, the window bounds, the output-folder list and the grid's column
        /// layout for the next start.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.Maximized = WindowState == FormWindowState.Maximized;
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.Left = Left;
                Settings.Default.Top = Top;
                Settings.Default.Width = Width;
                Settings.Default.Height = Height;
            }
            Settings.Default.NormaizeAudioFiles = normalizeConvertedAudioFilesToolStripMenuItem.Checked;
            for (int n = 0; n < priorityMenuItem.DropDownItems.Count; n++)
                if (((ToolStripMenuItem)priorityMenuItem.DropDownItems[n]).Checked)
                    Settings.Default.ThreadPriorityLevelIndex = n;
            ComboBoxLoader.AddToHistory(cmbOutputDir.Text.Trim());
            Settings.Default.OutputFolder = cmbOutputDir.SelectedIndex;
            Settings.Default.Save();
            SaveColumnVisibility();
        }
    }
}
