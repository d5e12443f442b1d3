/*
 * Sets up the main window when it loads: HandleFormLoad calls InitializeControls, which fills the
 * combo boxes, restores the saved window bounds and grid column visibility, loads profiles and
 * builds menus, and then HandleFormLoad starts a version check and may show a download message
 * form. Several lists depend on item position, since saved settings and ApplyWhenFinishedAction
 * refer to items by index rather than by text. ApplyWhenFinishedAction turns the chosen
 * when-finished index into a system action or an Explorer window. LoadColumnVisibility and
 * SaveColumnVisibility round-trip each grid column's Visible flag through an XML file under
 * AppHelper.AppDataPath.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Xml;
using App.Common;

namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        private void InitializeControls()
        {
            // Null makes empty image cells draw nothing instead of the image column's default
            // placeholder picture.
            imageColumn.DefaultCellStyle.NullValue = null;

            Text = AppHelper.MessageTitle;
            notifyIcon.Text = AppHelper.TitleAndVersion;

            // With auto-generation off, only the columns defined on the grid are shown, whatever
            // columns sourceTable holds.
            dgFiles.AutoGenerateColumns = false;
            dgFiles.DataSource = sourceTable;
            // A checkbox header replaces the first column's header, and clicking it calls
            // SetAllRowsChecked.
            DatagridViewCheckBoxHeaderCell ch = new DatagridViewCheckBoxHeaderCell();
            dgFiles.Columns[0].HeaderCell = ch;
            ch.OnCheckBoxClicked += new CheckBoxClickedHandler(SetAllRowsChecked);

            cmbOutputDir.Items.Add(Localizer.Translate(Strings.SameAsInputFolder));
            cmbOutputDir.Items.Add(Localizer.Translate(Strings.ConvertedSubfolder));
            cmbOutputDir.Items.Add(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
            cmbOutputDir.Items.Add(Strings.ChooseManually);
            ComboBoxLoader.Load();
            // The saved OutputFolder value is a position in the four items added above, so it must
            // lie between 0 and 3, or setting SelectedIndex throws.
            cmbOutputDir.SelectedIndex = Properties.Settings.Default.OutputFolder;

            RestoreWindowBounds();
            LoadColumnVisibility();
            LoadProfiles();

            // Index 2 is selected only when LoadProfiles produced at least three entries;
            // otherwise the selection is left as LoadProfiles set it.
            if (cmbProfiles.Items.Count > 2)
            { cmbProfiles.SelectedIndex = 2; }
            // These nine items must stay in this order, because ApplyWhenFinishedAction and the
            // WhenFinished setting use their positions, 0 for shut down through 8 for show output.
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.ShutDownComputer));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.SleepComputer));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.HibernateComputer));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.LogOff));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.LockComputer));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.RestartComputer));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.ExitProgram));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.DoNothing));
            whenFinishedComboBox.Items.Add(Localizer.Translate(Strings.ShowOutputInFolder));
            // A stored -1 means no saved choice, so "Do nothing" at index 7 is selected and the
            // checkbox keeps its designer state.
            if (Properties.Settings.Default.WhenFinished == -1)
            {
                whenFinishedComboBox.SelectedIndex = 7;
            }
            else
            {
                // A saved choice both restores the index and ticks the checkbox, so the action
                // will run after conversion.
                whenFinishedComboBox.SelectedIndex = Properties.Settings.Default.WhenFinished;
                whenFinishedCheckBox.Checked = true;
            }
            outputFormatComboBox.Items.Add(Strings.Mp3Format);
            outputFormatComboBox.Items.Add(Strings.WavFormat);
            outputFormatComboBox.Items.Add(Strings.FlacFormat);
            outputFormatComboBox.Items.Add(Strings.OggFormat);
            outputFormatComboBox.Items.Add(Strings.OpusFormat);
            outputFormatComboBox.Items.Add(Strings.M4aFormat);
            outputFormatComboBox.Items.Add(Strings.AacFormat);
            outputFormatComboBox.Items.Add(Strings.WmaFormat);
            outputFormatComboBox.Items.Add(Strings.Ac3Format);
            outputFormatComboBox.Items.Add(Strings.AiffFormat);
            outputFormatComboBox.Items.Add(Strings.Mp2Format);
            outputFormatComboBox.Items.Add(Strings.AmrFormat);
            outputFormatComboBox.Items.Add(Strings.WvFormat);
            // The first format added, MP3, is the default.
            outputFormatComboBox.SelectedIndex = 0;
            // The volume slider runs from 0 to 100 and starts at 70.
            volumeSlider.Maximum = 100;
            volumeSlider.Value = 70;
            stopConvertButton.Visible = false;
            HelpLinksMenu helpLinksMenu = new HelpLinksMenu();
            helpLinksMenu.BuildMenu(helpLinksMenuItem);
            // The saved priority index must point at an existing drop-down entry that is a
            // ToolStripMenuItem, or the lookup or the cast throws.
            ToolStripMenuItem item = (ToolStripMenuItem)priorityMenuItem.DropDownItems[Properties.Settings.Default.ThreadPriorityLevelIndex];
            item.Checked = true;

            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            folderBrowserDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

            normalizeConvertedAudioFilesToolStripMenuItem.Checked = Properties.Settings.Default.NormaizeAudioFiles;
            fadeInFadeOutMenuItem.Checked = Properties.Settings.Default.FadeInFadeOut;

            BuildLanguageMenu();

            RecentFiles.Initialize();
            // Missing files are dropped before UpdateMenu rebuilds the menu, so the menu lists
            // only files that still exist.
            RecentFiles.RemoveMissing();
            RecentFiles.UpdateMenu();

            Icon = ImageResources.movie_converter_48b;

            // Play is enabled at load only if the table already holds rows.
            if (sourceTable.Rows.Count > 0)
            {
                btnPlay.Enabled = true;
            }

            lblElapsedTime.Anchor = (AnchorStyles.Right);
            statusLabel.Anchor = (AnchorStyles.Right);

            dgFiles.ScrollBars = ScrollBars.Both;
            dgFiles.AutoSize = false;

            overwriteMenuItem.Checked = Properties.Settings.Default.OverwriteExistingOutputFiles;
            // The overwrite setting drives both the menu tick and the OutputFilenameHelper flag,
            // so they start out in agreement.
            OutputFilenameHelper.Overwrite = Properties.Settings.Default.OverwriteExistingOutputFiles;

            dgFiles.Refresh();
        }

        /// <summary>
        /// Restores the saved bounds in priority order: Maximized wins, and a Width of -1 means
        /// nothing was saved, so the form is centred. Otherwise the saved values are applied,
        /// except that a Height of 0 and a Left or Top of -1 are skipped. The size is then clamped
        /// to at least 300 and the position to at least 0. For example, a saved Width of 250 and
        /// Left of -20 become 300 and 0. Only these lower bounds are enforced.
        /// </summary>
        private void RestoreWindowBounds()
        {
            if (Properties.Settings.Default.Maximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else if (Properties.Settings.Default.Width == -1)
            {
                CenterToScreen();
            }
            else
            {
                Width = Properties.Settings.Default.Width;

                if (Properties.Settings.Default.Height != 0)
                {
                    Height = Properties.Settings.Default.Height;
                }

                if (Properties.Settings.Default.Left != -1)
                {
                    Left = Properties.Settings.Default.Left;
                }

                if (Properties.Settings.Default.Top != -1)
                {
                    Top = Properties.Settings.Default.Top;
                }

                if (Width < 300)
                {
                    Width = 300;
                }

                if (Height < 300)
                {
                    Height = 300;
                }

                if (Left < 0)
                {
                    Left = 0;
                }

                if (Top < 0)
                {
                    Top = 0;
                }
            }
        }

        private void HandleFormLoad(object sender, EventArgs e)
        {
            // Controls are set up before the version check so the form is ready when that check
            // runs.
            InitializeControls();


            UpdateHelper.InitializeCheckVersion();
            

            // The message form appears only when the executable's lowercased name without
            // extension differs from the one given and the setting flag is true; it is shown
            // modeless, with this form as owner.
            if (Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower() != "freeflactomp3converter" && Properties.Settings.Default.MsgDownloadAudioConverter4dots == true)
            {
                frmMsgDownloadAudioConverter msgDownloadAudioConverter = new frmMsgDownloadAudioConverter();
                msgDownloadAudioConverter.Show(this);
            }
        }


        /// <summary>
        /// Nothing runs unless whenFinishedCheckBox is ticked. Indexes 0 to 6 and 8 each start one
        /// action, 7 does nothing, and any other index also does nothing.
        /// </summary>
        private void ApplyWhenFinishedAction()
        {
            if (whenFinishedCheckBox.Checked == true)
            {
                if (whenFinishedComboBox.SelectedIndex == 0)
                {
                    ShutdownHelper.Shutdown();
                }
                else if (whenFinishedComboBox.SelectedIndex == 1)
                {
                    ShutdownHelper.Sleep();
                }
                else if (whenFinishedComboBox.SelectedIndex == 2)
                {
                    ShutdownHelper.Hibernate();
                }
                else if (whenFinishedComboBox.SelectedIndex == 3)
                {
                    ShutdownHelper.Logoff();
                }
                else if (whenFinishedComboBox.SelectedIndex == 4)
                {
                    ShutdownHelper.Lock();
                }
                else if (whenFinishedComboBox.SelectedIndex == 5)
                {
                    ShutdownHelper.Restart();
                }
                else if (whenFinishedComboBox.SelectedIndex == 6)
                {
                    Application.Exit();
                }
                else if (whenFinishedComboBox.SelectedIndex == 7)
                {
                    // do nothing
                }
                else if (whenFinishedComboBox.SelectedIndex == 8)
                {
                    // Explorer's /select switch opens the folder with the file highlighted, and
                    // the quotes keep paths with spaces intact.
                    string arguments = String.Format("/select, \"{0}\"", FirstOutputFile);
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = "explorer";
                    // Shell execution lets the bare name "explorer" be resolved without a full
                    // path.
                    startInfo.UseShellExecute = true;
                    startInfo.Arguments = arguments;
                    Process.Start(startInfo);
                }
            }
        }


        /// <summary>
        /// If the layout file is missing, the grid keeps its designer defaults. DTDs are ignored
        /// and the resolver is null, so reading fetches no external resources. Rows named "row" in
        /// any case and names the grid lacks are skipped. Boolean.Parse throws on any value other
        /// than True or False, ignoring case.
        /// </summary>
        private void LoadColumnVisibility()
        {
            DataTable layoutTable = new DataTable("CSVLines");
            if (File.Exists(AppHelper.AppDataPath + "dgFilesColumnLayout.xml"))
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(AppHelper.AppDataPath + "dgFilesColumnLayout.xml", readerSettings))
                {
                    // The table starts with no columns, so ReadXml builds them from the schema
                    // that SaveColumnVisibility writes into the file.
                    layoutTable.ReadXml(reader);
                }
                for (int i = 0; i < layoutTable.Rows.Count; i++)
                {
                    if (layoutTable.Rows[i]["ColumnName"].ToString().ToLower() != "row")
                    {
                        if (dgFiles.Columns.Contains(layoutTable.Rows[i]["ColumnName"].ToString()))
                        {
                            dgFiles.Columns[layoutTable.Rows[i]["ColumnName"].ToString()].Visible = Boolean.Parse(layoutTable.Rows[i]["ColumnVisible"].ToString());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes one row per grid column, in grid order, holding the column's name and its Visible
        /// flag.
        /// </summary>
        private void SaveColumnVisibility()
        {
            DataTable layoutTable = new DataTable("CSVLines");

            layoutTable.Columns.Add("ColumnName");
            layoutTable.Columns.Add("ColumnVisible", typeof(Boolean));

            for (int i = 0; i < dgFiles.Columns.Count; i++)
            {
                DataRow toInsert = layoutTable.NewRow();
                toInsert["ColumnName"] = dgFiles.Columns[i].Name;
                // The string "True" or "False" is converted by the table into its Boolean column.
                toInsert["ColumnVisible"] = dgFiles.Columns[i].Visible.ToString();
                layoutTable.Rows.Add(toInsert);
            }

            if (!Directory.Exists(AppHelper.AppDataPath))
            {
                // The folder must exist before WriteXml, which fails when the directory is
                // missing.
                Directory.CreateDirectory(AppHelper.AppDataPath);
            }

            if (!Directory.Exists(AppHelper.AppDataPath))
            {
                Directory.CreateDirectory(AppHelper.AppDataPath);
            }

            // WriteSchema stores the column types so LoadColumnVisibility can rebuild the table
            // from this file alone.
            layoutTable.WriteXml(AppHelper.AppDataPath + "dgFilesColumnLayout.xml", XmlWriteMode.WriteSchema);
        }
    }
}
