using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using App.Common;

namespace BelneVan
{
    partial class frmCut : CustomForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCut));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.bwCut = new System.ComponentModel.BackgroundWorker();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblEndDurationAttop = new System.Windows.Forms.Label();
            this.msSeek = new MediaSlider.MediaSlider();
            this.lblSliderTime = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsslFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslLeft = new System.Windows.Forms.ToolStripStatusLabel();
            this.tbEndTime = new System.Windows.Forms.TrackBar();
            this.tbStartTime = new System.Windows.Forms.TrackBar();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.btnMediaPlay = new System.Windows.Forms.ToolStripButton();
            this.tsbMediaStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSetStart = new System.Windows.Forms.ToolStripButton();
            this.btnSetEnd = new System.Windows.Forms.ToolStripButton();
            this.btnFlash = new System.Windows.Forms.ToolStripButton();
            this.mskDuration = new TimeUpDownControl();
            this.mskEnd = new TimeUpDownControl();
            this.mskStart = new TimeUpDownControl();
            this.btnSaveSASE = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.niceLine1 = new NiceLine();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbStartTime)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // bwCut
            // 
            this.bwCut.WorkerReportsProgress = true;
            this.bwCut.WorkerSupportsCancellation = true;
            this.bwCut.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCut_DoWork);
            this.bwCut.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCut_RunWorkerCompleted);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // lblEndDurationAttop
            // 
            resources.ApplyResources(this.lblEndDurationAttop, "lblEndDurationAttop");
            this.lblEndDurationAttop.BackColor = System.Drawing.Color.Transparent;
            this.lblEndDurationAttop.Name = "lblEndDurationAttop";
            // 
            // msSeek
            // 
            this.msSeek.Animated = false;
            this.msSeek.AnimationSize = 0.2F;
            this.msSeek.AnimationSpeed = MediaSlider.MediaSlider.AnimateSpeed.Slow;
            resources.ApplyResources(this.msSeek, "msSeek");
            this.msSeek.BackColor = System.Drawing.Color.Transparent;
            this.msSeek.BackGroundImage = null;
            this.msSeek.ButtonAccentColor = System.Drawing.Color.LightSkyBlue;
            this.msSeek.ButtonBorderColor = System.Drawing.Color.SteelBlue;
            this.msSeek.ButtonColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(131)))), ((int)(((byte)(235)))));
            this.msSeek.ButtonCornerRadius = ((uint)(6u));
            this.msSeek.ButtonSize = new System.Drawing.Size(14, 8);
            this.msSeek.ButtonStyle = MediaSlider.MediaSlider.ButtonType.Slider;
            this.msSeek.ContextMenuStrip = null;
            this.msSeek.IsForRangeSelect = false;
            this.msSeek.IsForShowMeter = false;
            this.msSeek.IsForShowSegment = false;
            this.msSeek.LargeChange = 2;
            this.msSeek.Maximum = 10;
            this.msSeek.Minimum = 0;
            this.msSeek.Name = "msSeek";
            this.msSeek.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.msSeek.RangeEndPixels = 1;
            this.msSeek.RangeStartPixels = 0;
            this.msSeek.ShowButtonOnHover = false;
            this.msSeek.SliderFlyOut = MediaSlider.MediaSlider.FlyOutStyle.None;
            this.msSeek.SmallChange = 1;
            this.msSeek.SmoothScrolling = true;
            this.msSeek.TickColor = System.Drawing.Color.DarkGray;
            this.msSeek.TickStyle = System.Windows.Forms.TickStyle.None;
            this.msSeek.TickType = MediaSlider.MediaSlider.TickMode.None;
            this.msSeek.TrackBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.msSeek.TrackDepth = 4;
            this.msSeek.TrackFillColor = System.Drawing.Color.Transparent;
            this.msSeek.TrackProgressColor = System.Drawing.Color.LightSkyBlue;
            this.msSeek.TrackShadow = true;
            this.msSeek.TrackShadowColor = System.Drawing.Color.DarkGray;
            this.msSeek.TrackStyle = MediaSlider.MediaSlider.TrackType.InnerShadow;
            this.msSeek.Value = 0;
            this.msSeek.ValueChanged += new MediaSlider.MediaSlider.ValueChangedDelegate(this.msPosition_ValueChanged);
            this.msSeek.MouseDown += new MouseEventHandler(this.msSeek_MouseDown);
            this.msSeek.MouseUp += new System.Windows.Forms.MouseEventHandler(this.msSeek_MouseUp);
            // 
            // lblSliderTime
            // 
            resources.ApplyResources(this.lblSliderTime, "lblSliderTime");
            this.lblSliderTime.BackColor = System.Drawing.Color.Transparent;
            this.lblSliderTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSliderTime.ForeColor = System.Drawing.Color.Black;
            this.lblSliderTime.Name = "lblSliderTime";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Name = "label5";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslFile,
            this.tsslLeft});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // tsslFile
            // 
            this.tsslFile.ForeColor = System.Drawing.Color.DimGray;
            this.tsslFile.Name = "tsslFile";
            resources.ApplyResources(this.tsslFile, "tsslFile");
            this.tsslFile.Spring = true;
            // 
            // tsslLeft
            // 
            this.tsslLeft.Name = "tsslLeft";
            resources.ApplyResources(this.tsslLeft, "tsslLeft");
            // 
            // tbEndTime
            // 
            resources.ApplyResources(this.tbEndTime, "tbEndTime");
            this.tbEndTime.BackColor = System.Drawing.SystemColors.Control;
            this.tbEndTime.Name = "tbEndTime";
            this.tbEndTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbEndTime.Scroll += new System.EventHandler(this.tbEndTime_Scroll);
            this.tbEndTime.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbEndTime_MouseUp);
            // 
            // tbStartTime
            // 
            resources.ApplyResources(this.tbStartTime, "tbStartTime");
            this.tbStartTime.BackColor = System.Drawing.SystemColors.Control;
            this.tbStartTime.Name = "tbStartTime";
            this.tbStartTime.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbStartTime.Scroll += new System.EventHandler(this.tbStartTime_Scroll);
            this.tbStartTime.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbStartTime_MouseUp);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPlay,
            this.btnMediaPlay,
            this.tsbMediaStop,
            this.toolStripSeparator1,
            this.btnSetStart,
            this.btnSetEnd,
            this.btnFlash});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Image = ImageResources.media_play_green1;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnMediaPlay
            // 
            resources.ApplyResources(this.btnMediaPlay, "btnMediaPlay");
            this.btnMediaPlay.Image = ImageResources.media_play;
            this.btnMediaPlay.Name = "btnMediaPlay";
            this.btnMediaPlay.Click += new System.EventHandler(this.btnMediaPlay_Click);
            // 
            // tsbMediaStop
            // 
            resources.ApplyResources(this.tsbMediaStop, "tsbMediaStop");
            this.tsbMediaStop.Image = ImageResources.media_stop;
            this.tsbMediaStop.Name = "tsbMediaStop";
            this.tsbMediaStop.Click += new System.EventHandler(this.tsbMediaStop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnSetStart
            // 
            resources.ApplyResources(this.btnSetStart, "btnSetStart");
            this.btnSetStart.Image = ImageResources.setstart_24;
            this.btnSetStart.Name = "btnSetStart";
            this.btnSetStart.Click += new System.EventHandler(this.btnSetStart_Click);
            // 
            // btnSetEnd
            // 
            resources.ApplyResources(this.btnSetEnd, "btnSetEnd");
            this.btnSetEnd.Image = ImageResources.setend_24;
            this.btnSetEnd.Name = "btnSetEnd";
            this.btnSetEnd.Click += new System.EventHandler(this.btnSetEnd_Click);
            // 
            // btnFlash
            // 
            resources.ApplyResources(this.btnFlash, "btnFlash");
            this.btnFlash.Image = ImageResources.flash1;
            this.btnFlash.Name = "btnFlash";
            this.btnFlash.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // mskDuration
            // 
            resources.ApplyResources(this.mskDuration, "mskDuration");
            this.mskDuration.BackColor = System.Drawing.Color.Transparent;
            this.mskDuration.Name = "mskDuration";
            this.mskDuration.Time = System.TimeSpan.Parse("00:00:00");
            // 
            // mskEnd
            // 
            resources.ApplyResources(this.mskEnd, "mskEnd");
            this.mskEnd.BackColor = System.Drawing.Color.Transparent;
            this.mskEnd.Name = "mskEnd";
            this.mskEnd.Time = System.TimeSpan.Parse("00:00:00");
            // 
            // mskStart
            // 
            resources.ApplyResources(this.mskStart, "mskStart");
            this.mskStart.BackColor = System.Drawing.Color.Transparent;
            this.mskStart.Name = "mskStart";
            this.mskStart.Time = System.TimeSpan.Parse("00:00:00");
            // 
            // btnSaveSASE
            // 
            resources.ApplyResources(this.btnSaveSASE, "btnSaveSASE");
            this.btnSaveSASE.Image = ImageResources.check;
            this.btnSaveSASE.Name = "btnSaveSASE";
            this.btnSaveSASE.UseVisualStyleBackColor = true;
            this.btnSaveSASE.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Image = ImageResources.exit;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // niceLine1
            // 
            resources.ApplyResources(this.niceLine1, "niceLine1");
            this.niceLine1.BackColor = System.Drawing.Color.Transparent;
            this.niceLine1.Name = "niceLine1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // frmCut
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.niceLine1);
            this.Controls.Add(this.btnSaveSASE);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblEndDurationAttop);
            this.Controls.Add(this.msSeek);
            this.Controls.Add(this.lblSliderTime);
            this.Controls.Add(this.mskDuration);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.mskEnd);
            this.Controls.Add(this.mskStart);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tbEndTime);
            this.Controls.Add(this.tbStartTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.Name = "frmCut";
            this.ShowInTaskbar = true;
            this.Activated += new System.EventHandler(this.frmCut_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCut_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCut_FormClosed);
            this.Load += new System.EventHandler(this.frmCut_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmCut_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmCut_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.frmCut_DragOver);
            this.Resize += new System.EventHandler(this.frmCut_Resize_1);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbStartTime)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal OpenFileDialog openFileDialog1;
        private Label label1;
        private StatusStrip statusStrip;
        internal ToolStripStatusLabel tsslFile;
        internal ToolStripStatusLabel tsslLeft;
        public BackgroundWorker bwCut;
        private Label label5;
        private MediaSlider.MediaSlider msSeek;
        private Label label4;
        private Label label2;
        private Label label3;
        private Label lblEndDurationAttop;
        private ToolStrip toolStrip1;
        private ToolStripButton btnPlay;
        private Label lblSliderTime;
        public TrackBar tbStartTime;
        public TrackBar tbEndTime;
        public TimeUpDownControl mskStart;
        public TimeUpDownControl mskEnd;

        public TimeUpDownControl mskDuration;

        private ToolStripButton btnMediaPlay;
        private Button btnSaveSASE;
        private Button btnCancel;
        NiceLine niceLine1;
        private ToolStripButton btnSetStart;
        private ToolStripButton btnSetEnd;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbMediaStop;
        private ToolStripButton btnFlash;
        private PictureBox pictureBox1;

        public string DurationStr = "";
        public int DurationMsecs = 0;
        public int ClipMsecs = 0;
        public System.Diagnostics.Process psFFMpeg = null;
        public MPlayerHelper MPlayerHelper = new MPlayerHelper();
        public string errstr = "";
        public int CompletedSecs = 0;
        public int TotalSecs = 0;
        public bool ConversionStopped = false;
        public string OutFilepath = "";
        public string Filepath = "";
        public bool NormalizeAudioFiles = false;
        public bool ID2Version3Tags = true;
        public bool KeepAlbumArt = true;
        public  MicroTimer MicroTimer = new MicroTimer(1000);
        DataRow Drow = null;
        string WID = "";
        string SliderTimeString = "";
        bool _focus = true;

        bool bTrackbarDown = false;
    }
}
