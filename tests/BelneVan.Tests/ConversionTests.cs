using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Common;
using Xunit;

namespace BelneVan.Tests
{
    public class ConversionTests
    {
        static double Peak(string file)
        {
            var psi = new ProcessStartInfo("ffmpeg", "-hide_banner -i \"" + file + "\" -af volumedetect -f null -") { UseShellExecute = false, RedirectStandardError = true };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return double.Parse(Regex.Match(output, @"max_volume: (-?[\d.]+) dB").Groups[1].Value, CultureInfo.InvariantCulture);
            }
        }

        [Fact]
        public void NormalizingRaisesThePeakAndReportsTheSecondHalfOfTheRow()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                string file = Ui.Tone(dir, "quiet.wav", 2, 0.25);
                ui.Form.AddFile(file);
                ui.Form.sourceTable.Rows[0]["DurationInSecs"] = 200;
                ui.Form.SelectedDTRowIndex = 0;
                var reports = new List<int>();
                ui.Form.bwConvert.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage);
                Assert.True(Peak(file) < -10);

                Assert.True(FFMpegNormaizer.NormalizeAudio(file));
                Application.DoEvents();

                Assert.InRange(Peak(file), -0.5, 0.0);
                Assert.False(File.Exists(Path.Combine(dir, "quiet-bakup.wav")));
                Assert.NotEmpty(reports);
                Assert.All(reports, p => Assert.InRange(p, 50, 100));
                Assert.InRange(ui.Form.CompletedSecs, 150, 210);

                // A file that already peaks at 0 dB is not encoded again: its whole length counts.
                string loud = Ui.Generate(dir, "loud.wav", "aevalsrc=-1:d=2");
                Assert.Equal(0.0, Peak(loud));
                ui.Form.CompletedSecs = 0;
                reports.Clear();
                FFMpegNormaizer.NormalizeAudio(loud);
                Application.DoEvents();
                Assert.Equal(200, ui.Form.CompletedSecs);
                Assert.Equal(new[] { 100 }, reports);

                // A file with no peak reading is left as it is and counts as done; one that ffmpeg
                // reads but cannot write again gets its original back.
                string broken = Path.Combine(dir, "broken.wav");
                File.WriteAllText(broken, "not audio");
                reports.Clear();
                FFMpegNormaizer.NormalizeAudio(broken);
                Application.DoEvents();
                Assert.Equal("not audio", File.ReadAllText(broken));
                Assert.Equal(new[] { 100 }, reports);
                string ape = Path.Combine(dir, "quiet.ape");
                File.Move(Ui.Tone(dir, "quiet2.wav"), ape);
                byte[] original = File.ReadAllBytes(ape);
                FFMpegNormaizer.NormalizeAudio(ape);
                Assert.Equal(original, File.ReadAllBytes(ape));
                Assert.False(File.Exists(Path.Combine(dir, "quiet-bakup.ape")));
            }
        }

        [Fact]
        public void SuspendStopsAChildProcessAndResumeLetsItRun()
        {
            using (Process p = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                try
                {
                    ProcessSuspender.Suspend(p.Id);
                    System.Threading.Thread.Sleep(200);
                    Assert.Equal("T", State(p.Id));
                    ProcessSuspender.Resume(p.Id);
                    System.Threading.Thread.Sleep(200);
                    Assert.Equal("S", State(p.Id));
                }
                finally
                {
                    p.Kill();
                }
            }
        }

        static string State(int pid)
        {
            string stat = File.ReadAllText("/proc/" + pid + "/stat");
            return stat.Substring(stat.LastIndexOf(')') + 2, 1);
        }

        [Fact]
        public void AnEncodeRunsInTheWorkerAndMarksTheRowCompleted()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                string file = Ui.Tone(dir, "a.mp3", 2);
                string output = Path.Combine(dir, "out.wav");
                ui.Form.AddFile(file);
                ui.Form.sourceTable.Rows[0]["DurationInSecs"] = 200;
                var reports = new List<int>();
                ui.Form.bwConvert.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage);

                ui.Form.CreateFFMpegProcess();
                ui.Form.psFFMpeg.StartInfo.Arguments = "-y -i \"" + file + "\" \"" + output + "\"";
                ui.Form.SelectedDTRowIndex = 0;
                ui.Form.bwConvert.RunWorkerAsync();
                while (ui.Form.bwConvert.IsBusy)
                    Application.DoEvents();
                Application.DoEvents();

                Assert.True(File.Exists(output));
                Assert.Contains(reports, p => p >= 100);
                Assert.Equal("Completed", ui.Form.sourceTable.Rows[0]["ProgressValue"]);
            }
        }

        [Fact]
        public void StartingAConversionStopsAtTheHiddenChecksAndLeavesTheToolbarUsable()
        {
            using (var ui = new Ui())
            {
                ui.Form.AddFile(Ui.Tone(Ui.NewFolder(), "a.wav"));
                ui.Dialogs.Clear();
                ui.Field<CheckBox>("whenFinishedCheckBox").Checked = false;

                ui.Call("StartOrPauseConversion", null, null);

                Assert.Single(ui.Dialogs);
                Assert.True(ui.Field<ToolStripSplitButton>("tsdbAddFile").Enabled);
                Assert.False(ui.Field<ToolStripButton>("stopConvertButton").Visible);

                ui.Call("OnStopConvertClick", null, null);
                Assert.Contains(ui.Dialogs, d => d.Contains("Stopped converting"));
            }
        }

        [Fact]
        public void AfterPauseAndResumeTheNextRunStartsAnew()
        {
            using (var ui = new Ui())
            {
                ui.Field<CheckBox>("whenFinishedCheckBox").Checked = false;
                ui.Form.CreateFFMpegProcess();
                ui.Form.psFFMpeg.StartInfo.FileName = "sleep";
                ui.Form.psFFMpeg.StartInfo.Arguments = "30";
                ui.Form.psFFMpeg.Start();
                FieldInfo isRunning = typeof(frmMain).GetField("isRunning", BindingFlags.Instance | BindingFlags.NonPublic);
                isRunning.SetValue(ui.Form, true);

                ui.Call("StartOrPauseConversion", null, null);
                ui.Call("StartOrPauseConversion", null, null);

                // The encode ends and the run with it; the next click starts a new run.
                ui.Form.psFFMpeg.Kill();
                ui.Form.psFFMpeg.WaitForExit();
                isRunning.SetValue(ui.Form, false);
                ui.Call("StartOrPauseConversion", null, null);
                Assert.Single(ui.Dialogs);
            }
        }
    }
}
