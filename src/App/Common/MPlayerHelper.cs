using System.Diagnostics;

namespace App.Common
{
    /// <summary>
    /// Drives the preview player (mplayer.exe in slave mode) through its standard input.
    /// </summary>
    public class MPlayerHelper
    {
        public enum PlayerStateEnum { Stopped, Playing, Paused }

        public PlayerStateEnum PlayerState = PlayerStateEnum.Stopped;

        public Process psMPlayer = new Process();

        /// <summary>
        /// Starts the player on the file, drawing into the window whose handle follows the ">" in
        /// wid. A running player is ended first.
        /// </summary>
        public void OpenFile(string path, string wid)
        {
            try
            {
                if (!psMPlayer.HasExited)
                    psMPlayer.Kill();
            }
            catch { }

            psMPlayer = new Process();
            psMPlayer.StartInfo.FileName = "mplayer.exe";
            psMPlayer.StartInfo.Arguments = "-slave -quiet -wid " + wid.Substring(wid.IndexOf('>') + 1) + " \"" + path + "\"";
            psMPlayer.StartInfo.UseShellExecute = false;
            psMPlayer.StartInfo.CreateNoWindow = true;
            psMPlayer.StartInfo.RedirectStandardInput = true;
            psMPlayer.Start();
        }

        /// <summary>
        /// Seeks to an absolute position given in milliseconds.
        /// </summary>
        public void SeekPosition(int msecs)
        {
            SendCommand("seek " + (msecs / 1000.0).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + " 2");
        }

        /// <summary>
        /// Returns false when no player is running or the write fails.
        /// </summary>
        public bool SendCommand(string command)
        {
            try
            {
                if (psMPlayer.HasExited)
                    return false;
                psMPlayer.StandardInput.WriteLine(command);
                psMPlayer.StandardInput.Flush();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
