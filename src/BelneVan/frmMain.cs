/*
 * Sets up the main form's data and its two helper processes. The constructor configures a reusable
 * LameXP.exe process that takes text commands on standard input, then defines every column of the
 * song table that the grid and the file operations use. StartEncoderProcess launches that process
 * for pendingInputFile, and WriteToEncoder sends it one line per command; two timer handlers send
 * commands on each tick, and one of them restarts the process when a write fails.
 * CreateFFMpegProcess replaces the ffmpeg.exe wrapper, and closing the form kills both processes
 * and ends the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MediaSlider;
using System.Diagnostics;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Web;
using GlowButton;
using App.Common;

namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        private System.Windows.Forms.ToolStrip MainToolStrip;
        private System.Windows.Forms.ToolStripButton removeSelectedButton;
        private System.Windows.Forms.ToolStripButton clearButton;
        private System.Windows.Forms.ToolStripButton convertButton;
        private System.Windows.Forms.ToolStripButton stopConvertButton;
        private System.Windows.Forms.ToolStripSeparator toolbarSeparator;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpLinksMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem homepageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.CheckBox whenFinishedCheckBox;
        private System.Windows.Forms.Label statusHeaderLabel;
        private System.Windows.Forms.Button browseButton;
        private MediaSlider.MediaSlider volumeSlider;
        private GlowButton.GlowButton muteButton;
        private GlowButton.GlowButton btnStop;
        private GlowButton.GlowButton btnPlay;
        private GlowButton.GlowButton btnFastForward;
        private GlowButton.GlowButton btnRewind;
        private MediaSlider.MediaSlider positionSlider;
        private System.Windows.Forms.Label elapsedTimeLabel;
        private System.Windows.Forms.Panel playerPanel;
        private System.Windows.Forms.Timer playTimer;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ToolStripMenuItem showInFolderMenuItem;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ToolStripMenuItem openFileMenuItem;
        private System.Windows.Forms.ComboBox whenFinishedComboBox;
        private System.Windows.Forms.ContextMenuStrip trayContextMenu;
        private System.Windows.Forms.Button clearListButton;
        private System.Windows.Forms.Label fileCountLabel;
        private System.Windows.Forms.Timer statusTimer;
        private System.Diagnostics.PerformanceCounter cpuCounter;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolTip hintToolTip;
        public System.Windows.Forms.DataGridView dgFiles;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn selectColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filePathColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn titleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn artistColumn;
        private DataGridViewProgressColumn progressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn albumColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn trackColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn durationColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bitrateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sampleRateColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn channelsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn outputPathColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusColumn;
        private BitrateComboBox outputFormatComboBox;
        private System.Windows.Forms.Label outputDirLabel;
        private System.Windows.Forms.ComboBox cmbProfiles;
        private OptionsPanel optionsPanel;
        private System.Windows.Forms.Button editProfileButton;
        private System.Windows.Forms.Timer elapsedTimer;
        private System.Windows.Forms.ToolStripMenuItem playOutputMenuItem;
        private System.Windows.Forms.ToolStripMenuItem facebookMenuItem;
        private System.Windows.Forms.ContextMenuStrip filesContextMenu;
        private System.Windows.Forms.ToolStripMenuItem twitterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sourceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem googlePlusMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linkedInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem priorityMenuItem;
        private System.Windows.Forms.ToolStripMenuItem realTimePriorityItem;
        private System.Windows.Forms.ToolStripMenuItem highPriorityItem;
        private System.Windows.Forms.ToolStripMenuItem aboveNormalPriorityItem;
        private System.Windows.Forms.ToolStripMenuItem normalPriorityItem;
        private System.Windows.Forms.ToolStripMenuItem belowNormalPriorityItem;
        private System.Windows.Forms.ToolStripMenuItem idlePriorityItem;
        public System.Windows.Forms.ComboBox cmbOutputDir;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripStatusLabel lblElapsedTime;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.PropertyGrid formatPropertyGrid;
        private System.Windows.Forms.Button duplicateProfileButton;
        private System.Windows.Forms.Button saveProfileButton;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageMenuItem;
        public System.Windows.Forms.ToolStripSplitButton tsdbAddFile;
        public System.Windows.Forms.ToolStripSplitButton tsdbAddFolder;
        public System.Windows.Forms.ToolStripSplitButton tsdbImportList;
        private System.Windows.Forms.ToolStripDropDownButton shareDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem mailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFilesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem websiteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem followMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkUpdatesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.ToolStripMenuItem normalizeConvertedAudioFilesToolStripMenuItem;
        public System.ComponentModel.BackgroundWorker bwConvert;
        private System.Windows.Forms.ToolStripMenuItem fadeInFadeOutMenuItem;
        private System.Windows.Forms.ToolStripButton cutButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton mergeButton;
        public System.ComponentModel.BackgroundWorker bwConvertJoin;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem overwriteMenuItem;
        private System.Windows.Forms.LinkLabel helpLinkLabel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn checkColumn;
        private System.Windows.Forms.DataGridViewImageColumn imageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileNameColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn titleColumn2;
        private DataGridViewProgressColumn joinProgressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn filePathColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn durationColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn artistColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn albumColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn trackColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn extraColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn bitrateColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn sampleRateColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn channelsColumn2;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Points at the most recently constructed form. It is assigned only at the end of the
        /// constructor, so it stays null until the first form finishes building.
        /// </summary>
        public static frmMain Instance = null;

        public List<String> FilesToDelete = new List<string>();

        /// <summary>
        /// A single Process object reused for every launch. StartInfo is filled once in the
        /// constructor, and each later start changes only Arguments.
        /// </summary>
        Process encoderProcess = null;
        /// <summary>
        /// Becomes true after the first successful Start and is never reset here. It means a start
        /// happened at some point, not that the process is still running, so WriteToEncoder also
        /// checks HasExited.
        /// </summary>
        bool encoderStarted = false;
        /// <summary>
        /// Fixed prefix of the helper's command line; StartEncoderProcess appends " /C " and the
        /// input file to it.
        /// </summary>
        string encoderBaseArguments = "";
        string ffmpegArguments = "";
        /// <summary>
        /// Null means there is nothing to start, and StartEncoderProcess returns early. An empty
        /// string is not null, so it passes that guard.
        /// </summary>
        string pendingInputFile = null;

        /// <summary>
        /// Replaced as a whole by CreateFFMpegProcess and killed when the form closes.
        /// </summary>
        public Process psFFMpeg = null;

        bool isEncoderBusy = false;
        List<string> pendingFiles = new List<string>();
        string currentFile = "";
        bool isSeeking = false;
        bool isAlbumArtKept = false;
        bool isSilent = false;
        int elapsedSeconds = 0;

        public frmMain()
        {
            InitializeComponent();

            // Only standard input is redirected, so commands go in through WriteToEncoder and the
            // helper's output is not read here.
            encoderProcess = new Process();

            encoderProcess.StartInfo.FileName = "LameXP.exe";
            encoderProcess.StartInfo.CreateNoWindow = true;
            encoderProcess.StartInfo.UseShellExecute = false;
            encoderProcess.StartInfo.RedirectStandardInput = true;

            // The base directory is wrapped in quotes so that a path containing spaces stays a
            // single argument.
            encoderBaseArguments = "/SUB /DLLPATH \"";
            encoderBaseArguments += AppDomain.CurrentDomain.BaseDirectory;
            encoderBaseArguments += "\"";
            
            // Reading Handle makes WinForms create the window handle now, before the form is
            // shown. Calls that need a handle, such as Invoke from a background thread, depend on
            // it already existing.
            IntPtr handle = this.Handle;

            // Columns added without a type hold strings. Typed ones such as year, startfrom, endat
            // and perc accept only values that convert to int, bool, decimal or Image.
            sourceTable.Columns.Add("filename");
            sourceTable.Columns.Add("trackno");
            sourceTable.Columns.Add("addcuesheet");
            sourceTable.Columns.Add("artist");
            sourceTable.Columns.Add("title");
            sourceTable.Columns.Add("album");
            sourceTable.Columns.Add("year", typeof(int));
            sourceTable.Columns.Add("genre");
            sourceTable.Columns.Add("startfrom", typeof(int));
            sourceTable.Columns.Add("endat", typeof(int));
            sourceTable.Columns.Add("outputfolder");
            sourceTable.Columns.Add("outputformat");
            sourceTable.Columns.Add("image", typeof(Image));
            sourceTable.Columns.Add("imgpath");
            sourceTable.Columns.Add("ready", typeof(bool));
            sourceTable.Columns.Add("perc", typeof(int));
            sourceTable.Columns.Add("outfilename");
            sourceTable.Columns.Add("processing");
            sourceTable.Columns.Add("tag");
            sourceTable.Columns.Add("hasgap", typeof(bool));
            sourceTable.Columns.Add("gap", typeof(int));
            sourceTable.Columns.Add("updatetag", typeof(bool));
            sourceTable.Columns.Add("totaltracks", typeof(int));
            sourceTable.Columns.Add("disc");
            sourceTable.Columns.Add("noart", typeof(bool));
            sourceTable.Columns.Add("gain", typeof(decimal));
            sourceTable.Columns.Add("peak", typeof(decimal));
            sourceTable.Columns.Add("cues");

            // The columns that adding, naming, merging, cutting and converting files read and
            // write, each under one name.
            foreach (string name in new string[] { "Source", "FileName", "OutputFormat", "TempDestination", "SASTimecode", "SAETimecode", "SADurationTimecode", "Duration", "ProgressValue", "Album_Art_Destpath_FileName",
                "col_size", "col_modified", "col_status", "col_created", "col_profile", "col_format", "col_channels", "col_bitrate", "col_samplingrate", "col_playtime", "col_playtime_msecs" })
                sourceTable.Columns.Add(name);
            // Flag columns typed as bool, so grid check boxes and code conditions can read them
            // directly.
            foreach (string name in new string[] { "Checked", "Merged", "IsCueSplitPoint", "SASE" })
                sourceTable.Columns.Add(name, typeof(bool));
            // Integer columns, so durations and indexes can be summed and compared as numbers
            // rather than as text.
            foreach (string name in new string[] { "MergeGroup", "DurationInSecs", "SelectedDurationInSecs", "ԢӢؙ֚ѢѥѾעӥ", "col_index" })
                sourceTable.Columns.Add(name, typeof(int));

            // Assigned after the schema is complete, so code reaching the form through Instance
            // always sees every column.
            Instance = this;
        }

        /// <summary>
        /// Only configures the process and does not start it; the caller sets Arguments and calls
        /// Start. Standard error is the only redirected stream, so that is where ffmpeg's output
        /// can be read.
        /// </summary>
        public void CreateFFMpegProcess()
        {
            try
            {
                // HasExited throws when the Process object was never started, so the check and the
                // Kill share a catch that discards any failure.
                if (psFFMpeg != null && !psFFMpeg.HasExited)
                {
                    psFFMpeg.Kill();
                }
            }
            catch { }
            // The old object is disposed whether or not Kill succeeded, releasing its handle
            // before the field is overwritten.
            if (psFFMpeg != null)
                psFFMpeg.Dispose();

            // Blocks the calling thread for one second between ending the old process and creating
            // the new one. On the UI thread this freezes the form for that second.
            Thread.Sleep(1000);

            psFFMpeg = new Process();
            psFFMpeg.StartInfo.FileName = "ffmpeg.exe";
            psFFMpeg.StartInfo.CreateNoWindow = true;
            psFFMpeg.StartInfo.UseShellExecute = false;
            psFFMpeg.StartInfo.RedirectStandardError = true;
            psFFMpeg.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        }

        public bool SilentAdd = false;

        public string SilentAddErr = "";

        #region Old Methods

        private ConversionState playerState = ConversionState.None;
        private PriorityLevel priorityLevel = PriorityLevel.Normal2;
        List<FormatSetting> formatSettings = new List<FormatSetting>();
        List<String> profileNames = new List<string>();
        public int SelectedDTRowIndex = -1;
        bool isStopRequested = false;
        bool isRunning = false;
        bool isPaused = false;
        public bool NormalizeAudioFiles = false;

        public int CompletedSecs = 0;
        public int TotalSecs = 0;
        public string FirstOutputFile = "";

        private Color highlightColor = Color.FromArgb(255, 202, 104);
        private int groupCounter = 0;
        public bool KeepAlbumArt = false;

        public string errstr = "";

        public List<Process> lstProcessConvert = new List<Process>();

        /// <summary>
        /// Writes the flag into the first cell of every grid row, including rows that are off
        /// screen.
        /// </summary>
        private void SetAllRowsChecked(bool isChecked)
        {
            foreach (DataGridViewRow drow in dgFiles.Rows)
            {
                drow.Cells[0].Value = isChecked;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the constructor can add this
        /// table's columns right away.
        /// </summary>
        public DataTable sourceTable = new DataTable("Songs");
        public DataTable dtprofile = new DataTable("ConversionGroups");

        /// <summary>
        /// Puts sourceTable in a new DataSet with a child table of two rows that both point at the
        /// first song's filename. Rows[0] throws when sourceTable is empty. Adding the table throws
        /// if it already belongs to another DataSet, so this can run only once per table.
        /// </summary>
        private void BuildNestedDataSet()
        {
            //create a dataset
            DataSet ds = new DataSet();

            ds.Tables.Add(sourceTable);
            DataTable dt2 = new DataTable("ExtraSongs");

            dt2.Columns.Add("filename");

            dt2.Columns.Add("trackstart");
            dt2.Columns.Add("addcuesheet");

            // Both child rows copy filename from the first parent row, which links them to that
            // parent through the relation below; trackstart is kept as text ("0" and "5400").
            DataRow drow = dt2.NewRow();
            drow["filename"] = sourceTable.Rows[0]["filename"].ToString();
            drow["trackstart"] = "0";
            drow["addcuesheet"] = "Intro";
            dt2.Rows.Add(drow);
            drow = dt2.NewRow();
            drow["filename"] = sourceTable.Rows[0]["filename"].ToString();
            drow["trackstart"] = "5400";
            drow["addcuesheet"] = "Intro";
            dt2.Rows.Add(drow);

            ds.Tables.Add(dt2);

            // With constraints created by default, adding this relation puts a unique constraint
            // on the parent filename column. The add fails when two songs share a filename, or
            // when a child filename has no matching parent.
            DataRelation relation = new DataRelation("ExtraSongs", sourceTable.Columns["filename"], dt2.Columns["filename"]);

            // Nested only changes XML output: each child row is written inside its parent's
            // element.
            relation.Nested = true;
            ds.Relations.Add(relation);

            // Tables[0] is sourceTable itself, so the grid binds to the song table and not to the
            // child rows.
            dgFiles.DataSource = ds.Tables[0];
        }

        private void OnInputFileSelected(object sender, EventArgs e)
        {
            // Sets an empty string rather than null, so the guard in StartEncoderProcess passes
            // and the helper starts with base arguments plus " /C " and nothing after it.
            pendingInputFile = "";
            StartEncoderProcess();
        }

        private void StartEncoderProcess()
        {
            // Null is the initial value, so no process starts until some caller sets
            // pendingInputFile.
            if (pendingInputFile == null) return;

            // Ends the previous run before Start is called again on the same Process object. Kill
            // throws if that run already exited, and the exception is ignored.
            if (encoderStarted)
            {
                try
                {
                    encoderProcess.Kill();
                }
                catch { }
            }

            try
            {
                // For example, with pendingInputFile "song.mp3" the arguments become the /SUB
                // /DLLPATH prefix followed by " /C song.mp3".
                encoderProcess.StartInfo.Arguments = encoderBaseArguments + " /C " + pendingInputFile;
                encoderProcess.Start();
                encoderStarted = true;

                // The new encoder takes its volume from volumeSlider's current value right after
                // it starts.
                WriteToEncoder("setvol " + volumeSlider.Value);
            }
            catch (Exception ex)
            {
                // A failed start is shown to the user and does not set encoderStarted. If no
                // earlier start succeeded, later writes return false.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the line was written to a helper that was started and has not
        /// exited. It returns false when there is nothing to write to, and also when the write
        /// itself throws, for example on a closed pipe.
        /// </summary>
        bool WriteToEncoder(string command)
        {
            try
            {
                if (encoderStarted && encoderProcess != null && !encoderProcess.HasExited)
                {
                    // Each command is ended with CRLF, one command per line.
                    encoderProcess.StandardInput.Write(command + "\r\n");
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private void OnPlaceholderClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends one command per tick. A false return means the helper is not running or its pipe
        /// failed, so the tick tries to start it again; this does nothing while pendingInputFile is
        /// null.
        /// </summary>
        private void OnRetryTimerTick(object sender, EventArgs e)
        {
            if (!WriteToEncoder("nextsilence"))
            {
                StartEncoderProcess();
            }
        }

        /// <summary>
        /// The result is ignored, so this timer never restarts the helper; it only sends a command
        /// while the helper is alive.
        /// </summary>
        private void OnStatusTimerTick(object sender, EventArgs e)
        {
            WriteToEncoder("prevsilence");
        }

        /// <summary>
        /// Each Kill has its own catch, so a helper that was never started, has already exited, or
        /// a psFFMpeg that is still null does not stop the next step.
        /// </summary>
        private void OnFormClosedKillProcesses(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                encoderProcess.Kill();
            }
            catch { }
            try
            {
                psFFMpeg.Kill();
            }
            catch { }
            // Ends the whole application with exit code 0 right away, including any background
            // workers still converting.
            Environment.Exit(0);
        }

        private void OnUnusedEvent2(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
