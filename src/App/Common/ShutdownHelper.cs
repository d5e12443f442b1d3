using System.Diagnostics;

namespace App.Common
{
    /// <summary>
    /// The power actions that can follow a conversion, through Windows' shutdown.exe and
    /// rundll32.exe.
    /// </summary>
    internal static class ShutdownHelper
    {
        static void Run(string program, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, arguments);
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            Process.Start(psi);
        }

        public static void Shutdown() { Run("shutdown.exe", "/s /t 0"); }

        public static void Restart() { Run("shutdown.exe", "/r /t 0"); }

        public static void Logoff() { Run("shutdown.exe", "/l"); }

        public static void Hibernate() { Run("shutdown.exe", "/h"); }

        public static void Sleep() { Run("rundll32.exe", "powrprof.dll,SetSuspendState 0,1,0"); }

        public static void Lock() { Run("rundll32.exe", "user32.dll,LockWorkStation"); }
    }
}
