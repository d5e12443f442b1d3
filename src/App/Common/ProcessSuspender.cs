using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace App.Common
{
    /// <summary>
    /// Pauses and resumes a whole process: NtSuspendProcess/NtResumeProcess on Windows, SIGSTOP and
    /// SIGCONT elsewhere.
    /// </summary>
    internal static class ProcessSuspender
    {
        [DllImport("ntdll.dll")]
        static extern int NtSuspendProcess(IntPtr processHandle);

        [DllImport("ntdll.dll")]
        static extern int NtResumeProcess(IntPtr processHandle);

        [DllImport("libc", EntryPoint = "kill")]
        static extern int SendSignal(int pid, int signal);

        const int SIGCONT = 18, SIGSTOP = 19;

        static bool IsUnix { get { return Environment.OSVersion.Platform == PlatformID.Unix; } }

        public static void Suspend(int pid)
        {
            if (IsUnix)
                SendSignal(pid, SIGSTOP);
            else
                NtSuspendProcess(Process.GetProcessById(pid).Handle);
        }

        public static void Resume(int pid)
        {
            if (IsUnix)
                SendSignal(pid, SIGCONT);
            else
                NtResumeProcess(Process.GetProcessById(pid).Handle);
        }
    }
}
