using System;
using System.Diagnostics;
using System.Threading;

namespace App.Common
{
    public class MicroTimerEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A timer with an interval in microseconds. It raises MicroTimerElapsed on its own background
    /// thread, once for every interval that has passed, while Enabled.
    /// </summary>
    public class MicroTimer
    {
        public delegate void MicroTimerElapsedEventHandler(object sender, MicroTimerEventArgs timerEventArgs);
        public event MicroTimerElapsedEventHandler MicroTimerElapsed;

        readonly long intervalMicroseconds;
        Thread thread;
        volatile bool stop;

        public bool Enabled { get; set; }

        public MicroTimer(long intervalMicroseconds)
        {
            this.intervalMicroseconds = intervalMicroseconds;
        }

        public void Start()
        {
            if (thread != null)
                return;
            stop = false;
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Abort()
        {
            stop = true;
            thread = null;
        }

        void Run()
        {
            Stopwatch watch = Stopwatch.StartNew();
            long count = 0;
            while (!stop)
            {
                long due = (long)(watch.Elapsed.TotalMilliseconds * 1000) / intervalMicroseconds;
                for (; count < due && !stop; count++)
                    if (Enabled && MicroTimerElapsed != null)
                        MicroTimerElapsed(this, new MicroTimerEventArgs());
                Thread.Sleep(1);
            }
        }
    }
}
