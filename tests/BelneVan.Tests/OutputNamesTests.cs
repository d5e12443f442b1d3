/*
 * Checks how the main form fills each row's OutputFormat column from the output-folder choice, the
 * output format, names already taken in the target folder and merge groups. Each test builds a Ui
 * and adds sine-tone WAV files made in new temporary folders. It then changes a control and reads
 * the rows back through Output.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using App.Common;
using Xunit;

namespace BelneVan.Tests
{
    public class OutputNamesTests
    {
        /// <summary>
        /// Turns backslashes in the cell into slashes, so the expected paths can be written with
        /// "/".
        /// </summary>
        static string Output(Ui ui, int row)
        {
            return ui.Form.sourceTable.Rows[row]["OutputFormat"].ToString().Replace('\\', '/');
        }

        [Fact]
        public void EveryFolderEntryAndFormatRenamesEveryRow()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                ui.Form.AddFile(Ui.Tone(dir, "a.wav"));
                ui.Form.AddFile(Ui.Tone(Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName, "b.wav"));
                var formats = ui.Field<ComboBox>("outputFormatComboBox");

                // Index 0 keeps each file's own folder, so the file from sub stays in sub.
                ui.Form.cmbOutputDir.SelectedIndex = 0;
                Assert.Equal(dir + "/a.mp3", Output(ui, 0));
                Assert.Equal(dir + "/sub/b.mp3", Output(ui, 1));

                // Index 1 adds a Converted folder under each file's own folder.
                ui.Form.cmbOutputDir.SelectedIndex = 1;
                Assert.Equal(dir + "/Converted/a.mp3", Output(ui, 0));
                Assert.Equal(dir + "/sub/Converted/b.mp3", Output(ui, 1));

                // Index 2 sends the rows to the user's Music folder; only the first row is
                // checked.
                ui.Form.cmbOutputDir.SelectedIndex = 2;
                string music = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                Assert.Equal(Path.Combine(music, "a.mp3"), Output(ui, 0));

                // A path added to the list and selected becomes the target for every row,
                // whichever folder the file came from.
                string target = Ui.NewFolder();
                ui.Form.cmbOutputDir.Items.Add(target);
                ui.Form.cmbOutputDir.SelectedIndex = ui.Form.cmbOutputDir.Items.Count - 1;
                // Per these assertions, format index 4 gives .ogg and index 2 gives .flac; the
                // rows are renamed at once and keep their folder.
                formats.SelectedIndex = 4;
                Assert.Equal(target + "/a.ogg", Output(ui, 0));
                Assert.Equal(target + "/b.ogg", Output(ui, 1));
                formats.SelectedIndex = 2;
                Assert.Equal(target + "/b.flac", Output(ui, 1));
            }
        }

        [Fact]
        public void ChooseManuallyTakesTheBrowsedFolder()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                ui.Form.AddFile(Ui.Tone(dir, "a.wav"));
                string target = Ui.NewFolder();
                // The path is set before the browser opens, and Answer is OK, so the dialog is
                // accepted with this folder.
                ui.Field<FolderBrowserDialog>("folderBrowserDialog").SelectedPath = target;
                ui.Answer = DialogResult.OK;

                // Index 3 opens the folder browser, and the chosen path becomes both the combo box
                // text and the rows' target.
                ui.Form.cmbOutputDir.SelectedIndex = 3;

                Assert.Equal(target, ui.Form.cmbOutputDir.Text);
                Assert.Equal(target + "/a.mp3", Output(ui, 0));
            }
        }

        [Fact]
        public void ATakenNameGetsAFreeVariantUnlessOverwriting()
        {
            using (var ui = new Ui())
            {
                string target = Ui.NewFolder();
                // With a.mp3 and a (1).mp3 already on disk, the first free variant is a (2).mp3.
                File.WriteAllText(Path.Combine(target, "a.mp3"), "");
                File.WriteAllText(Path.Combine(target, "a (1).mp3"), "");
                // Both files are named a.wav but come from different folders, and both go to the
                // same target.
                ui.Form.AddFile(Ui.Tone(Ui.NewFolder(), "a.wav"));
                ui.Form.AddFile(Ui.Tone(Ui.NewFolder(), "a.wav"));
                ui.Form.cmbOutputDir.Items.Add(target);
                ui.Form.cmbOutputDir.SelectedIndex = ui.Form.cmbOutputDir.Items.Count - 1;

                // The second row skips a (2) because the first row already holds it, so it gets a
                // (3).
                Assert.Equal(target + "/a (2).mp3", Output(ui, 0));
                Assert.Equal(target + "/a (3).mp3", Output(ui, 1));

                // Overwrite is static and would outlive this Ui, so the finally block toggles it
                // back.
                bool before = OutputFilenameHelper.Overwrite;
                ui.Call("ToggleOverwrite", null, null);
                try
                {
                    Assert.NotEqual(before, OutputFilenameHelper.Overwrite);
                    ui.Call("UpdateAllOutputNames");
                    // The starting value is not fixed, so the expectation follows the current one:
                    // with Overwrite both rows keep the plain name, otherwise both get a (2).mp3.
                    string expected = OutputFilenameHelper.Overwrite ? target + "/a.mp3" : target + "/a (2).mp3";
                    Assert.Equal(expected, Output(ui, 0));
                    Assert.Equal(expected, Output(ui, 1));
                }
                finally
                {
                    ui.Call("ToggleOverwrite", null, null);
                }
            }
        }

        [Fact]
        public void MergedRowsShareTheGroupOutputAndATempFile()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                foreach (string name in new[] { "a.wav", "b.wav", "c.wav" })
                    ui.Form.AddFile(Ui.Tone(dir, name));
                // Only rows 1 and 2 are selected, so only they should be merged.
                ui.Form.dgFiles.ClearSelection();
                ui.Form.dgFiles.Rows[1].Selected = true;
                ui.Form.dgFiles.Rows[2].Selected = true;

                ui.Call("ColorSelectedRows", null, null);

                DataRowCollection rows = ui.Form.sourceTable.Rows;
                Assert.False((bool)rows[0]["Merged"]);
                Assert.True((bool)rows[1]["Merged"] && (bool)rows[2]["Merged"]);
                Assert.Equal(rows[1]["MergeGroup"], rows[2]["MergeGroup"]);
                // The group's output is named after its first row, b, with a _Temp suffix, and
                // both rows show it.
                Assert.Equal(dir + "/b_Temp.mp3", Output(ui, 1));
                Assert.Equal(Output(ui, 1), Output(ui, 2));
                // The group's temporary file lies in a Temp folder under the application data
                // path.
                Assert.Equal(AppHelper.AppDataPath + @"Temp\b_Temp.mp3", rows[1]["TempDestination"]);
                Assert.Equal(dir + "/a.mp3", Output(ui, 0));

                // Merging a single selected row leaves it unmerged and brings up a message whose
                // title starts with AppHelper.MessageTitle.
                ui.Form.dgFiles.ClearSelection();
                ui.Form.dgFiles.Rows[0].Selected = true;
                ui.Call("ColorSelectedRows", null, null);
                Assert.False((bool)rows[0]["Merged"]);
                Assert.Contains(ui.Dialogs, d => d.StartsWith(AppHelper.MessageTitle));
            }
        }
    }
}
