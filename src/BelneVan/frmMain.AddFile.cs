/*
 * Builds and fills the file list behind frmMain. BuildFileTable creates a table of string columns,
 * adds five fixed sample rows and saves it with its schema to Jobs.xml under the application data
 * folder, creating that folder and its Temp subfolder first. AddFile turns one path into a row of
 * sourceTable. It reads size and times from disk, runs ffmpeg on the file and hands the captured
 * output to ReadMediaInfo, and takes the duration from FFMPEGInfo. It then gives the row the next
 * free col_index, appends it and calls UpdateOutputNames for it. A file that fails the support
 * check, or for which neither a video nor an audio format is found, adds no row.
 */
#pragma warning disable 219

using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using GlowButton;
using System.Diagnostics;
using App.Common;

namespace BelneVan
{
	public partial class frmMain : CustomForm
	{
		/// <summary>
		/// Columns added by name alone take the string type, so every column here holds strings;
		/// the explicit type on col_profile gives the same result. Cells that a sample row does not
		/// set stay DBNull.
		/// </summary>
		private void BuildFileTable ()
		{
			DataTable dt = new DataTable ( "SourceFiles" );

			dt.Columns.Add ( "col_file" );
			dt.Columns.Add ( "col_size" );
			dt.Columns.Add ( "col_status" );
			dt.Columns.Add ( "col_progress" );
			dt.Columns.Add ( "col_format" );
			dt.Columns.Add ( "col_channels" );
        	dt.Columns.Add ( "col_profile", typeof ( string ) );	
			dt.Columns.Add ( "col_created" );	
            dt.Columns.Add ( "col_modified" );
			dt.Columns.Add ( "col_bitrate" );
			dt.Columns.Add ( "col_playtime" );
			dt.Columns.Add ( "col_samplingrate" );
			dt.Columns.Add ( "col_duration_msecs" );
			dt.Columns.Add ( "col_duration" );
			dt.Columns.Add ( "col_genre" );
			dt.Columns.Add ( "col_16" );
			dt.Columns.Add ( "col_17" );
			dt.Columns.Add ( "col_18" );
			dt.Columns.Add ( "col_19" );
			dt.Columns.Add ( "col_20" );
			dt.Columns.Add ( "col_21" );
			dt.Columns.Add ( "col_22" );
			dt.Columns.Add ( "col_extra1" );
			dt.Columns.Add ( "col_extra2" );
			dt.Columns.Add ( "col_extra3" );

			// The five sample rows differ only in their col_file, col_size, col_status and
			// col_channels text; none of them reads a real file.
			DataRow dr1 = dt.NewRow();
			dr1 [ "col_file" ] = "DragDropFilesHere";
			dr1 [ "col_size" ] = "";
			dr1 [ "col_status" ] = "OK";
			dr1 [ "col_progress" ] = "100%";
			dr1 [ "col_format" ] = "MP3";
			dr1 [ "col_channels" ] = "48 Kbps";
			dr1 [ "col_profile" ] = "-";
			dr1 [ "col_18" ] = "-";
			dr1 [ "col_extra1" ] = "-";
			dr1 [ "col_extra2" ] = "2:22";
			dr1 [ "col_extra3" ] = "22 Khz";
			dr1 [ "col_created" ] = "";
			dr1 [ "col_modified" ] = "";
			dr1 [ "col_bitrate" ] = "";
			dr1 [ "col_playtime" ] = "";
			dr1 [ "col_samplingrate" ] = "";
			dr1 [ "col_duration_msecs" ] = "";
			dr1 [ "col_duration" ] = "";
			dt.Rows.Add ( dr1 );

			DataRow dr2 = dt.NewRow();
			dr2 [ "col_file" ] = "AddFilesHere";
			dr2 [ "col_size" ] = "110 KB";
			dr2 [ "col_status" ] = "OK";
			dr2 [ "col_progress" ] = "100%";
			dr2 [ "col_format" ] = "MP3";
			dr2 [ "col_channels" ] = "48 Kbps";
			dr2 [ "col_profile" ] = "-";
			dr2 [ "col_18" ] = "-";
			dr2 [ "col_extra1" ] = "-";
			dr2 [ "col_extra2" ] = "2:22";
			dr2 [ "col_extra3" ] = "22 Khz";
			dr2 [ "col_created" ] = "";
			dr2 [ "col_modified" ] = "";
			dr2 [ "col_bitrate" ] = "";
			dr2 [ "col_playtime" ] = "";
			dr2 [ "col_samplingrate" ] = "";
			dr2 [ "col_duration_msecs" ] = "";
			dr2 [ "col_duration" ] = "";
			dt.Rows.Add ( dr2 );

			DataRow dr3 = dt.NewRow();
			dr3 [ "col_file" ] = "c:/MP3/Good Vibe - 240\n aksaksksa.mp3";
			dr3 [ "col_size" ] = "10 MB";
			dr3 [ "col_status" ] = "OK";
			dr3 [ "col_progress" ] = "100%";
			dr3 [ "col_format" ] = "MP3";
			dr3 [ "col_channels" ] = "48 Kbps";
			dr3 [ "col_profile" ] = "-";
			dr3 [ "col_18" ] = "-";
			dr3 [ "col_extra1" ] = "-";
			dr3 [ "col_extra2" ] = "2:22";
			dr3 [ "col_extra3" ] = "22 Khz";
			dr3 [ "col_created" ] = "";
			dr3 [ "col_modified" ] = "";
			dr3 [ "col_bitrate" ] = "";
			dr3 [ "col_playtime" ] = "";
			dr3 [ "col_samplingrate" ] = "";
			dr3 [ "col_duration_msecs" ] = "";
			dr3 [ "col_duration" ] = "";
			dt.Rows.Add ( dr3 );

			DataRow dr4 = dt.NewRow();
			dr4 [ "col_file" ] = "c:/MP3/Good Vibe - 000\n aksaksksa.mp3";
			dr4 [ "col_size" ] = "10 MB";
			dr4 [ "col_status" ] = "OK";
			dr4 [ "col_progress" ] = "100%";
			dr4 [ "col_format" ] = "MP3";
			dr4 [ "col_channels" ] = "48 Kbps";
			dr4 [ "col_profile" ] = "-";
			dr4 [ "col_18" ] = "-";
			dr4 [ "col_extra1" ] = "-";
			dr4 [ "col_extra2" ] = "2:22";
			dr4 [ "col_extra3" ] = "22 Khz";
			dr4 [ "col_created" ] = "";
			dr4 [ "col_modified" ] = "";
			dr4 [ "col_bitrate" ] = "";
			dr4 [ "col_playtime" ] = "";
			dr4 [ "col_samplingrate" ] = "";
			dr4 [ "col_duration_msecs" ] = "";
			dr4 [ "col_duration" ] = "";
			dt.Rows.Add ( dr4 );

			DataRow dr5 = dt.NewRow();
			dr5 [ "col_file" ] = "c:/MP3/Good Vibe.mp3 – 000sss ~";
			dr5 [ "col_size" ] = "";
			dr5 [ "col_status" ] = "";
			dr5 [ "col_progress" ] = "100%";
			dr5 [ "col_format" ] = "MP3";
			dr5 [ "col_channels" ] = "";
			dr5 [ "col_profile" ] = "-";
			dr5 [ "col_18" ] = "-";
			dr5 [ "col_extra1" ] = "-";
			dr5 [ "col_extra2" ] = "2:22";
			dr5 [ "col_extra3" ] = "22 Khz";
			dr5 [ "col_created" ] = "";
			dr5 [ "col_modified" ] = "";
			dr5 [ "col_bitrate" ] = "";
			dr5 [ "col_playtime" ] = "";
			dr5 [ "col_samplingrate" ] = "";
			dr5 [ "col_duration_msecs" ] = "";
			dr5 [ "col_duration" ] = "";
			dt.Rows.Add ( dr5 );

			// The paths are joined by plain concatenation, so AppDataPath must already end in a
			// separator for Temp and Jobs.xml to land inside it.
			if (!Directory.Exists ( AppHelper.AppDataPath )) { Directory.CreateDirectory ( AppHelper.AppDataPath ); }
			if (!Directory.Exists ( AppHelper.AppDataPath + @"Temp\" )) { Directory.CreateDirectory ( AppHelper.AppDataPath + @"Temp\" ); }
			// Writing the schema inline lets a later ReadXml restore the column names and types
			// along with the rows.
			dt.WriteXml ( AppHelper.AppDataPath + "Jobs.xml", XmlWriteMode.WriteSchema );
		}



		public void AddFile ( string file )
		{
			FileInfo fi;
			long fileSize;
			decimal sizeKb;
			decimal sizeMb;
			Process proc = null;
			string probeOutput; 
			MediaInfo objMediaInfo;
			int indx;
			
			try
			{
				this.Cursor = Cursors.WaitCursor;

				// Returning here leaves sourceTable untouched, and the finally block still
				// restores the cursor.
				if (!AppHelper.IsSupportedAudioFile ( file )) { return; }

				DataRow newRow = sourceTable.NewRow();
				#region PopulateDataGridObject
				newRow [ "Source" ] = file;

				fi = new FileInfo ( file );
				fileSize = fi.Length;
				// The size is divided twice by 1024, so 5,242,880 bytes gives 5120 KB and then 5
				// MB.
				sizeKb = ( decimal ) fileSize / 1024;
				sizeMb = sizeKb / 1024;
		
				newRow [ "FileName" ] = fi.Name;
				newRow [ "col_profile" ] = cmbProfiles.Text;
				// The "N" format uses two decimals with group separators from the current culture,
				// so 5 MB is stored as "5.00".
				newRow [ "col_size" ] = sizeMb.ToString ( "N" );
				newRow [ "col_modified" ] = fi.LastWriteTime.ToString ();
				newRow [ "col_status" ] = 0;
				newRow [ "col_created" ] = fi.CreationTime.ToString ();
				newRow [ "Merged" ] = false;
				newRow [ "SASE" ] = false;
				newRow [ "ProgressValue" ] = "";
				newRow [ "MergeGroup" ] = -1;
				newRow [ "IsCueSplitPoint" ] = false;
				newRow [ "col_playtime" ] = "";
				newRow [ "Checked" ] = true;
				#endregion
				#region RetrieveMediaInfo
				// ffmpeg runs in the working folder or on the PATH, with no window, and only its
				// standard output is captured.
				proc = new Process ();
				proc.StartInfo.FileName = "ffmpeg.exe";
				proc.StartInfo.CreateNoWindow = true;
				proc.StartInfo.UseShellExecute = false;
				proc.StartInfo.RedirectStandardInput = true;
				proc.StartInfo.RedirectStandardOutput = true;
				// Quoting the path keeps names that contain spaces as one argument.
				proc.StartInfo.Arguments = " -i " + "\"" + file + "\"";
				
				proc.Start();
                // All output is read before WaitForExit, so the child cannot stall on a full
                // output pipe while this thread waits for it to exit.
                probeOutput = proc.StandardOutput.ReadToEnd();
				proc.WaitForExit ();
				#endregion
				objMediaInfo = this.ReadMediaInfo ( file, probeOutput );
				
				//Find the next index for the new file
				indx = 0;
				// The new index is one above the highest col_index. For example, rows holding 0
				// and 2 give 3. The cast requires every col_index to hold a boxed int.
				for ( int i = 0; i < sourceTable.Rows.Count; i++ )
				{
					int rowIndex = ( int ) sourceTable.Rows [ i ] [ "col_index" ];
					if ( rowIndex >= indx ) { indx = rowIndex + 1; }
				}

				newRow [ "col_index" ] = indx;
				newRow [ "col_playtime_msecs" ] = objMediaInfo.Text;
				// A video format wins when present; otherwise an audio format must exist, or the
				// user is warned and no row is added.
				if ( String.IsNullOrEmpty ( objMediaInfo.VideoFormat ) )
				{
					if ( String.IsNullOrEmpty ( objMediaInfo.AudioFormat ) )
					{
						AppHelper.ShowMessage ( Localizer.Translate ( "MP3NotVBR" ) + "<br /><br />" + file );
						return;
					}
					else
					{
						// The format shown is the extension without its dot in upper case, so
						// ".mp3" becomes "MP3".
						newRow [ "col_format" ] = Path.GetExtension ( file ).Substring ( 1 ).ToUpper ();
					}
				}
				else
				{
					newRow [ "col_format" ] = objMediaInfo.VideoFormat;
				}
				newRow [ "col_channels" ] = objMediaInfo.Channels;
				newRow [ "col_bitrate" ] = objMediaInfo.Bitrate;
				newRow [ "col_samplingrate" ] = objMediaInfo.SamplingRate;

				//Retrieving playtime
				FFMPEGInfo ffmpegInfo = new FFMPEGInfo ( file );
				// Both duration fields start with the same value that FFMPEGInfo reports.
				newRow [ "DurationInSecs" ] = ffmpegInfo.DurationMsecs;
				newRow [ "SelectedDurationInSecs" ] = ffmpegInfo.DurationMsecs;
				newRow [ "Duration" ] = ffmpegInfo.DurationStr;
				newRow [ "SASTimecode" ] = "00:00:00";
				// SASTimecode and SAETimecode start at zero and at the full duration, so a new row
				// covers the whole file.
				newRow [ "SAETimecode" ] = newRow [ "Duration" ];

				// The process is killed if it is still running, then released; the finally block
				// disposes it again on every exit.
				if ( proc.HasExited == false ) { proc.Kill (); }
				proc.Dispose ();

				// The row is appended only after every field is set, so it is the last row and
				// Rows.Count - 1 is its index for UpdateOutputNames.
				sourceTable.Rows.Add ( newRow );
				UpdateOutputNames ( sourceTable.Rows.Count - 1 );
				GC.Collect ();
				this.btnPlay.Enabled = true;
				RecentFiles.Add ( file );

			}
			finally
			{
				// The cursor is restored and the probe released on every exit, including early
				// returns and exceptions.
				this.Cursor = null;
				// This covers exits that skip the Dispose above, such as the missing-format return
				// or an exception thrown after the process was created.
				if ( proc != null ) { proc.Dispose (); }
			}
		}

	}
}
