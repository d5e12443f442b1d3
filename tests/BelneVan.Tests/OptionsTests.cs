using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using App.Common;
using BelneVan.Properties;
using Xunit;

namespace BelneVan.Tests
{
    /// <summary>
    /// Drives the main form through Ui and checks which options survive a restart and which
    /// programs its menu actions launch.
    /// </summary>
    public class OptionsTests
    {
        [Fact]
        public void ClosingKeepsTheChoicesForTheNextStart()
        {
            string folder = Ui.NewFolder();
            // The per-user config file is deleted and reloaded, so the first Ui starts from
            // defaults and any value seen after the restart can only come from the close below.
            File.Delete(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
            Settings.Default.Reload();
            try
            {
                using (var ui = new Ui())
                {
                    ui.Form.cmbOutputDir.Items.Add(folder);
                    ui.Form.cmbOutputDir.SelectedIndex = ui.Form.cmbOutputDir.Items.Count - 1;
                    ui.Field<ComboBox>("whenFinishedComboBox").SelectedIndex = 2;
                    ui.Call("SetProcessPriority", ui.Field<ToolStripMenuItem>("highPriorityItem"), null);
                    var normalize = ui.Field<ToolStripMenuItem>("normalizeConvertedAudioFilesToolStripMenuItem");
                    bool wasNormalizing = normalize.Checked;
                    ui.Call("OnNormalizeToggled", null, null);
                    Assert.NotEqual(wasNormalizing, normalize.Checked);
                    // Forcing the item on fixes the expected restored value, whatever state the
                    // toggle left it in.
                    normalize.Checked = true;
                    ui.Form.Width = 640;
                    // The closing handler is called with UserClosing because the second Ui must
                    // read back what this close writes.
                    ui.Call("OnFormClosing", null, new FormClosingEventArgs(CloseReason.UserClosing, false));
                }
                using (var ui = new Ui())
                {
                    Assert.Equal(folder, ui.Form.cmbOutputDir.Text);
                    Assert.Equal(2, ui.Field<ComboBox>("whenFinishedComboBox").SelectedIndex);
                    Assert.True(ui.Field<ToolStripMenuItem>("highPriorityItem").Checked);
                    Assert.True(ui.Field<ToolStripMenuItem>("normalizeConvertedAudioFilesToolStripMenuItem").Checked);
                    Assert.Equal(640, ui.Form.Width);
                    // Settings left as they were are kept too: the language menu still shows English.
                    Assert.True(((ToolStripMenuItem)ui.Field<ToolStripMenuItem>("languageMenuItem").DropDownItems[0]).Checked);
                }
            }
            finally
            {
                // Each setting is put back to its declared default by converting the default
                // string with its type's converter. It is then saved so later tests and runs do
                // not inherit these choices.
                foreach (System.Configuration.SettingsProperty p in Settings.Default.Properties)
                    Settings.Default[p.Name] = System.ComponentModel.TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
                Settings.Default.Save();
                // The output-folder list file is removed as well.
                File.Delete(AppHelper.AppDataPath + "OutputFolders.txt");
            }
        }

        [Fact]
        public void TheColumnLayoutIsSavedAndRestored()
        {
            using (var ui = new Ui())
            {
                // The grid's column names are hidden strings; names are given here as the real ones would be.
                var columns = ui.Form.dgFiles.Columns;
                for (int i = 0; i < columns.Count; i++)
                    columns[i].Name = "column" + i;
                columns[3].Visible = false;
                // Column 3 is hidden when saving, then both columns are changed. Loading must
                // restore exactly the saved state: 3 hidden again, 5 visible again.
                ui.Call("SaveColumnVisibility");
                columns[3].Visible = true;
                columns[5].Visible = false;

                ui.Call("LoadColumnVisibility");

                Assert.False(columns[3].Visible);
                Assert.True(columns[5].Visible);
                // The layout file is deleted so the next Ui does not load the altered visibility.
                File.Delete(AppHelper.AppDataPath + "dgFilesColumnLayout.xml");
            }
        }

        [Fact]
        public void FadeDialogSetsTheFadesOnlyOnOk()
        {
            using (var ui = new Ui())
            {
                var fade = ui.Field<ToolStripMenuItem>("fadeInFadeOutMenuItem");
                fade.Checked = false;
                // With Cancel the dialog must leave the menu item unchecked.
                ui.Answer = DialogResult.Cancel;
                ui.Call("ToggleFadeInFadeOut", null, null);
                Assert.False(fade.Checked);

                ui.OnDialog = f =>
                {
                    var numbers = f.Controls.OfType<NumericUpDown>().ToList();
                    // The second NumericUpDown in control order is the fade-out length, as the
                    // FadeOutSecs assertion shows.
                    numbers[1].Value = 2.5m;
                    f.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                };
                ui.Call("ToggleFadeInFadeOut", null, null);
                Assert.True(fade.Checked);
                Assert.True(Settings.Default.FadeInFadeOut);
                Assert.Equal(2.5m, Settings.Default.FadeOutSecs);
                Assert.Equal("123.45", ui.Call("GetSecsTimeFromMsecs", 12345));
            }
        }

        [Fact]
        public void ChoosingALanguageRebuildsTheWindowInIt()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                ui.Form.AddFile(Ui.Tone(dir, "a.wav"));
                try
                {
                    // In the language menu, index 1 is German here and index 0 is English, as the
                    // first test checks.
                    var german = ui.Field<ToolStripMenuItem>("languageMenuItem").DropDownItems[1];
                    ui.Call("OnLanguageSelected", german, null);

                    Assert.Equal("Wie die Eingabedatei", ui.Form.cmbOutputDir.Items[0]);
                    Assert.True(((ToolStripMenuItem)ui.Field<ToolStripMenuItem>("languageMenuItem").DropDownItems[1]).Checked);
                    // Rebuilding the window keeps the file row added before it.
                    Assert.Equal(1, ui.Form.dgFiles.Rows.Count);
                    ui.Form.cmbOutputDir.SelectedIndex = 0;
                    // Choosing "same as input" after the rebuild still gives a path next to the
                    // source, so the row data survived.
                    Assert.Equal(Path.Combine(dir, "a.mp3"), ui.Form.sourceTable.Rows[0]["OutputFormat"]);
                }
                finally
                {
                    // English is restored in finally so a failed assertion does not leave later
                    // tests running in German.
                    ui.Call("ApplyLanguage", "en");
                }
                Assert.Equal(Strings.SameAsInputFolder, ui.Form.cmbOutputDir.Items[0]);
            }
        }

        [Fact]
        public void HelpShareAndPowerActionsReachTheirPrograms()
        {
            // The launched programs are stubs that append their command lines to the file named by
            // STUBS_LOG. It is set before Ui is created so the child processes inherit it.
            string log = Path.Combine(Ui.NewFolder(), "stubs.log");
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            using (var ui = new Ui())
            {
                ui.Call("OnVisitWebsiteClick", null, null);
                ui.Call("OnShareFacebookClick", null, null);
                ui.Call("OnShareByMailClick", null, null);
                ui.Call("OnAboutClick", null, null);
                ui.Field<CheckBox>("whenFinishedCheckBox").Checked = true;
                ui.Field<ComboBox>("whenFinishedComboBox").SelectedIndex = 0;
                // Two when-finished actions are applied; the log must afterwards hold both the
                // shutdown and the lock command.
                ui.Call("ApplyWhenFinishedAction");
                ui.Field<ComboBox>("whenFinishedComboBox").SelectedIndex = 4;
                ui.Call("ApplyWhenFinishedAction");
                // The stubs run as separate processes, so the pause gives them time to write the
                // log before it is read.
                System.Threading.Thread.Sleep(500);

                // About shows a dialog with title and version instead of launching a program.
                Assert.Contains(ui.Dialogs, d => d.Contains(AppHelper.TitleAndVersion));
            }
            string[] lines = File.ReadAllLines(log);
            Assert.Contains("explorer.exe " + AppHelper.HomepageUrl, lines);
            Assert.Contains(lines, l => l.StartsWith("explorer.exe https://www.facebook.com/sharer/sharer.php?u="));
            Assert.Contains(lines, l => l.StartsWith("explorer.exe mailto:"));
            Assert.Contains("shutdown.exe /s /t 0", lines);
            Assert.Contains("rundll32.exe user32.dll,LockWorkStation", lines);
        }

        [Fact]
        public void UpdateCheckAsksTheUpdateServer()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped so the
            // update server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string log = Path.Combine(Ui.NewFolder(), "stubs.log");
            // The server script is reached by going five levels up from AppDataPath into the stubs
            // folder.
            string server = Path.Combine(AppHelper.AppDataPath, "..", "..", "..", "..", "..", "stubs", "bin", "update-server.py");
            // The arguments are the port and the version the server answers with, 99.0, which the
            // message check below expects.
            var psi = new ProcessStartInfo("python3", "\"" + server + "\" " + port + " 99.0") { UseShellExecute = false };
            psi.EnvironmentVariables["STUBS_LOG"] = log;
            using (Process p = Process.Start(psi))
            using (var ui = new Ui())
            {
                try
                {
                    Settings.Default.UpdateCheckUrl = "http://localhost:" + port + "/version.txt";
                    // The loop ends once the log exists, that is once the server has logged a
                    // request. It makes at most 50 tries of 100 ms, about 5 s.
                    for (int i = 0; i < 50 && !File.Exists(log); i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        ui.Call("CheckForUpdates", null, null);
                    }
                    Assert.Contains(ui.Dialogs, d => d.Contains("A new version is available: 99.0"));
                    Assert.Contains("update-server GET /version.txt", File.ReadAllLines(log));

                    // A path the server does not serve must make the check report failure.
                    Settings.Default.UpdateCheckUrl = "http://localhost:" + port + "/missing";
                    ui.Call("CheckForUpdates", null, null);
                    Assert.Contains(ui.Dialogs, d => d.Contains("Could not check for updates"));
                }
                finally
                {
                    // Killing the server in finally stops it even when an assertion fails.
                    p.Kill();
                }
            }
        }

        [Fact]
        public void StartShowsTheNoticeAndTheTrayIconRestoresTheWindow()
        {
            using (var ui = new Ui())
            {
                // Starting the form also opens the notice form.
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is frmMsgDownloadAudioConverter);
                ui.Form.WindowState = FormWindowState.Minimized;
                // A tray icon click must bring a minimized window back to Normal.
                ui.Call("OnNotifyIconMouseClick", null, null);
                Assert.Equal(FormWindowState.Normal, ui.Form.WindowState);
            }
        }
    }
}
