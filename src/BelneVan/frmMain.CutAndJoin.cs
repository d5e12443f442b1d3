/*
 * Handles cutting and joining for the file grid dgFiles, whose rows are bound to DataTable rows.
 * Cutting opens frmCut on the current row. Grouping marks two or more selected rows as Merged with
 * a shared MergeGroup number and a random back colour, then refreshes output names, and the status
 * image column reads those same flags. The join runs on the bwConvertJoin worker, which starts
 * psFFMpeg, scans its standard error for time= progress and error lines, and reports a running
 * total that OnJoinProgressChanged fits into the progress bar.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using BelneVan.Properties;
using System.ComponentModel;
using App.Common;

namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// Overriden to release resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void ToggleFadeInFadeOut(object sender, EventArgs e)
        {
            // Only switching the option on asks for settings first; cancelling that dialog leaves
            // the menu check and the saved setting unchanged.
            if (fadeInFadeOutMenuItem.Checked == false)
            {
                frmFadeInOut n = new frmFadeInOut();
                if (n.ShowDialog() == DialogResult.Cancel) return;
            }
            fadeInFadeOutMenuItem.Checked = !fadeInFadeOutMenuItem.Checked;
            Settings.Default.FadeInFadeOut = fadeInFadeOutMenuItem.Checked;
        }

        private void OnStopMouseClick(object sender, MouseEventArgs e)
        {

        }

        private void OpenCutDialog(object sender, EventArgs e)
        {
            // With no current row there is nothing to cut, so the handler returns silently.
            if (dgFiles.CurrentRow == null) return;

            var rw = (DataRowView)dgFiles.CurrentRow.DataBoundItem;
            var dlg = new frmCut(rw["Source"].ToString(), rw.Row);
            // frmCut receives the bound DataRow itself; on OK the grid is only repainted, not
            // rebound, so the new values appear on redraw.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                dgFiles.Invalidate();
            }
            dlg.Dispose();

        }

        private void FormatStatusCell(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dgFiles.Columns[e.ColumnIndex] == imageColumn)
            {
                // The row index is checked against the grid's rows before the bound item is read.
                if (e.RowIndex < dgFiles.Rows.Count)
                {
                    var rw = (DataRowView)dgFiles.Rows[e.RowIndex].DataBoundItem;
                    var row = rw.Row;

                    // SASE is tested before Merged, so a row with both flags shows the cut icon; a
                    // row with neither gets no image.
                    var cut = (bool)row["SASE"];
                    if (cut == true)
                    {
                        e.Value = ImageResources.cut;
                        return;
                    }
                    var merged = (bool)row["Merged"];
                    if (merged == true)
                    {
                        e.Value = ImageResources.merge_16;
                        return;
                    }

                    e.Value = null;
                }
            }
        }

        private void ColorSelectedRows(object sender, EventArgs e)
        {
            if (dgFiles.SelectedRows.Count > 1)
            {
                // Darkens the current highlight by 50 per channel and wraps any negative channel
                // to 255 (30 becomes -20, then 255); this value is stored back as the highlight
                // once the group is painted.
                int nR, nG, nB;
                nR = highlightColor.R; nG = highlightColor.G; nB = highlightColor.B;
                nR -= 50; nG -= 50; nB -= 50;
                if (nR < 0) nR = 255;
                if (nG < 0) nG = 255;
                if (nB < 0) nB = 255;

                var rand = new Random();
                // Random channels fall in 0 to 254, and drawing repeats until at least one exceeds
                // 50, so a group is never painted near black.
                while (true)
                {
                    highlightColor = Color.FromArgb(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255));
                    if (highlightColor.R > 50 || highlightColor.G > 50 || highlightColor.B > 50) break;
                }
                // Every selected row gets the same MergeGroup number and colour, which ties them
                // into one join group.
                for (int i = 0; i < dgFiles.SelectedRows.Count; i++)
                {
                    var rw = (DataRowView)dgFiles.SelectedRows[i].DataBoundItem;
                    var row = rw.Row;
                    row["Merged"] = true;
                    row["MergeGroup"] = groupCounter;
                    dgFiles.SelectedRows[i].DefaultCellStyle.BackColor = highlightColor;
                }
                // Advancing the counter gives the next group a distinct number.
                groupCounter++;
                highlightColor = Color.FromArgb(nR, nG, nB);
                dgFiles.Invalidate();

                UpdateAllOutputNames();
            }
            else AppHelper.ShowMessage(StringTable.GetString(18207));
        }

        private void OnJoinDoWork(object sender, DoWorkEventArgs e)
        {
            psFFMpeg.Start();
            SetThreadPriorityLevel(psFFMpeg);

            while (true)
            {
                int nTempTotal = CompletedSecs;
                bool bProgress = false;
                string strLastLine = "";
                string strLine;
                // Standard error is read line by line until the stream ends or cancellation is
                // requested; ffmpeg writes its progress there.
                while ((strLine = psFFMpeg.StandardError.ReadLine()) != null)
                {
                    strLastLine = strLine;
                    Application.DoEvents();
                    if (bwConvertJoin.CancellationPending) break;

                    if (strLine != null && strLine.Contains("time="))
                    {
                        bProgress = true;
                        try
                        {

                            // For "time=00:01:23.45" the end index is the dot, plus 3 keeps
                            // "00:01:23.45", giving 0 h, 1 min, 23 s and 450 ms.
                            int nIndexStart = strLine.LastIndexOf("time=") + "time=".Length;
                            int nIndexEnd = strLine.IndexOf(".", nIndexStart);
                            string strTempTime = strLine.Substring(nIndexStart, nIndexEnd - nIndexStart + 3);

                            var temp = new TimeSpan(0, int.Parse(strTempTime.Substring(0, 2)), int.Parse(strTempTime.Substring(3, 2)), int.Parse(strTempTime.Substring(6, 2)), int.Parse(strTempTime.Substring(9, 2)) * 10);
                            // That span totals 83450 ms, so nTemp is 8345, counted in hundredths
                            // of a second.
                            int nTemp = (int)(temp.TotalMilliseconds / 10);
                            // nTempTotal is captured once per outer pass, so each time= line
                            // replaces the previous reading instead of adding to it.
                            CompletedSecs = nTempTotal + nTemp;

                            bwConvertJoin.ReportProgress(1, CompletedSecs);
                        }
                        catch { }
                    }
                    else if (strLine != null && strLine.ToLower().StartsWith("error"))
                    {
                        // Error lines are collected unless they mention "at EOF".
                        if (strLine.Contains("at EOF") == false)
                        {
                            errstr += strLine + "\r\n";
                        }
                    }
                }
                // If a whole pass produced no progress line, its last line is kept as error text.
                if (!bProgress) errstr += strLastLine + "\r\n";
                if (psFFMpeg.HasExited) break;
            }

            if (KeepAlbumArt)
            {
                // Both cell values come from the row at SelectedDTRowIndex, using column names
                // looked up in the string table.
                string strSecondArg = sourceTable.Rows[SelectedDTRowIndex][StringTable.GetString(10059)].ToString();
                string strFirstArg = sourceTable.Rows[SelectedDTRowIndex][StringTable.GetString(14848)].ToString();
                FFMpegAlbumArtHelper.WriteAlbumArt(strFirstArg, strSecondArg);
            }
        }

        private void OnJoinProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Any count of zero or less, or one above the maximum, fills the bar completely.
            if (CompletedSecs > 0 && CompletedSecs <= progressBar.Maximum)
            {
                progressBar.Value = CompletedSecs;
            }
            else progressBar.Value = progressBar.Maximum;
        }

        private void SetToolbarEnabled(bool enabled)
        {
            foreach (ToolStripItem item in MainToolStrip.Items)
            {
                // Convert and stop keep their state while the toolbar toggles.
                if (item == convertButton || item == stopConvertButton) continue;
                item.Enabled = enabled;
            }
        }

        private void ToggleOverwrite(object sender, EventArgs e)
        {
            overwriteMenuItem.Checked = !overwriteMenuItem.Checked;
            // The setting is flipped on its own rather than copied from the menu, then passed to
            // OutputFilenameHelper.
            Settings.Default.OverwriteExistingOutputFiles = !Settings.Default.OverwriteExistingOutputFiles;
            OutputFilenameHelper.Overwrite = Settings.Default.OverwriteExistingOutputFiles;
        }

        private void OpenLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help address is handed to the shell, which opens it with the default handler.
            Process.Start(AppHelper.HelpUrl);
        }
    }
}
