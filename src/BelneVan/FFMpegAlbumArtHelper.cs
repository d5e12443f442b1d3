/*
 * Moves the output aside under a temporary name and runs the shared process from frmMain.Instance
 * to extract album art from the input file into a fixed temp file. If the art file appears, a
 * second run merges the set-aside output with the art back into OutputFile. Otherwise the
 * set-aside file is moved back. In either case the temporary copy is removed at the end.
 */
using System.IO;
using App.Common;

namespace BelneVan
{
    public class FFMpegAlbumArtHelper
    {
        public FFMpegAlbumArtHelper()
        {
        }

        public static void WriteAlbumArt(string InputFile, string OutputFile)
        {
            // Deleted first so that the File.Exists check after extraction reflects only this run.
            string ArtFileName = Path.Combine(Path.GetTempPath(), StringTable.Get(3462));
            if (File.Exists(ArtFileName))
                File.Delete(ArtFileName);

            // Any leftover is deleted first, because File.Move throws when the target already
            // exists.
            string TempFileName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(OutputFile) + StringTable.Get(3481) + Path.GetExtension(OutputFile));
            if (File.Exists(TempFileName))
                File.Delete(TempFileName);
            File.Move(OutputFile, TempFileName);

            // Each run calls CreateFFMpegProcess before setting Arguments and starting psFFMpeg.
            frmMain.Instance.CreateFFMpegProcess();
            frmMain.Instance.psFFMpeg.StartInfo.Arguments = StringTable.Get(3490) + InputFile
                                                                + StringTable.Get(3507) + ArtFileName
                                                                + StringTable.Get(3536);
            frmMain.Instance.psFFMpeg.Start();
            // Standard error is read to its end before WaitForExit, so the process can't stall on
            // a full pipe.
            string extractOutput = frmMain.Instance.psFFMpeg.StandardError.ReadToEnd();

            frmMain.Instance.psFFMpeg.WaitForExit();

            if (File.Exists(ArtFileName))
            {
                frmMain.Instance.CreateFFMpegProcess();
                frmMain.Instance.psFFMpeg.StartInfo.Arguments = StringTable.Get(3490) + TempFileName
                                                                    + StringTable.Get(3539) + ArtFileName
                                                                    + StringTable.Get(3552) + OutputFile
                                                                    + StringTable.Get(3536);
                frmMain.Instance.psFFMpeg.Start();
                string mergeOutput = frmMain.Instance.psFFMpeg.StandardError.ReadToEnd();

                frmMain.Instance.psFFMpeg.WaitForExit();
            }
            else
                File.Move(TempFileName, OutputFile);

            // Only the merge branch leaves this file behind. In the move-back branch it no longer
            // exists. A merge that wrote no output gets the untouched output back.
            if (File.Exists(TempFileName) && !File.Exists(OutputFile))
                File.Move(TempFileName, OutputFile);
            if (File.Exists(TempFileName))
                File.Delete(TempFileName);
        }
    }
}
