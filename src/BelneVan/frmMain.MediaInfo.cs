/*
 * Turns the text report of a media analysis tool into a localized, sectioned summary for one file
 * and collects a few audio and video values along the way. ReadMediaInfo first writes a file block
 * from the file system, then reads the report one line at a time. For lines whose label it knows,
 * it writes a translated label with the value found after the first colon. A "Writing library"
 * line turns on copying, and from then on each unrecognized line is copied as it is until a
 * recognized label turns copying off. The finished text and the parsed values go back together in
 * one MediaInfo object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using App.Common;
namespace BelneVan
{
    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// InputFile must name an existing file, because its length and times are read directly.
        /// Output is the tool's text report, and each value is taken from after the first colon on
        /// its line.
        /// </summary>
        MediaInfo ReadMediaInfo(string InputFile, string Output)
        {
            MediaInfo mInfo=new MediaInfo();
            string Result = "";
           
            // Renaming the label in the whole text makes "Complete name" lines read "Path" if they
            // are copied, and the later codec searches also run on this renamed text.
            Output = Output.Replace("Complete name", "Path");

            StringReader sr = new StringReader(Output);
            string tempLine = null;
            bool general = false;
            bool copyLines = false;

            // FileInfo.Length throws FileNotFoundException if the file does not exist, so a
            // missing input fails here before any parsing.
            FileInfo f=new FileInfo(InputFile);

            Result += Localizer.Translate("============ File Info ============") + "\r\n\r\n";
            Result += Localizer.Translate("Path") + ": " + InputFile + "\r\n";
            Result += Localizer.Translate("Extension") + ": " + System.IO.Path.GetExtension(InputFile) + "\r\n";
            // KB and MB here are powers of 1024. For example, 2,621,440 bytes prints as 2560.00 KB
            // and 2.50 MB.
            decimal size = (decimal)f.Length / 1024;
            decimal mb = size / 1024;
            Result += Localizer.Translate("Size-KB") + ": " + size.ToString("F") + "\r\n";
            Result += Localizer.Translate("Size-MB") + ": " + mb.ToString("F") + "\r\n";
            Result += Localizer.Translate("Time1") + ": " + f.LastWriteTime.ToString() + "\r\n";
            Result += Localizer.Translate("Time2") + ": " + f.CreationTime.ToString() + "\r\n";
            Result += "\r\n\r\n";
            bool video = false;
            bool audio = false;

            
            while ((tempLine = sr.ReadLine()) != null)
            {
                // Each section heading is written only on the first line that starts with its
                // word, so repeated General, Video or Audio blocks get no second heading. These
                // checks come before the else-if chain, so a heading line still goes on to be
                // matched below.
                if (tempLine.StartsWith("General") && !general)
                {
                    Result += Localizer.Translate("============ General ============") + "\r\n\r\n";
                    copyLines = false;
                    general = true;
                }
                if (tempLine.StartsWith("Video") && !video)
                {
                    Result += "\r\n" + Localizer.Translate("============ Video ============") + "\r\n\r\n";
                    video = true;
                }
                if (tempLine.StartsWith("Audio") && !audio)
                {
                    Result += "\r\n" + Localizer.Translate("============ Audio ============") + "\r\n\r\n";
                    audio = true;
                    copyLines = false;
                }

                // Only the value and ": " are written, with no line break, so whatever is appended
                // next continues on the same output line.
                if (tempLine.StartsWith("Format"))
                {
                    int j = tempLine.IndexOf(":");
                    Result += tempLine.Substring(j + 1) + ": ";
                    copyLines = false;
                }
                else if (tempLine.StartsWith("Codec ID"))
                {
                    copyLines = false;
                }
                else if (tempLine.StartsWith("Writing library"))
                {
                    // This is the only branch that turns copying on. The continue skips the copy
                    // step at the bottom, so this line is not written a second time.
                    int j = tempLine.IndexOf(":");
                    Result += tempLine.Substring(j + 1) + "\r\n";
                    copyLines = true;
                    continue;
                }
                else if (tempLine.StartsWith("Movie name"))
                {
                    Result += tempLine + "\r\n";
                    copyLines = false;
                }
                else if (tempLine.StartsWith("Overall bit rate"))
                {
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Bitrate") + ": " + tempLine.Substring(j + 1) + "\r\n";
                    copyLines = false;
                }
                else if (tempLine.StartsWith("Video") && !tempLine.StartsWith("Video codec"))
                {
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Video Format") + ": " + tempLine.Substring(j + 1) + "\r\n";
                    mInfo.VideoFormat = tempLine.Substring(j + 1);
                    // This searches the whole text, not the current line, so it finds the first
                    // "Video codec" anywhere. The codec is the text between that label and the
                    // next newline (or the end of the text), with the label itself excluded.
                    int start = Output.IndexOf("Video codec");
                    // Math.Max keeps the start index valid when the label is missing. The codec
                    // text is then skipped by the check that follows.
                    int end = Output.IndexOf("\n", Math.Max(start, 0));
                    if (start >= 0)
                        Result += Localizer.Translate("Video Codec") + ": " + Output.Substring(start + "Video codec".Length, (end < 0 ? Output.Length : end) - start - "Video codec".Length) + "\r\n\r\n";
                    copyLines = false;
                }
                else if (tempLine.StartsWith("File size"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    // The value must parse as an en-US number, or decimal.Parse throws and the
                    // whole method fails. The same holds for bit rate, sampling rate and duration.
                    // For example, 1500000 gives 1500.00 for the first label and 1,464.84 for the
                    // second, because the two use divisors of 1000 and 1024.
                    decimal res = decimal.Parse(tempLine.Substring(j + 1), new System.Globalization.CultureInfo("en-US"));
                    decimal sizekb = res / 1024;
                    decimal sizemb = res / 1000;
                    Result += Localizer.Translate("File Size - Bytes Amount") + ": " + sizemb.ToString("0.00") + "\r\n";
                    Result += Localizer.Translate("File Size - KB") + ": " + sizekb.ToString("#,##0.00") + "\r\n";
                }
                else if (tempLine.StartsWith("Stream size"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Stream Size") + ": " + tempLine.Substring(j + 1) + "\r\n";
                }
                else if (tempLine.StartsWith("Width"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Width") + ": " + tempLine.Substring(j + 1) + "\r\n";
                }
                else if (tempLine.StartsWith("Height"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Height") + ": " + tempLine.Substring(j + 1) + "\r\n";
                }
                else if (tempLine.StartsWith("Frame rate"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Frame Rate") + ": " + tempLine.Substring(j + 1) + "\r\n";
                }
                else if (tempLine.StartsWith("Audio") && !tempLine.StartsWith("Audio codec"))
                {
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Audio Format") + ": " + tempLine.Substring(j + 1) + "\r\n";
                    mInfo.AudioFormat = tempLine.Substring(j + 1);
                    // As with video, this takes the first "Audio codec" in the whole text, up to
                    // the next newline or the end of the text.
                    int start = Output.IndexOf("Audio codec");
                    int end = Output.IndexOf("\n", Math.Max(start, 0));
                    if (start >= 0)
                        Result += Localizer.Translate("Audio Codec") + ": " + Output.Substring(start + "Audio codec".Length, (end < 0 ? Output.Length : end) - start - "Audio codec".Length) + "\r\n\r\n";
                }
                else if (tempLine.StartsWith("Bit rate"))
                {
                    copyLines = false;
                    int j1 = tempLine.IndexOf(":");

                    // For example, a bit rate of 128000 is stored and printed as 128.00. The value
                    // kept in mInfo.Bitrate is the scaled one.
                    decimal d = decimal.Parse(tempLine.Substring(j1 + 1), new System.Globalization.CultureInfo("en-US"));
                    decimal res = d / 1000;
                    Result += Localizer.Translate("Audio Bit rate") + ": " + res.ToString("0.00") + "\r\n";
                    mInfo.Bitrate = res;
                }
                else if (tempLine.StartsWith("Sampling rate"))
                {
                    copyLines = false;
                    int j1 = tempLine.IndexOf(":");

                    string ori = tempLine.Substring(j1 + 1);
                    // The sampling rate is stored as parsed, without scaling, and printed with two
                    // decimals.
                    decimal d = decimal.Parse(ori, new System.Globalization.CultureInfo("en-US"));
                    Result += Localizer.Translate("Sampling Rate") + ": " + d.ToString("0.00") + "\r\n";
                    mInfo.SamplingRate = d;
                }
                else if (tempLine.StartsWith("Channel(s)"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");

                    Result += Localizer.Translate("Channels") + ": " + tempLine.Substring(j + 1) + "\r\n";
                    // Only a value exactly equal to "2 channels" maps to "2". Any other text,
                    // including other channel counts, is stored as "Mono".
                    if (tempLine.Substring(j + 1) == "2 channels")
                    {
                        mInfo.Channels = "2";
                    }
                    else
                    {
                        mInfo.Channels = "Mono";
                    }

                }
                else if (tempLine.StartsWith("Duration"))
                {
                    copyLines = false;
                    // Each Duration line opens a new "Other Info" heading, so a report with
                    // several Duration lines produces several headings.
                    Result += "\r\n" + Localizer.Translate("============ Other Info ============") + "\r\n\r\n"; 
                    int j = tempLine.IndexOf(":");
                    // The value is truncated to whole seconds and printed as hours, minutes and
                    // seconds. For example, 3725.9 gives 01:02:05, and 90000 seconds (one day and
                    // one hour) prints as 25:00:00.
                    int tInt = (int)decimal.Parse(tempLine.Substring(j + 1), new System.Globalization.CultureInfo("en-US"));
                    TimeSpan t = new TimeSpan(0, 0, tInt);
                    Result += Localizer.Translate("Duration") + ": " + ((int)t.TotalHours).ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00") + "\r\n";
                }
                else if (tempLine.StartsWith("Cabac") )
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    // Only a value exactly equal to "Yes" is shown as the translated Yes. Anything
                    // else is shown as No.
                    Result += Localizer.Translate("Whether Has Cabac") + ": " +(tempLine.Substring(j + 1)=="Yes"?Localizer.Translate("Yes"):Localizer.Translate("No")) + "\r\n";
                }
                else if (tempLine.StartsWith("Bits/(Pixel*Frame)"))
                {
                    copyLines = false;
                    int j = tempLine.IndexOf(":");
                    Result += Localizer.Translate("Approximate_bits_per_pixel_for_video_frame") + ": " + tempLine.Substring(j + 1) + "\r\n";
                }

                // Copying comes last, so a line that both matches a branch and arrives while
                // copying is on is written twice. This can only happen for branches that leave
                // copyLines set.
                if (copyLines)
                {
                    Result += tempLine + "\r\n";
                }
            }
            // Text holds the whole formatted summary. The other fields of mInfo keep their
            // defaults when the report has no matching line.
            mInfo.Text = Result;
            return mInfo;
        }
    }
}
