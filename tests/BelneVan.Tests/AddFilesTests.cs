using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Common;
using Xunit;

namespace BelneVan.Tests
{
    public class AddFilesTests
    {
        [Fact]
        public void AddFileFillsARowFromTheProbe()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                string file = Ui.Tone(dir, "tone.mp3");
                ui.Form.AddFile(file);
                ui.Form.AddFile(Path.Combine(dir, "notes.txt"));

                Assert.Equal(1, ui.Form.sourceTable.Rows.Count);
                DataRow row = ui.Form.sourceTable.Rows[0];
                Assert.Equal(file, row["Source"]);
                Assert.Equal("tone.mp3", row["FileName"]);
                Assert.Equal("MP3", row["col_format"]);
                Assert.Equal("Mono", row["col_channels"]);
                Assert.Equal("44100", row["col_samplingrate"]);
                Assert.Contains("Sampling Rate: 44100.00", row["col_playtime_msecs"].ToString());
                // The probe's "Audio codec" line is not read as a second audio format.
                Assert.Single(Regex.Matches(row["col_playtime_msecs"].ToString(), "Audio Format"));
                Assert.True((bool)row["Checked"]);
                Assert.False((bool)row["Merged"]);
                Assert.Equal(-1, row["MergeGroup"]);
                // Output next to the input: the input itself takes "tone.mp3", so a free name is used.
                Assert.Equal(Path.Combine(dir, "tone (1).mp3"), row["OutputFormat"]);
                // The duration probe needs hidden strings: it reports an error and leaves 0.
                Assert.Equal(0, row["DurationInSecs"]);
                Assert.Single(ui.Dialogs);
                Assert.Equal(1, ui.Form.dgFiles.Rows.Count);
            }
        }

        [Fact]
        public void AddFolderAsksForSubfoldersAndAddsOnlyAudio()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                Ui.Tone(dir, "a.wav");
                File.WriteAllText(Path.Combine(dir, "readme.txt"), "x");
                Ui.Tone(Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName, "b.flac");

                ui.Answer = DialogResult.No;
                ui.Form.AddFolder(dir);
                Assert.Equal(1, ui.Form.sourceTable.Rows.Count);

                ui.Answer = DialogResult.Yes;
                ui.Form.AddFolder(dir);
                Assert.Equal(3, ui.Form.sourceTable.Rows.Count);
                Assert.Contains(Path.Combine(dir, "sub", "b.flac"), ui.Form.sourceTable.Rows.Cast<DataRow>().Select(r => r["Source"]));
                Assert.Equal(dir, ui.Form.tsdbAddFolder.DropDownItems[0].Text);
            }
        }

        [Fact]
        public void PlainListImportAddsFilesAndFoldersAndCollectsErrors()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                Ui.Tone(dir, "a.mp3");
                Ui.Tone(Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName, "b.ogg");
                File.WriteAllText(Path.Combine(dir, "c.txt"), "x");
                string list = Path.Combine(dir, "list.m3u");
                File.WriteAllLines(list, new[] { "#EXTM3U", "#EXTINF:1,A", "a.mp3", "sub", "c.txt", "missing.mp3" });

                ui.Form.SilentAddErr = "";
                PlaylistImporter.ImportPlaylist(list);

                Assert.Equal(2, ui.Form.sourceTable.Rows.Count);
                Assert.Contains("Not allowed extension in file: \r\n" + Path.Combine(dir, "c.txt"), ui.Form.SilentAddErr);
                Assert.Contains("Can't locate file/folder: \r\n" + Path.Combine(dir, "missing.mp3"), ui.Form.SilentAddErr);
                Assert.DoesNotContain("#EXTINF", ui.Form.SilentAddErr);
                Assert.False(ui.Form.SilentAdd);
            }
        }

        [Fact]
        public void XmlPlaylistsAddTheirEntries()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                Ui.Tone(dir, "a.mp3");
                Ui.Tone(dir, "b.wav");
                Ui.Tone(dir, "c.flac");
                string d = Ui.Tone(Ui.NewFolder(), "d e.ogg");
                string xspf = Path.Combine(dir, "list.xspf");
                File.WriteAllText(xspf, "<playlist><trackList>\n<track><location>a.mp3</location></track>\n<track><location>file://" + d.Replace(" ", "%20") + "</location></track>\n<track><location>http://host/x.mp3</location></track>\n</trackList></playlist>");
                string conf = Path.Combine(dir, "list.conf");
                File.WriteAllText(conf, "<playlist><track title=\"b.wav\"/><track/><track title=\"nothere.wav\"/></playlist>");
                string m3u = Path.Combine(dir, "list.m3u");
                File.WriteAllText(m3u, "<smil><body><seq><ref src=\"file://" + Path.Combine(dir, "c.flac") + "\"/></seq></body></smil>");

                ui.Form.SilentAddErr = "";
                PlaylistImporter.ImportPlaylist(xspf);
                PlaylistImporter.ImportPlaylist(conf);
                PlaylistImporter.ImportPlaylist(m3u);

                Assert.Equal(new[] { "a.mp3", "d e.ogg", "b.wav", "c.flac" }, ui.Form.sourceTable.Rows.Cast<DataRow>().Select(r => r["FileName"].ToString()));
                Assert.Equal("Can't locate file/folder: \r\n" + Path.Combine(dir, "nothere.wav") + "\r\n", ui.Form.SilentAddErr);
            }
        }

        [Fact]
        public void ImportButtonShowsTheErrorsAndRemembersThePlaylist()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                string list = Path.Combine(dir, "broken.xspf");
                File.WriteAllText(list, "<location>gone.mp3</location>");
                PlaylistImporter.ImportPlaylist(list);
                ui.Call("OnRecentEntryClicked", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(list)));

                Assert.Contains(ui.Dialogs, d => d.Contains("gone.mp3"));
                Assert.Equal(list, ui.Form.tsdbImportList.DropDownItems[0].Text);
            }
        }

        [Fact]
        public void DroppedFilesAndFoldersAreAdded()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                string file = Ui.Tone(dir, "a.mp3");
                string sub = Directory.CreateDirectory(Path.Combine(dir, "sub")).FullName;
                Ui.Tone(sub, "b.mp3");
                var data = new DataObject(DataFormats.FileDrop, new[] { file, sub });

                var enter = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                ui.Call("OnGridDragEnter", null, enter);
                ui.Call("OnGridDragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));

                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                Assert.Equal(2, ui.Form.sourceTable.Rows.Count);
            }
        }

        [Fact]
        public void RecentFilesAreKeptAcrossRunsAndMissingOnesDropped()
        {
            string dir = Ui.NewFolder();
            string kept, gone;
            using (var ui = new Ui())
            {
                kept = Ui.Tone(dir, "kept.mp3");
                gone = Ui.Tone(dir, "gone.mp3");
                ui.Form.AddFile(gone);
                ui.Form.AddFile(kept);
            }
            File.Delete(gone);
            using (var ui = new Ui())
            {
                var items = ui.Form.tsdbAddFile.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
                Assert.Equal(kept, items[0]);
                Assert.DoesNotContain(gone, items);

                ui.Call("OnRecentFileClicked", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(kept)));
                Assert.Equal(1, ui.Form.sourceTable.Rows.Count);
            }
        }

        [Fact]
        public void RowsAreRemovedClearedAndChecked()
        {
            using (var ui = new Ui())
            {
                string dir = Ui.NewFolder();
                foreach (string name in new[] { "a.mp3", "b.mp3", "c.mp3" })
                    ui.Form.AddFile(Ui.Tone(dir, name));

                ui.Form.dgFiles.ClearSelection();
                ui.Form.dgFiles.Rows[1].Selected = true;
                ui.Call("OnRemoveSelectedClick", null, null);
                Assert.Equal(new[] { "a.mp3", "c.mp3" }, ui.Form.sourceTable.Rows.Cast<DataRow>().Select(r => r["FileName"].ToString()));
                ui.Form.AddFile(Ui.Tone(dir, "d.mp3"));
                Assert.Equal(3, ui.Form.sourceTable.Rows.Cast<DataRow>().Select(r => r["col_index"]).Distinct().Count());

                ui.Call("OnGridCellContentClick", null, new DataGridViewCellEventArgs(0, 1));
                Assert.Equal(true, ui.Form.dgFiles.Rows[1].Cells[0].Value);
                ui.Call("OnGridCellContentClick", null, new DataGridViewCellEventArgs(0, 1));
                Assert.Equal(false, ui.Form.dgFiles.Rows[1].Cells[0].Value);
                ui.Call("SetAllRowsChecked", true);
                Assert.All(ui.Form.dgFiles.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(true, r.Cells[0].Value));

                ui.Call("OnClearListClick", null, null);
                Assert.Equal(0, ui.Form.sourceTable.Rows.Count);
            }
        }
    }
}
