/*
 * Handles the main form's menu, keyboard and profile-editor events. Menu clicks set the conversion
 * process priority, switch the UI language by rebuilding the whole form, open recent files,
 * folders and playlists, and pass share actions to MenuActions. Profiles are held in parallel
 * collections in the same order: the dtprofile table, the formatSettings list and the cmbProfiles
 * items, so one index means one profile. Saving replaces a table row in place and writes the table
 * to XML, and duplicating appends to each collection. Property-grid edits are checked as integers
 * and rolled back when they fail.
 */
#region Imports

using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;
using BelneVan.Properties;
using App.Common;

#endregion
namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        #region Menu Events

        /// <summary>
        /// Makes the priority drop-down act like a radio group. It stores the chosen level in
        /// priorityLevel and, if the psFFMpeg process is still running, applies the matching
        /// ProcessPriorityClass to it at once.
        /// </summary>
        private void SetProcessPriority(object sender, EventArgs e)
        {
            ToolStripMenuItem tMenu = (ToolStripMenuItem)sender;

            // Clicking the item that is already checked changes nothing, so the handler stops
            // here.
            if (tMenu.Checked)
                return;

            // Unchecks every entry first, so only the clicked one ends up checked. Each drop-down
            // entry is cast to ToolStripMenuItem.
            for (int n = 0; n < priorityMenuItem.DropDownItems.Count; n++)
                (priorityMenuItem.DropDownItems[n] as ToolStripMenuItem).Checked = false;

            // Each branch below pairs one menu item with one PriorityLevel value and one
            // ProcessPriorityClass. A new priority entry needs its own branch here, or it will be
            // checked but change nothing.
            tMenu.Checked = true;

            if (tMenu == realTimePriorityItem)
            {
                // priorityLevel keeps the chosen level after the running process ends; a live
                // process is also changed at once.
                priorityLevel = PriorityLevel.RealTime2;
                if ((psFFMpeg != null) && (!psFFMpeg.HasExited))
                    psFFMpeg.PriorityClass = ProcessPriorityClass.RealTime;
            }
            else if (tMenu == highPriorityItem)
            {
                // The HasExited check keeps a finished process from being touched, since its
                // priority can no longer be set. The stored level still changes.
                priorityLevel = PriorityLevel.High2;
                if ((psFFMpeg != null) && (!psFFMpeg.HasExited))
                    psFFMpeg.PriorityClass = ProcessPriorityClass.High;
            }
            else if (tMenu == normalPriorityItem)
            {
                priorityLevel = PriorityLevel.Normal2;
                if ((psFFMpeg != null) && (!psFFMpeg.HasExited))
                    psFFMpeg.PriorityClass = ProcessPriorityClass.Normal;
            }
            else if (tMenu == aboveNormalPriorityItem)
            {
                priorityLevel = PriorityLevel.AboveNormal2;
                if ((psFFMpeg != null) && (!psFFMpeg.HasExited))
                    psFFMpeg.PriorityClass = ProcessPriorityClass.AboveNormal;
            }
            else if (tMenu == belowNormalPriorityItem)
            {
                priorityLevel = PriorityLevel.BelowNormal2;
                if ((psFFMpeg != null) && (!psFFMpeg.HasExited))
                    psFFMpeg.PriorityClass = ProcessPriorityClass.BelowNormal;
            }
            else if (tMenu == idlePriorityItem)
            {
                priorityLevel = PriorityLevel.Idle2;
                if ((psFFMpeg != null) && (!psFFMpeg.HasExited))
                    psFFMpeg.PriorityClass = ProcessPriorityClass.Idle;
            }
        }

        /// <summary>
        /// Process.Start is given the homepage address itself, so the system opens it with its
        /// default handler for that address.
        /// </summary>
        private void OpenHomepage(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(AppHelper.HomepageUrl);
        }

        private void CheckForUpdates(object sender, EventArgs e)
        {
            // The false argument is passed straight to UpdateHelper.CheckVersion.
            UpdateHelper.CheckVersion(false);
        }

        #endregion

        #region KeyUpDown Events

        /// <summary>
        /// With SuppressKeyPress set, the KeyPress event is not raised for this key and the system
        /// beep is not played.
        /// </summary>
        private void SuppressKeyPressSound(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
        }

        private void OnEscapeKeyDown(object sender, KeyEventArgs e)
        {
            // Escape works only while a conversion can be stopped, that is, while the stop button
            // is both visible and enabled. OnStopConvertClick is called with null for sender and
            // arguments.
            if (e.KeyCode == Keys.Escape)
            {
                if (stopConvertButton.Visible && stopConvertButton.Enabled)
                    OnStopConvertClick(null, null);
            }
        }

        #endregion

        #region Profile Events

        /// <summary>
        /// The combo box index is used directly as an index into formatSettings. This depends on
        /// both being kept in the same order.
        /// </summary>
        private void OnProfileSelectionChanged(object sender, EventArgs e)
        {
            formatPropertyGrid.SelectedObject = formatSettings[cmbProfiles.SelectedIndex];
        }

        private void SaveProfile(object sender, EventArgs e)
        {
            // The user must confirm with Yes before anything is checked or written.
            if (AppHelper.AskYesNo(Resources.frmMain_cmdProfileSave_Click_Override_profile_, Resources.frmMain_cmdProfileSave_Click_Question) != DialogResult.Yes)
                return;

            // A name made only of spaces counts as empty and is rejected.
            if (cmbProfiles.Text.Trim() == string.Empty)
            {
                AppHelper.ShowMessage(Resources.frmMain_cmdProfileSave_Click_Profile_Name_text_empty);
                return;
            }

            string ProfileName = cmbProfiles.Text;
            FormatSetting tProfile = (FormatSetting)formatPropertyGrid.SelectedObject;
            DataRow tDataRow = null;

            // A fresh row is built instead of editing the old one. Columns not set below keep the
            // table's default values.
            tDataRow = Instance.dtprofile.NewRow();

            #region Checking data.

            // Each field is checked only by whether int.Parse succeeds after lowercasing and
            // removing a suffix. The parsed numbers themselves are not used. The first failure
            // shows its message and stops the save before the table is touched.
            try
            {
                int tBitRate = int.Parse(tProfile.BitRate.ToLower().Replace(Resources.frmMain_ButtonModifyProfile_Click_k, ""));
            }
            catch
            {
                AppHelper.ShowMessage(Resources.frmMain_ButtonModifyProfile_Click_Bit_Rate_text_invalid);
                return;
            }
            try
            {
                int tSamplingRate = int.Parse(tProfile.SamplingRate.ToLower().Replace(Resources.frmMain_ButtonModifyProfile_Click_k, ""));
            }
            catch
            {
                AppHelper.ShowMessage(Resources.frmMain_ButtonModifyProfile_Click_Sampling_Rate_text_invalid);
                return;
            }
            try
            {
                // For example, a volume of "150%" becomes "150" and passes, while "1.5%" or an
                // empty value fails int.Parse and stops the save.
                int tVolumeGain = int.Parse(tProfile.VolumeControl.ToLower().Replace("%", ""));
            }
            catch
            {
                AppHelper.ShowMessage(Resources.frmMain_ButtonModifyProfile_Click_Volume_Control_text_invalid);
                return;
            }
            #endregion

            // The row takes its name from the combo box text, which may have been typed over. The
            // combo item and the formatSettings entry for this index are not renamed here.
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_ProfileName] = cmbProfiles.Text;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_BitRate] = tProfile.BitRate;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_SamplingRate] = tProfile.SamplingRate;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Mode] = tProfile.AudioChannels;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_VolumeControl] = tProfile.VolumeControl;
            tDataRow[Resources.frmMain_cmfClone_Click_Keepthesamemetadata] = tProfile.KeepTheSameMetadata;
            tDataRow[Resources.frmMain_cmfClone_Click_ID3v2] = tProfile.ID3v2;
            tDataRow[Resources.frmMain_cmfClone_Click_EncodeMode] = tProfile.EncodeMode;
            tDataRow[Resources.frmMain_cmfClone_Click_VBRQuality] = tProfile.VBRQuality;

            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Title] = tProfile.Title;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Timestamp] = tProfile.Timestamp;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Author] = tProfile.Author;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Copyright] = tProfile.Copyright;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Comment] = tProfile.Comment;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Album] = tProfile.Album;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Track] = tProfile.Track;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Date] = tProfile.Date;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Artist] = tProfile.Artist;
            tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Genre] = tProfile.Genre;
            tDataRow[Resources.frmMain_cmfClone_Click_LeaveAlbumArtWithoutReEncodingstring] = tProfile.KeepAlbumArt;
            tDataRow[Resources.frmMain_cmfClone_Click_WriteID3v2_3Tagswithencoding] = tProfile.WriteID3v2_3Tags;
                       
            // Removing and then inserting at the same index swaps the row in place. This keeps the
            // table order matching the combo box and formatSettings.
            Instance.dtprofile.Rows.RemoveAt(cmbProfiles.SelectedIndex);
            Instance.dtprofile.Rows.InsertAt(tDataRow, cmbProfiles.SelectedIndex);
            
            try
            {
                // Any error from the delete is ignored, and the save goes on to write the file.
                File.Delete(AppHelper.AppDataPath + Resources.frmMain_cmdProfileSave_Click_FLVConvertRulexml);
            }
            catch
            {
            }

            // The data folder and its settings subfolder are created if missing, so the WriteXml
            // call does not fail on a missing directory.
            if (!Directory.Exists(AppHelper.AppDataPath))
                Directory.CreateDirectory(AppHelper.AppDataPath);

            if (!Directory.Exists(AppHelper.AppDataPath + Resources.frmMain_cmfClone_Click_Settings))
                Directory.CreateDirectory(AppHelper.AppDataPath + Resources.frmMain_cmfClone_Click_Settings);

            // WriteSchema stores the table schema with the rows, so the column definitions can be
            // read back from the same file.
            Instance.dtprofile.WriteXml(AppHelper.AppDataPath + Resources.frmMain_cmdProfileSave_Click_FLVConvertRulexml, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Asks for a new name, copies the selected profile's row under that name and appends the
        /// copy to each parallel collection. This method does not write the XML file.
        /// </summary>
        private void DuplicateProfile(object sender, EventArgs e)
        {
            frmProfileName tfrmProfileName = new frmProfileName();

            if (tfrmProfileName.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Copying by column index gives the copy every column of the original, including
                // any not read back into FormatSetting below.
                DataRow oldDataRow = dtprofile.Rows[cmbProfiles.SelectedIndex];
                DataRow DataRow = dtprofile.NewRow();

                for (int n = 0; n < dtprofile.Columns.Count; n++)
                    DataRow[n] = oldDataRow[n];

                DataRow[Resources.frmMain_ButtonModifyProfile_Click_ProfileName] = tfrmProfileName.txtProfileName.Text;
                // The new row is added at the end of the table. The matching formatSettings entry
                // and combo item are also appended at the end, so all three stay at the same
                // index.
                Instance.dtprofile.Rows.Add(DataRow);

                DataRow tDataRow = DataRow;
                // The FormatSetting is rebuilt from the new row's values as strings, in the same
                // form the grid edits. Here profileNames also gets the new name.
                FormatSetting tProfile = new FormatSetting();
                tProfile.AudioChannels = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Mode].ToString();
                tProfile.BitRate = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_BitRate].ToString();
                profileNames.Add(tDataRow[Resources.frmMain_ButtonModifyProfile_Click_ProfileName].ToString());
                tProfile.SamplingRate = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_SamplingRate].ToString();
                tProfile.VolumeControl = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_VolumeControl].ToString();
                tProfile.Title = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Title].ToString();
                tProfile.Timestamp = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Timestamp].ToString();
                tProfile.Author = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Author].ToString();
                tProfile.Copyright = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Copyright].ToString();
                tProfile.Comment = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Comment].ToString();
                tProfile.Album = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Album].ToString();
                tProfile.Track = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Track].ToString();
                tProfile.Date = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Date].ToString();
                tProfile.Artist = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Artist].ToString();
                tProfile.Genre = tDataRow[Resources.frmMain_ButtonModifyProfile_Click_Genre].ToString();
                tProfile.KeepTheSameMetadata = tDataRow[Resources.frmMain_cmfClone_Click_Keepthesamemetadata].ToString();
                tProfile.EncodeMode = tDataRow[Resources.frmMain_cmfClone_Click_EncodeMode].ToString();
                tProfile.VBRQuality = tDataRow[Resources.frmMain_cmfClone_Click_VBRQuality].ToString();
                tProfile.ID3v2 = tDataRow[Resources.frmMain_cmfClone_Click_ID3v2].ToString();
                tProfile.WriteID3v2_3Tags = tDataRow[Resources.frmMain_cmfClone_Click_WriteID3v2_3Tagswithencoding].ToString();
                tProfile.KeepAlbumArt = tDataRow[Resources.frmMain_cmfClone_Click_LeaveAlbumArtWithoutReEncodingstring].ToString();
                formatSettings.Add(tProfile);
                cmbProfiles.Items.Add(tDataRow[Resources.frmMain_ButtonModifyProfile_Click_ProfileName].ToString());
                // Selecting the last item, the new copy, raises the combo box's selection change.
                cmbProfiles.SelectedIndex = cmbProfiles.Items.Count - 1; //display new copied profile
            }
            // The name dialog is disposed whether it was confirmed or cancelled.
            tfrmProfileName.Dispose();
        }

        #endregion

        #region Language Selector Code.

        /// <summary>
        /// Adds one menu entry per language, taking text, code and image from the same index in the
        /// three frmLanguage lists. Entries are added in list order, so drop-down position n
        /// matches language n. OnLanguageSelected relies on this.
        /// </summary>
        void BuildLanguageMenu()
        {
            for (int n = 0; n < frmLanguage.LangCodes.Count; n++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = frmLanguage.LangDesc[n];
                // The language code is kept in Tag. The click handler reads it back from there and
                // compares it with the saved setting.
                item.Tag = frmLanguage.LangCodes[n];
                item.Image = frmLanguage.LangImg[n];
                item.Click += new EventHandler(OnLanguageSelected);

                if (item.Tag.ToString() == Settings.Default.Language)
                    item.Checked = true;

                languageMenuItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Applies the chosen language and then checks its entry by position. ApplyLanguage
        /// rebuilds the form first, so the entry is looked up again in the current languageMenuItem
        /// instead of using the clicked item.
        /// </summary>
        void OnLanguageSelected(object sender, EventArgs e)
        {
            ToolStripMenuItem tItem = (ToolStripMenuItem)sender;
            string tLangCode = tItem.Tag.ToString();

            ApplyLanguage(tLangCode);

            for (int n = 0; n < frmLanguage.LangCodes.Count; n++)
                if (frmLanguage.LangCodes[n] == tLangCode)
                {
                    ToolStripMenuItem tSelectedItem = (ToolStripMenuItem)languageMenuItem.DropDownItems[n];
                    tSelectedItem.Checked = true;
                }
        }

        /// <summary>
        /// Rebuilds the whole form in the new language. The code is saved to settings before
        /// Localizer2.LoadLanguage, which takes no argument.
        /// </summary>
        void ApplyLanguage(string pLangCode)
        {
            Settings.Default.Language = pLangCode;
            Localizer2.LoadLanguage();
            // The maximized state is recorded and the window set to Normal before the controls are
            // rebuilt. It is maximized again afterwards.
            bool tIsMaximized = (this.WindowState == FormWindowState.Maximized);
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;

            // The existing controls are removed first, so InitializeComponent and
            // InitializeControls create a complete new set in their place.
            this.Controls.Clear();

            InitializeComponent();
            InitializeControls();

            if (tIsMaximized)
                this.WindowState = FormWindowState.Maximized;

            // ResumeLayout(true) forces an immediate layout of the rebuilt controls.
            this.ResumeLayout(true);

        }

        /// <summary>
        /// Checks the bit rate, sampling rate and volume fields as soon as they change in the grid.
        /// It tells which field changed by comparing the grid label with the translated resource
        /// text, so these labels must match the current translation.
        /// </summary>
        private void OnFormatPropertyChanged(object s, PropertyValueChangedEventArgs e)
        {
            FormatSetting pProfile = (FormatSetting)formatPropertyGrid.SelectedObject;
            // HasError tells the finally block whether to undo the edit.
            bool HasError = false;
            try
            {
                if (e.ChangedItem.Label == Localizer.Translate(Resources.frmMain_proGrid_PropertyValueChanged_BitRate))
                {
                    #region Bit Rate checking
                    try
                    {
                        int mBitRate = int.Parse(pProfile.BitRate.ToLower().Replace(Resources.frmMain_ButtonModifyProfile_Click_k, ""));
                    }
                    catch
                    {
                        AppHelper.ShowMessage(Resources.frmMain_ButtonModifyProfile_Click_Bit_Rate_text_invalid);
                        HasError = true;
                        // The return still runs the finally block, which restores the old value.
                        return;
                    }
                    #endregion
                }
                if (e.ChangedItem.Label == Localizer.Translate(Resources.frmMain_proGrid_PropertyValueChanged_SamplingRate))
                {
                    #region Sampling Rate checking
                    try
                    {
                        int mSamplingRate = int.Parse(pProfile.SamplingRate.ToLower().Replace(Resources.frmMain_ButtonModifyProfile_Click_k, ""));
                    }
                    catch
                    {
                        AppHelper.ShowMessage(Resources.frmMain_ButtonModifyProfile_Click_Sampling_Rate_text_invalid);
                        HasError = true;
                        return;
                    }
                    #endregion
                }
                if (e.ChangedItem.Label == Localizer.Translate(Resources.frmMain_proGrid_PropertyValueChanged_VolumeGain))
                {
                    #region Volume Control checking
                    try
                    {
                        // For example, typing "abc" as the volume makes int.Parse fail. The
                        // message is shown and the finally block puts back the previous value.
                        int mVolumeGain = int.Parse(pProfile.VolumeControl.ToLower().Replace("%", ""));
                    }
                    catch
                    {
                        AppHelper.ShowMessage(Resources.frmMain_ButtonModifyProfile_Click_Volume_Control_text_invalid);
                        HasError = true;
                        return;
                    }
                    #endregion
                }
            }
            finally
            {
                if (HasError)
                {
                    // The old value is written back through the property descriptor, and the grid
                    // is refreshed so it shows that value.
                    e.ChangedItem.PropertyDescriptor.SetValue(formatPropertyGrid.SelectedObject, e.OldValue);
                    formatPropertyGrid.Refresh();
                }
            }
        }

        #endregion

        #region Menu File Events

        /// <summary>
        /// The clicked item's text is used as the file path, both for adding the file and for
        /// moving it up in the recent list.
        /// </summary>
        private void OnRecentFileClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // The finally block resets the cursor to null, which makes the form use its
                // parent's cursor again, even if AddFile throws. Output names are updated only
                // when no exception escapes.
                this.Cursor = Cursors.WaitCursor;
                AddFile(e.ClickedItem.Text);
                RecentFiles.AddRecentFile(e.ClickedItem.Text);
            }
            finally
            { this.Cursor = null; }
            UpdateAllOutputNames();
        }

        private void NoOp(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the recent-file handler, no wait cursor is shown while the folder is added.
        /// </summary>
        private void OnRecentFolderClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            AddFolder(e.ClickedItem.Text);
            RecentFiles.AddRecentFolder(e.ClickedItem.Text);
            UpdateAllOutputNames();
        }

        private void OnRecentEntryClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // SilentAddErr is cleared first, so the dialog below shows only text gathered during
            // this import.
            SilentAddErr = "";
            PlaylistImporter.ImportPlaylist(e.ClickedItem.Text);
            // The playlist is added to the recent list even when the import reports errors.
            RecentFiles.AddRecentPlaylist(e.ClickedItem.Text);

            if (SilentAddErr != string.Empty)
            {
                // All collected error text is shown in one modal frmMessage, which is disposed
                // once it is closed.
                frmMessage msg = new frmMessage();
                msg.txtMsg.Text = SilentAddErr;
                msg.ShowDialog();
                msg.Dispose();
            }

            UpdateAllOutputNames();
        }

        private void OnShareFacebookClick(object sender, EventArgs e)
        {
            MenuActions.ShareOnFacebook();
        }

        private void OnShareTwitterClick(object sender, EventArgs e)
        {
            MenuActions.ShareOnTwitter();
        }

        private void OnShareGooglePlusClick(object sender, EventArgs e)
        {
            MenuActions.ShareOnGooglePlus();
        }

        private void OnShareLinkedInClick(object sender, EventArgs e)
        {
            MenuActions.ShareOnLinkedIn();
        }

        private void OnShareByMailClick(object sender, EventArgs e)
        {
            MenuActions.ShareByMail();
        }

        /// <summary>
        /// Lets the user pick a playlist, imports it, records it as recent and shows any collected
        /// errors. This is the same sequence as the recent-playlist handler.
        /// </summary>
        private void OnImportListClick(object sender, EventArgs e)
        {
            SilentAddErr = "";
            openFileDialog.Filter = Resources.frmMain_ButtonAddFile_Click_MP3_files;
            openFileDialog.FilterIndex = 0;
            // The file name is cleared so the dialog does not start with the last chosen file.
            openFileDialog.FileName = "";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                PlaylistImporter.ImportPlaylist(openFileDialog.FileName);
                RecentFiles.AddRecentPlaylist(openFileDialog.FileName);

                if (SilentAddErr != string.Empty)
                {
                    frmMessage msg = new frmMessage();
                    msg.txtMsg.Text = SilentAddErr;
                    msg.ShowDialog();
                    msg.Dispose();
                }
            }

            // Output names are refreshed even when the dialog is cancelled.
            UpdateAllOutputNames();
        }

        /// <summary>
        /// Only flips the menu item's checked mark. Nothing else in this file is changed.
        /// </summary>
        private void OnNormalizeToggled(object sender, EventArgs e)
        {
            this.normalizeConvertedAudioFilesToolStripMenuItem.Checked = !this.normalizeConvertedAudioFilesToolStripMenuItem.Checked;
        }
        #endregion
    }
}
