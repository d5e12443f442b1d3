/*
 * Lets the user mark a start and end point within one audio file, preview the file or just the
 * marked range in an external player, and then either store the range back into the data row or
 * cut it to a file with ffmpeg. Two track bars and three time boxes hold the same range. Every
 * edit path sends its change through a Scroll handler or a time-box handler, and each of these
 * ends in DurationsMaintainanceThreadSafe, which recomputes the duration and resets the seek
 * slider. Each time box keeps LastAcceptedValue as the text to fall back to when input is
 * rejected. During playback, timer ticks are marshalled to the UI thread and advance msSeek by one
 * unit each. The export runs ffmpeg on bwCut, which parses ffmpeg's stderr for progress and
 * errors; the completion handler then reports those errors or opens the output.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using App.Common;

namespace BelneVan
{
    public partial class frmCut : CustomForm
    {
        /// <summary>
        /// Holds the most recently constructed form, since the constructor overwrites it each time.
        /// </summary>
        public static frmCut Instance = null;
        /// <summary>
        /// The order matters here: Load_File sets both track bar maxima before any saved value is
        /// assigned, because TrackBar.Value throws for values outside its range.
        /// </summary>
        public frmCut(string filepath, DataRow _dr)
        {
            InitializeComponent();

            Instance = this;
            Drow = _dr;


            // The timer is started before any file is loaded, but OnTimerElapsed does nothing
            // until the player state becomes Playing.
            MicroTimer.MicroTimerElapsed +=
                     new MicroTimer.MicroTimerElapsedEventHandler(OnTimerElapsed);
            MicroTimer.Enabled = true;
            MicroTimer.Start();

            // WID combines a fixed prefix with the window handle of pictureBox1 and is handed to
            // MPlayerHelper.OpenFile, which ties playback to that picture box.
            WID = "SCH";
            WID = WID + ">" + pictureBox1.Handle.ToString();

            Load_File(filepath);

            // When the row already has a saved range, it is restored. The start is set first,
            // while the end still equals the full duration, so the start clamp in
            // tbStartTime_Scroll measures against the whole file. The end is then set and clamped
            // above the start, and each Scroll call rewrites its time box.
            if ((bool)Drow["SASE"])
            {
                tbStartTime.Value = TimeUpDownControl.StringToMsecs(Drow["SASTimecode"].ToString());
                tbStartTime_Scroll(null, null);
                tbEndTime.Value = TimeUpDownControl.StringToMsecs(Drow["SAETimecode"].ToString());
                tbEndTime_Scroll(null, null);
            }
        }

        /// <summary>
        /// This runs on each timer tick while the player is playing. Off the UI thread it re-queues
        /// itself through BeginInvoke and returns. On the UI thread it moves msSeek forward by one
        /// unit and shows "position/total", using SliderTimeString as the total. Once the next step
        /// would pass Maximum, it stops playback instead. Any exception is swallowed, so a failed
        /// tick is simply skipped.
        /// </summary>
        private void FireSecondlyThreadSafe() 
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ProgressInvoker(FireSecondlyThreadSafe));
            }
            else
            {
                try
                {
                    if (msSeek.Value + 1 <= msSeek.Maximum)
                    {
                        msSeek.Value = msSeek.Value + 1;
                        string str = TimeUpDownControl.MsecsToString(msSeek.Value);
                        lblSliderTime.Text = str + "/" + SliderTimeString;
                    }
                    else
                    {
                        tsbMediaStop_Click(null, null);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// A tick only counts while the player state is Playing, so paused or stopped playback
        /// leaves the slider where it is.
        /// </summary>
        private void OnTimerElapsed(object sender, MicroTimerEventArgs timerEventArgs)
        { 
            if(MPlayerHelper.PlayerState==MPlayerHelper.PlayerStateEnum.Playing)
                FireSecondlyThreadSafe();
        }

        /// <summary>
        /// Derives the duration from the start and end texts, not from the track bars. For example,
        /// start 1000 and end 5000 give 4000, which is formatted back into mskDuration. A negative
        /// result is shown as zero.
        /// </summary>
        private void DurationsMaintainanceThreadSafe() 
        {
            int start = TimeUpDownControl.StringToMsecs(mskStart.Text);
            int end = TimeUpDownControl.StringToMsecs(mskEnd.Text);

            int duration = end - start;

            if (duration < 0)
                duration = 0;

            mskDuration.Text = TimeUpDownControl.MsecsToString(duration);
            mskDuration.LastAcceptedValue = mskDuration.Text;

            // The slider is re-ranged only when whole-file playback through btnPlay is not active,
            // meaning its Tag is null or "False". While the whole file plays, the slider keeps its
            // 0-to-full range.
            if (!(btnPlay.Tag != null && btnPlay.Tag.ToString() != "False"))
            {
                // The slider's range becomes the selection and its position moves to the start. If
                // the player is running, it also jumps to the new start, so a changed start takes
                // effect during range playback.
                if (tbStartTime.Value <= tbEndTime.Value)
                {
                    msSeek.Minimum = tbStartTime.Value;
                    msSeek.Maximum = tbEndTime.Value;
                    msSeek.Value = msSeek.Minimum;

                    if (MPlayerHelper.PlayerState != MPlayerHelper.PlayerStateEnum.Stopped)
                        MPlayerHelper.SeekPosition(tbStartTime.Value);
                }
            }

           
        }

        /// <summary>
        /// Offers only the application's audio filter and a single file. FileName is cleared so the
        /// previous choice is not pre-filled.
        /// </summary>
        private void btnBrowseIn_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = AppHelper.AudioFileFilter;

            openFileDialog1.Multiselect = false;

            openFileDialog1.FileName = "";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Load_File(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Switches the form to a new file and resets the selection to cover the whole file.
        /// DurationMsecs is the ffmpeg-reported duration multiplied by ten and becomes the maximum
        /// of both track bars. Both values are first zeroed so nothing from the previous file's
        /// range carries over while the maxima change.
        /// </summary>
        private void Load_File(string filepath) 
        {
            Filepath = filepath;

            RecentFiles.RecentlyViewed(filepath);

            tsslFile.Text = filepath;
            tbStartTime.Value = 0;
            tbEndTime.Value = 0;

            FFMPEGInfo fInfo = new FFMPEGInfo(filepath);
            DurationMsecs = fInfo.DurationMsecs * 10;
            DurationStr = fInfo.DurationStr; 

            tbStartTime.Maximum = DurationMsecs;
            tbEndTime.Maximum = DurationMsecs;
            tbEndTime.Value = DurationMsecs;
            // The start box is reset to zero and the end, duration and both duration labels all
            // show the file's full length.
            mskStart.Text = "00:00:00:00"; 

            mskEnd.Text = DurationStr;
            mskDuration.Text = DurationStr;
            lblEndDurationAttop.Text = DurationStr;
            label4.Text = DurationStr; 
        }

        /// <summary>
        /// The clicked item's text is used as the file path.
        /// </summary>
        private void openToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Load_File(e.ClickedItem.Text); 
        }

        private void frmCut_Load(object sender, EventArgs e)
        {
            reSetup(); 
        }
        /// <summary>
        /// Attaches the Enter-key and Validating handlers to the inner text boxes of the three time
        /// controls. These subscriptions add to any that already exist, so running this twice would
        /// make every handler fire twice.
        /// </summary>
        private void reSetup()
        {
            mskStart.txtBox.KeyPress += new KeyPressEventHandler(mskStartKeyPress);
            mskEnd.txtBox.KeyPress += new KeyPressEventHandler(mskEnd_KeyPress);
            mskDuration.txtBox.KeyPress += new KeyPressEventHandler(mskDuration_KeyPress);

            mskStart.txtBox.Validating += new System.ComponentModel.CancelEventHandler(mskStart_Validating);
            mskEnd.txtBox.Validating += new System.ComponentModel.CancelEventHandler(mskEnd_Validating);
            mskDuration.txtBox.Validating += new System.ComponentModel.CancelEventHandler(mskDuration_Validating);

        }

        /// <summary>
        /// Stops the player process when the form closes. If the process is missing or has already
        /// exited, the error is ignored.
        /// </summary>
        private void frmCut_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                MPlayerHelper.psMPlayer.Kill();
            }
            catch { }
        }

        /// <summary>
        /// Keeps start strictly below end. If the end is 0, the assignment of -1 falls outside the
        /// track bar range and throws, which is swallowed, leaving the start at 0. The time box and
        /// its fallback value then follow the bar.
        /// </summary>
        void tbStartTime_Scroll(object sender, EventArgs e)
        {

            try
            {
                if (tbStartTime.Value >= tbEndTime.Value)
                    tbStartTime.Value = tbEndTime.Value - 1; 
            }
            catch { }

            mskStart.Text = TimeUpDownControl.MsecsToString(tbStartTime.Value);
            mskStart.LastAcceptedValue = mskStart.Text;

            DurationsMaintainanceThreadSafe();
        }

        /// <summary>
        /// This mirrors the start handler and keeps end strictly above start. If start+1 passes
        /// Maximum, the assignment throws and is swallowed, so the end stays where it was.
        /// </summary>
        void tbEndTime_Scroll(object sender, EventArgs e)
        {
            try
            {
                if (tbEndTime.Value <= tbStartTime.Value)
                    tbEndTime.Value = tbStartTime.Value + 1; 
            }
            catch { }
            mskEnd.Text = TimeUpDownControl.MsecsToString(tbEndTime.Value);
            mskEnd.LastAcceptedValue = mskEnd.Text;

            DurationsMaintainanceThreadSafe(); 
        }

        private void tbStartTime_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void tbEndTime_MouseUp(object sender, MouseEventArgs e)
        {
        }

        //Start
        private void mskStartKeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter commits the typed start. A rejected value sets Handled and restores
            // LastAcceptedValue. The two checks reject a start beyond the file length and a start
            // at or after the current end.
            if (e.KeyChar == '\r')
            {
                if (CheckIfOutOfRange(mskStart.Text) == false)
                {
                    e.Handled = true;
                    mskStart.Text = mskStart.LastAcceptedValue;
                    return;
                }

                int start = TimeUpDownControl.StringToMsecs(mskStart.Text);

                if (start >= tbEndTime.Value)
                {
                    AppHelper.ShowMessage("Start time can't be greater than end time"); 
                    e.Handled = true;
                    mskStart.Text = mskStart.LastAcceptedValue;
                    return;
                }

                // The accepted text drives the track bar, becomes the new fallback, and then the
                // duration and slider are refreshed.
                tbStartTime.Value = TimeUpDownControl.StringToMsecs(mskStart.Text);
                mskStart.LastAcceptedValue = mskStart.Text;

                DurationsMaintainanceThreadSafe(); 

            }
        }
        /// <summary>
        /// Runs the same checks as pressing Enter when focus leaves the box. Setting e.Cancel keeps
        /// focus in the box until a valid value is restored. A parse failure, or a track bar value
        /// out of range, is reported and reverted the same way.
        /// </summary>
        private void mskStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                int start = TimeUpDownControl.StringToMsecs(mskStart.Text);
              
                if (start > DurationMsecs)
                {
                    AppHelper.ShowMessage("The start time should not exceed file duration"); 
                    e.Cancel = true;
                    mskStart.Text = mskStart.LastAcceptedValue;
                    return;
                }

                int s1 = TimeUpDownControl.StringToMsecs(mskStart.Text);
               
                if (s1 >=  tbEndTime.Value)
                {
                    AppHelper.ShowMessage("Start time can't be greater than end time");
                    e.Cancel = true;
                    mskStart.Text = mskStart.LastAcceptedValue;
                    return;
                }

                tbStartTime.Value = TimeUpDownControl.StringToMsecs(mskStart.Text);
                mskStart.LastAcceptedValue = mskStart.Text;

                DurationsMaintainanceThreadSafe();

            }
            catch (Exception ex)
            {
                AppHelper.ReportError("mskStartValidating event ", ex);

                e.Cancel = true;
                mskStart.Text = mskStart.LastAcceptedValue;
            }
            
        }
        /// <summary>
        /// Returns true when the text parses and is no later than DurationMsecs, and false
        /// otherwise. On false it has already shown a message or reported the error, so callers
        /// only need to revert. Both the start and end handlers use it.
        /// </summary>
        private bool CheckIfOutOfRange(string SelectionStart) 
        {
            try
            {
                int start = TimeUpDownControl.StringToMsecs(SelectionStart);

                if (start > DurationMsecs)
                {
                    AppHelper.ShowMessage("The start time should not exceed file duration");
                    return false;
                }
            }
            catch (Exception ex)
            {
                AppHelper.ReportError("mskStartValidating event ", ex);

                return false;
            }

            return true;
        }

        //End
        private void mskEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            try
            {
                int end = TimeUpDownControl.StringToMsecs(mskEnd.Text);

                if (end > DurationMsecs)
                {
                    AppHelper.ShowMessage("The start time should not exceed file duration");
                    e.Cancel = true;
                    mskEnd.Text = mskEnd.LastAcceptedValue;
                    return;
                }

                int s1 = TimeUpDownControl.StringToMsecs(mskEnd.Text);

                if (s1 <= tbStartTime.Value)
                {
                    AppHelper.ShowMessage("Start time can't be greater than end time");
                    e.Cancel = true;
                    mskEnd.Text = mskEnd.LastAcceptedValue;
                    return;
                }

                tbEndTime.Value = TimeUpDownControl.StringToMsecs(mskEnd.Text);
                mskEnd.LastAcceptedValue = mskEnd.Text;

                DurationsMaintainanceThreadSafe(); 

            }
            catch (Exception ex)
            {
                AppHelper.ReportError("mskStartValidating event ", ex);

                e.Cancel = true;
                mskEnd.Text = mskEnd.LastAcceptedValue;
            }
        }
        //duration
        private void mskDuration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            try
            {
                int duration = TimeUpDownControl.StringToMsecs(mskDuration.Text);
                int start = TimeUpDownControl.StringToMsecs(mskStart.Text);
                int end = duration + start;
               
                int old_dur = duration;
                if (end > DurationMsecs)
                {
                    end = DurationMsecs;
                    old_dur = DurationMsecs - start;
                    mskDuration.Text = TimeUpDownControl.MsecsToString(old_dur);
                    
                }

                // The end box and end bar are set directly, bypassing tbEndTime_Scroll.
                // DurationsMaintainanceThreadSafe then recomputes the duration from the new texts.
                mskEnd.Text = TimeUpDownControl.MsecsToString(end);
                tbEndTime.Value = end;
                
                mskDuration.LastAcceptedValue = mskDuration.Text;
                mskEnd.LastAcceptedValue = mskEnd.Text; 

                DurationsMaintainanceThreadSafe();

            }
            catch (Exception ex)
            {
                AppHelper.ReportError("mskStartValidating event ", ex);

                e.Cancel = true;
                mskDuration.Text = mskDuration.LastAcceptedValue;
            }
        }

        /// <summary>
        /// The Enter-key version of the end checks. CheckIfOutOfRange rejects an end past the file,
        /// and an end at or before the start bar is refused with a message.
        /// </summary>
        private void mskEnd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (CheckIfOutOfRange(mskEnd.Text) == false)
                {
                    e.Handled = true;
                    mskEnd.Text = mskEnd.LastAcceptedValue;
                    return;
                }

                int start = TimeUpDownControl.StringToMsecs(mskEnd.Text);

                if (start <= tbStartTime.Value)
                {
                    AppHelper.ShowMessage("Start time can't be greater than end time");
                    e.Handled = true;
                    mskEnd.Text = mskEnd.LastAcceptedValue;
                    return;
                }

                tbEndTime.Value = TimeUpDownControl.StringToMsecs(mskEnd.Text);
                mskEnd.LastAcceptedValue = mskEnd.Text;

                DurationsMaintainanceThreadSafe();

            }
        }

        /// <summary>
        /// The Enter-key version of mskDuration_Validating. It applies the same clamp of the end to
        /// the file length, but has no exception handler of its own.
        /// </summary>
        private void mskDuration_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                int duration = TimeUpDownControl.StringToMsecs(mskDuration.Text);
                int start = TimeUpDownControl.StringToMsecs(mskStart.Text);
                int end = duration + start;
                                        

                int old_dur = duration;
                if (end > DurationMsecs)
                {
                    end = DurationMsecs;

                    old_dur = DurationMsecs - start;
                    mskDuration.Text = TimeUpDownControl.MsecsToString(old_dur);

                }

                mskEnd.Text = TimeUpDownControl.MsecsToString(end);
                tbEndTime.Value = end;

                mskDuration.LastAcceptedValue = mskDuration.Text;
                mskEnd.LastAcceptedValue = mskEnd.Text; 

                DurationsMaintainanceThreadSafe();

            }
        }

        /// <summary>
        /// Acts only while the time control's numeric up-down has focus. It copies that value to
        /// the bar and runs the Scroll and MouseUp handlers, so the clamping and text sync match
        /// dragging.
        /// </summary>
        private void tbStartTime_ValueChanged(object sender, EventArgs e)
        {
            if (mskStart.nUpDown.Focused)
            {
                tbStartTime.Value = (int)mskStart.nUpDown.Value;

                tbStartTime_Scroll(null, null);
                tbStartTime_MouseUp(null, null);
            }
        }

        private void tbEndTime_ValueChanged(object sender, EventArgs e)
        {
            if (mskEnd.nUpDown.Focused)
            {
                tbEndTime.Value = (int)mskEnd.nUpDown.Value;

                tbEndTime_Scroll(null, null); 
                tbEndTime_MouseUp(null, null);
            }
        }

        /// <summary>
        /// Replaces any ffmpeg process that is still running with a new, unstarted one.
        /// UseShellExecute must stay false for stderr redirection to work. The window is hidden
        /// because only stderr is read. Callers set Arguments and start the process afterwards.
        /// </summary>
        public void CreateFFMpegProcess() 
        {
            try
            {
                if (psFFMpeg != null && psFFMpeg.HasExited == false)
                {
                    psFFMpeg.Kill();
                }
            }
            catch { }

            psFFMpeg = new System.Diagnostics.Process();
            psFFMpeg.StartInfo.FileName = Common.ffmpeg;
            psFFMpeg.StartInfo.CreateNoWindow = true;
            psFFMpeg.StartInfo.UseShellExecute = false;
            psFFMpeg.StartInfo.RedirectStandardError = true;
            psFFMpeg.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; 
        }
        /// <summary>
        /// The output path comes from the row's OutputFormat column, and its folder is created
        /// first so ffmpeg can write there.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            OutFilepath = Drow["OutputFormat"].ToString();
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(OutFilepath));

            // The track bars count milliseconds, the unit that bwCut_DoWork reads progress against.
            TotalSecs = tbEndTime.Value - tbStartTime.Value;
            // Progress and errors are reset before each run, because bwCut_DoWork adds to
            // CompletedSecs and appends to errstr.
            CompletedSecs = 0;
            errstr = "";
            CreateFFMpegProcess();
            // -y overwrites an existing output. -ss is the selection start, and -t is its length.
            // For example, bars at 1000 and 5000 give -t formatted from 4000. Calling
            // RunWorkerAsync while a previous cut is still running throws.
            psFFMpeg.StartInfo.Arguments = string.Format("-y -ss {0} -t {1} -i \"{2}\" \"{3}\"",
                TimeUpDownControl.MsecsToString(tbStartTime.Value), TimeUpDownControl.MsecsToString(TotalSecs), Filepath, OutFilepath);
            bwCut.RunWorkerAsync();
        }

        /// <summary>
        /// Passes the output path to explorer.exe through the shell, and does not wait for it to
        /// finish.
        /// </summary>
        private void ShowOutputFile()
        {
            string args= string.Format("{0}", OutFilepath);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "explorer.exe";
            psi.UseShellExecute = true;
            psi.Arguments = args;

            Process process = Process.Start(psi);
        }


        #region Conversion Worker

        /// <summary>
        /// Runs on the worker thread. It starts ffmpeg and consumes its stderr line by line until
        /// the stream ends or cancellation is requested. Every line is collected into strline.
        /// </summary>
        private void bwCut_DoWork(object sender, DoWorkEventArgs e)
        {
            psFFMpeg.Start();
           
            string strline = "";
            string StreamReaderLine;

            do
            {
                // e1 holds the progress reached before this pass, and e1_Completed records whether
                // the pass saw any progress line.
                int e1 = CompletedSecs;
                bool e1_Completed = false;
                string LastLine = "";

                while ((StreamReaderLine = psFFMpeg.StandardError.ReadLine()) != null)
                {
                    LastLine = StreamReaderLine;
                    strline = strline + StreamReaderLine + Environment.NewLine;

                    Application.DoEvents();

                    if (bwCut.CancellationPending == true)
                        break;

                    // Parses the clock after the last "time=" up to the next space, read as
                    // hh:mm:ss.cc. For example, "time=00:01:05.50 " gives 65.5 s. The cast
                    // truncates this to 65 before multiplying, so msecs is 65000. The percentage
                    // is msecs*100/TotalSecs. A line with no following space, a non-numeric clock,
                    // or a zero TotalSecs throws inside the try and is skipped.
                    if (StreamReaderLine != null && StreamReaderLine.Contains("time="))
                    {
                        e1_Completed = true; 
                        try
                        {
                            int start = StreamReaderLine.LastIndexOf("time=") + "time=".Length;

                            int end = StreamReaderLine.IndexOf(" ", start);

                            string SubLine = StreamReaderLine.Substring(start, end-start+1);
                                             
                            TimeSpan FileDuration = new TimeSpan(0, int.Parse(SubLine.Substring(0, 2)), int.Parse(SubLine.Substring(3, 2)), int.Parse(SubLine.Substring(6, 2)), int.Parse(SubLine.Substring(9, 2)) * 10);

                            int msecs = (int)FileDuration.TotalSeconds * 1000;
                            int total = TotalSecs;

                            decimal d = new decimal(msecs) * 100 / total;

                            CompletedSecs =e1+msecs; 

                            bwCut.ReportProgress((int)(d), CompletedSecs);
                        
                        }

                        catch
                        {
                        }
                    }
                    else if (StreamReaderLine != null && StreamReaderLine.ToLower().StartsWith("error"))
                    {
                        if (!StreamReaderLine.Contains("rror while filtering: Generic error in an external library"))
                        {
                            errstr = errstr + StreamReaderLine + Environment.NewLine;
                        } 
                    }
                }

                // Once stderr has ended, the exit is waited for, so no empty pass follows.
                if (StreamReaderLine == null)
                    psFFMpeg.WaitForExit();

                // A pass with no progress line at all adds ffmpeg's final line to errstr, so a run
                // that fails before encoding still ends with a message.
                if (e1_Completed == false)
                {
                    errstr = errstr + LastLine + Environment.NewLine;
                }
            }
            while (psFFMpeg.HasExited == false && !bwCut.CancellationPending);

            // Normalisation and album-art copying act on the finished output file. They run after
            // the loop however it ended, including after cancellation.
            if (NormalizeAudioFiles)
                FFMpegNormaizer.NormalizeAudio(OutFilepath); 
            if (KeepAlbumArt)
                FFMpegAlbumArtHelper.WriteAlbumArt(Filepath,OutFilepath);
        }

        /// <summary>
        /// An exception thrown in DoWork takes priority and is reported with the collected ffmpeg
        /// errors prepended. Otherwise any collected errors are shown, and only a clean run opens
        /// the output.
        /// </summary>
        private void bwCut_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                AppHelper.ReportError(errstr + e.Error.Message, e.Error);
            else if (errstr != String.Empty)
                AppHelper.ShowMessage(errstr);
            else
                ShowOutputFile();
        }
        #endregion //Conversion Worker

        /// <summary>
        /// Only the first dropped file is loaded. The finally block restores the cursor even when
        /// Load_File throws.
        /// </summary>
        private void frmCut_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                string[] str = (string[])e.Data.GetData(DataFormats.FileDrop);

                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    Load_File(str[0]);
                }
                finally
                {
                    this.Cursor = null;
                }
            }
        }

        /// <summary>
        /// Accepts the drag only when it carries files.
        /// </summary>
        private void frmCut_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                _focus = true; 

                // allow them to continue
                // (without this, the cursor stays a "NO" symbol
                e.Effect = DragDropEffects.All;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Shows the copy cursor whenever the source allows copying.
        /// </summary>
        private void frmCut_DragOver(object sender, DragEventArgs e)
        {
            _focus = true; 

            if ((e.AllowedEffect & DragDropEffects.Copy) ==
             DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Pins the form's height on every resize, so only the width can change. Setting the height
        /// again raises Resize only if the value differs.
        /// </summary>
        private void frmCut_Resize_1(object sender, EventArgs e)
        {
            this.Height=463;
       
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        /// <summary>
        /// Returns at once for a null or empty path. Otherwise it starts explorer.exe through the
        /// shell with the path quoted in its arguments.
        /// </summary>
        private void MediaPlay(string filepath) 
        {
            if (string.IsNullOrEmpty(filepath))
            {
                return;
            }

            string args = string.Format(@": ""{0}""", filepath);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "explorer.exe";
            psi.UseShellExecute = true;
            psi.Arguments = args;

            Process process = Process.Start(psi);
        }

        /// <summary>
        /// Plays only the selected range. Whole-file playback is stopped first, because the two
        /// buttons share one player and the btnPlay Tag tells other code which one is active. Each
        /// click then acts on the player state: Paused resumes, Stopped starts, and Playing pauses.
        /// </summary>
        private void btnMediaPlay_Click(object sender, EventArgs e)
        {
            if (btnPlay.Tag != null && btnPlay.Tag.ToString() != "False")
                tsbMediaStop_Click(null, null);

           if (!string.IsNullOrEmpty(Filepath))
            {
                if (MPlayerHelper.PlayerState != MPlayerHelper.PlayerStateEnum.Playing)
                {
                    if (MPlayerHelper.PlayerState == MPlayerHelper.PlayerStateEnum.Paused)
                    {
                        btnMediaPlay.Image = (Image)ImageResources.media_pause;
                        // The same "pause" command both pauses and resumes, so the stored state is
                        // the only record of which way it went.
                        MPlayerHelper.SendCommand("pause");
                        MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Playing;
                        btnMediaPlay.Tag = "True";
                        btnMediaPlay.Text = Localizer.Translate("cHTi￾zĭ‚#nÄŰºst﹔‹>");
                    }
                    else
                    {
                        if (MPlayerHelper.PlayerState == MPlayerHelper.PlayerStateEnum.Stopped)
                        {
                            // A range with its end at or before its start is refused before the
                            // player is opened.
                            if (tbEndTime.Value <= tbStartTime.Value)
                            {
                                AppHelper.ShowMessage("The selected start and endtime are illegal");
                                return;
                            }

                            label1.Visible = true;
                            lblSliderTime.Visible = true;
                            msSeek.Visible = true;

                            msSeek.Value = msSeek.Minimum;
                            msSeek.Invalidate();

                            // The file is opened in the picture box window and then sought to the
                            // range start. The slider is spread over the range so that timer ticks
                            // count from the start up to the end.
                            MPlayerHelper.OpenFile(Filepath, WID);

                            MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Playing;

                            MPlayerHelper.SeekPosition(tbStartTime.Value);

                            msSeek.Maximum = tbEndTime.Value;
                            msSeek.Minimum = tbStartTime.Value;
                            msSeek.Value = tbStartTime.Value;


                            // The end text becomes the total shown after the current position in
                            // lblSliderTime.
                            SliderTimeString = mskEnd.Text;

                            tsbMediaStop.Enabled = true;

                            btnMediaPlay.Image = (Image)ImageResources.media_pause;
                            btnMediaPlay.Tag = "True";
                            btnMediaPlay.Text = Localizer.Translate("cHTi￾zĭ‚#nÄŰºst﹔‹>");
                        }
                           

                    }
                }
                else
                {
                    btnMediaPlay.Image = (Image)ImageResources.media_play;
                    MPlayerHelper.SendCommand("pause");
                    MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Paused;
                    btnMediaPlay.Tag = "False";
                    btnMediaPlay.Text = Localizer.Translate("cHTi￾zÌk=#nÄºst﹔‹>"); 
                }
            }
            
        }
                
        /// <summary>
        /// Writes the start, end and duration texts and the SASE flag back to the row. The length
        /// column gets the bar difference divided by ten, the factor Load_File multiplies the
        /// duration by. Setting DialogResult closes the form when it was shown with ShowDialog.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            Drow["SASTimecode"] = mskStart.Text;
            Drow["SAETimecode"] = mskEnd.Text;
            Drow["SADurationTimecode"] = mskDuration.Text;

            Drow["SASE"] = true;
            Drow["ԢӢؙ֚ѢѥѾעӥ"] = (tbEndTime.Value - tbStartTime.Value) / 10; 
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }



        /// <summary>
        /// Closes the form with a Cancel result when it was shown with ShowDialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Reacts only while the user is holding the slider, so the timer's one-step increments
        /// never trigger a seek. Dragging seeks the player to each new value. Playback stops when
        /// the slider reaches Maximum or the player process has exited.
        /// </summary>
        public void msPosition_ValueChanged(object sender, EventArgs e)
        {            
            if (bTrackbarDown && MPlayerHelper.PlayerState != MPlayerHelper.PlayerStateEnum.Stopped)
            {
                if (bTrackbarDown)
                {
                    MPlayerHelper.SeekPosition(msSeek.Value);
                }

                if (msSeek.Value == msSeek.Maximum || ((MPlayerHelper.psMPlayer.StartInfo.Arguments != "" && MPlayerHelper.psMPlayer != null) && MPlayerHelper.psMPlayer.HasExited))
                {
                    tsbMediaStop_Click(null, null);
                }
            }

        }

        /// <summary>
        /// Marks that slider changes now come from the user, not from the timer.
        /// </summary>
        private void msSeek_MouseDown(object sender, MouseEventArgs e)
        {
            bTrackbarDown = true; 
        }

        /// <summary>
        /// Clears the flag and makes one final seek to where the slider was released.
        /// </summary>
        private void msSeek_MouseUp(object sender, MouseEventArgs e)
        {
            if (bTrackbarDown)
            {
                bTrackbarDown = false;
                MPlayerHelper.SeekPosition(msSeek.Value);
            }
        }

        /// <summary>
        /// Shuts down the player, any ffmpeg process and the timer. Each step has its own try, so
        /// one failure does not skip the rest. For example, psFFMpeg is still null if nothing was
        /// exported, and that error is ignored.
        /// </summary>
        private void frmCut_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                MPlayerHelper.psMPlayer.Kill();
            }
            catch { }
            try
            {
                psFFMpeg.Kill();
            }
            catch { }

            try
            {
                MicroTimer.Enabled = false; 
                MicroTimer.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Re-applies the fixed height whenever the form is activated, matching the Resize handler.
        /// </summary>
        private void frmCut_Activated(object sender, EventArgs e)
        {
            this.Height=463;
        }

        /// <summary>
        /// Uses the current playback position as the new start. The Scroll handler then clamps it
        /// below the end and syncs the boxes. During range playback this also re-ranges the slider
        /// and seeks the player.
        /// </summary>
        private void btnSetStart_Click(object sender, EventArgs e)
        {
            tbStartTime.Value = msSeek.Value;

            tbStartTime_Scroll(null, null); 
        }

        /// <summary>
        /// Uses the current playback position as the new end, clamped above the start by
        /// tbEndTime_Scroll.
        /// </summary>
        private void btnSetEnd_Click(object sender, EventArgs e)
        {
            tbEndTime.Value = msSeek.Value;

            tbEndTime_Scroll(null, null); 
        }

        /// <summary>
        /// Plays the whole file, not just the range. Range playback is stopped first. The slider
        /// spans 0 to the full track bar maximum, with DurationStr as the total shown.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            if (btnMediaPlay.Tag != null && !(btnMediaPlay.Tag.ToString() == "False"))
                tsbMediaStop_Click(null, null);

            if (!string.IsNullOrEmpty(Filepath))
            {
                if (MPlayerHelper.PlayerState != MPlayerHelper.PlayerStateEnum.Playing)
                {
                    if (MPlayerHelper.PlayerState == MPlayerHelper.PlayerStateEnum.Paused)
                    {
                        btnPlay.Image = (Image)ImageResources.media_pause;
                        btnPlay.Tag = "True";
                        MPlayerHelper.SendCommand("pause");
                        MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Playing;
                        btnPlay.Text = Localizer.Translate("cHTi￾zĭ‚#nÄŰºst﹔‹>");
                    }
                    else
                    {
                        if (MPlayerHelper.PlayerState == MPlayerHelper.PlayerStateEnum.Stopped)
                        {
                            label1.Visible = true;
                            lblSliderTime.Visible = true;
                            msSeek.Visible = true;

                            msSeek.Value = msSeek.Minimum;
                            msSeek.Invalidate();

                            MPlayerHelper.OpenFile(Filepath, WID);

                            MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Playing;

                            MPlayerHelper.SeekPosition(0);

                            msSeek.Maximum = tbEndTime.Maximum;
                            msSeek.Minimum = 0;
                            msSeek.Value = 0;

                            SliderTimeString = DurationStr;

                            tsbMediaStop.Enabled = true;

                            btnPlay.Image = (Image)ImageResources.media_pause;
                            btnPlay.Tag = "True";
                            btnPlay.Text = Localizer.Translate("cHTi￾zĭ‚#nÄŰºst﹔‹>");
                        }


                    }
                }
                else
                {
                    btnPlay.Image = (Image)ImageResources.media_play_green1;
                    bool b = MPlayerHelper.SendCommand("pause");
                    MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Paused;
                    btnPlay.Tag = "False";
                    btnPlay.Text = Localizer.Translate("cHTi￾zÌk=#nÄºst﹔‹>");
                }
            }
        }

        /// <summary>
        /// The state is set to Stopped before anything else so that timer ticks stop advancing the
        /// slider. The player process is then killed, ignoring failures, and both play buttons
        /// return to their idle image and "False" tag.
        /// </summary>
        private void tsbMediaStop_Click(object sender, EventArgs e)
        {
            MPlayerHelper.PlayerState = MPlayerHelper.PlayerStateEnum.Stopped;
            bool b = MPlayerHelper.SendCommand("stop");
            try
            {
                MPlayerHelper.psMPlayer.Kill();
            }
            catch { }

            msSeek.Value = msSeek.Minimum;
            btnPlay.Image = (Image)ImageResources.media_play_green1;
            btnMediaPlay.Image = (Image)ImageResources.media_play;

            btnMediaPlay.Tag = "False";
            btnPlay.Tag = "False";

            btnMediaPlay.Text = Localizer.Translate("cHTi￾zÌk=#nÄºst﹔‹>");
            btnPlay.Text = Localizer.Translate("cHTi￾zÌk=#nÄºst﹔‹>");
    
        }

        /// <summary>
        /// Matches FireSecondlyThreadSafe's signature so it can be passed to BeginInvoke.
        /// </summary>
        private delegate void ProgressInvoker();
    }



}
