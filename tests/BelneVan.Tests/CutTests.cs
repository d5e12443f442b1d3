using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Common;
using Xunit;

namespace BelneVan.Tests
{
    public class CutTests
    {
        [Fact]
        public void TimeBoxTextsAndMillisecondsConvertBothWays()
        {
            Assert.Equal(3723500, TimeUpDownControl.StringToMsecs("01:02:03.5"));
            Assert.Equal(3723500, TimeUpDownControl.StringToMsecs(TimeUpDownControl.MsecsToString(3723500)));
            Assert.Equal("01:02:03.500", TimeUpDownControl.MsecsToString(3723500));
            Assert.Equal(62000, TimeUpDownControl.StringToMsecs("00:01:02"));
            Assert.Equal(0, TimeUpDownControl.StringToMsecs("00:00:00:00"));
            Assert.Throws<FormatException>(() => TimeUpDownControl.StringToMsecs("12"));
            Assert.Throws<FormatException>(() => TimeUpDownControl.StringToMsecs("aa:bb:cc"));

            Assert.Equal(6250, TimeUpDownControl.StringToMsecs2DecimalPlaces("00:01:02.50"));
            Assert.Equal("00:01:02.50", TimeUpDownControl.MsecsToString2DecimalPlaces(6250));
        }

        static void Invoke(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        [Fact]
        public void ACutSetInTheDialogIsSavedIntoTheRowAndShown()
        {
            string log = Path.Combine(Ui.NewFolder(), "stubs.log");
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            using (var ui = new Ui())
            {
                string file = Ui.Tone(Ui.NewFolder(), "a.wav", 2);
                ui.Form.AddFile(file);
                ui.Form.dgFiles.CurrentCell = ui.Form.dgFiles.Rows[0].Cells[2];
                ui.OnDialog = f =>
                {
                    frmCut cut = f as frmCut;
                    if (cut == null)
                        return;
                    // The duration probe is hidden, so the file's length is given here.
                    cut.DurationMsecs = 2000;
                    cut.tbStartTime.Maximum = cut.tbEndTime.Maximum = 2000;
                    cut.tbEndTime.Value = 2000;
                    Invoke(cut, "tbEndTime_Scroll", null, null);
                    cut.tbStartTime.Value = 500;
                    Invoke(cut, "tbStartTime_Scroll", null, null);
                    cut.mskEnd.Text = "00:00:01.500";
                    Invoke(cut, "mskEnd_Validating", null, new System.ComponentModel.CancelEventArgs());
                    Assert.Equal("00:00:01.000", cut.mskDuration.Text);

                    Invoke(cut, "btnMediaPlay_Click", null, null);
                    Assert.Equal(MPlayerHelper.PlayerStateEnum.Playing, cut.MPlayerHelper.PlayerState);
                    Thread.Sleep(300);
                    Invoke(cut, "tsbMediaStop_Click", null, null);
                    Assert.True(cut.MPlayerHelper.psMPlayer.WaitForExit(5000));
                    Assert.Equal(MPlayerHelper.PlayerStateEnum.Stopped, cut.MPlayerHelper.PlayerState);
                    Invoke(cut, "btnSave_Click", null, null);
                };

                ui.Call("OpenCutDialog", null, null);

                DataRow row = ui.Form.sourceTable.Rows[0];
                Assert.True((bool)row["SASE"]);
                Assert.Equal("00:00:00.500", row["SASTimecode"]);
                Assert.Equal("00:00:01.500", row["SAETimecode"]);
                Assert.Equal("00:00:01.000", row["SADurationTimecode"]);
                Assert.Equal(100, row["ԢӢؙ֚ѢѥѾעӥ"]);

                var cell = new DataGridViewCellFormattingEventArgs(1, 0, null, typeof(Image), new DataGridViewCellStyle());
                ui.Call("FormatStatusCell", null, cell);
                Assert.IsType<Bitmap>(cell.Value);
            }
            string[] lines = File.ReadAllLines(log);
            Assert.StartsWith("mplayer.exe -slave -quiet -wid ", lines[0]);
            Assert.EndsWith("a.wav", lines[0]);
            Assert.Contains("mplayer.exe < seek 0.500 2", lines);
        }

        [Fact]
        public void ExportEncodesTheSelectionAndShowsItOrTheError()
        {
            string log = Path.Combine(Ui.NewFolder(), "stubs.log");
            Environment.SetEnvironmentVariable("STUBS_LOG", log);
            using (var ui = new Ui())
            {
                string file = Ui.Tone(Ui.NewFolder(), "a.wav", 3);
                ui.Form.AddFile(file);
                ui.Form.dgFiles.CurrentCell = ui.Form.dgFiles.Rows[0].Cells[2];
                string output = ui.Form.sourceTable.Rows[0]["OutputFormat"].ToString();
                ui.OnDialog = f =>
                {
                    frmCut cut = f as frmCut;
                    if (cut == null)
                        return;
                    // The duration probe is hidden, so the file's length is given here.
                    cut.tbStartTime.Maximum = cut.tbEndTime.Maximum = 3000;
                    cut.tbStartTime.Value = 500;
                    cut.tbEndTime.Value = 2000;
                    var reports = new System.Collections.Generic.List<int>();
                    cut.bwCut.ProgressChanged += (s, e) => reports.Add(e.ProgressPercentage);
                    Action export = () =>
                    {
                        Invoke(cut, "btnExport_Click", null, null);
                        while (cut.bwCut.IsBusy)
                            Application.DoEvents();
                    };
                    export();
                    Assert.NotEmpty(reports);
                    Assert.True(File.Exists(output));
                    var psi = new ProcessStartInfo("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + output + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                    using (Process p = Process.Start(psi))
                        Assert.InRange(double.Parse(p.StandardOutput.ReadToEnd(), System.Globalization.CultureInfo.InvariantCulture), 1.4, 1.6);

                    File.Delete(file);
                    export();
                };

                ui.Call("OpenCutDialog", null, null);

                Assert.Contains(ui.Dialogs, d => d.Contains("No such file or directory"));
                Assert.Equal(new[] { "explorer.exe " + output }, File.ReadAllLines(log).Where(l => l.StartsWith("explorer.exe")));
            }
        }
    }
}
