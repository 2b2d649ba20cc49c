/*
 * Runs a caller-supplied action repeatedly on one background thread, pausing SleepTime seconds
 * between runs, until Stop signals an event and waits for the thread to end. Settings are kept in
 * a concurrent dictionary, so the loop and other threads can read and write them without locks.
 * Subclasses add their own keys to the same dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace GARTENO.UI.Controls.Panels.ReportPanel.LiveData
{
    internal class BackgroundThread
    {
        protected Thread _thread;
        protected Action _threadAction;
        protected ConcurrentDictionary<string, int> _threadIntSettings = new ConcurrentDictionary<string, int>();
        protected AutoResetEvent _stopEvent = new AutoResetEvent(false);

        public BackgroundThread()
        {
            SleepTime = 1;
        }

        /// <summary>
        /// Measured in seconds; values of zero or less are ignored, and a missing entry reads as 1.
        /// </summary>
        public int SleepTime
        {
            get
            {
                if (!_threadIntSettings.TryGetValue("SleepTime", out var sleepTime))
                {
                    return 1;
                }

                return sleepTime;
            }

            set
            {
                if (value <= 0)
                {
                    return;
                }

                _threadIntSettings.AddOrUpdate("SleepTime", value, (key, oldValue) => { return value; });
            }
        }

        protected void ThreadMain(object param)
        {
            // Nothing ever sets this event, so each WaitOne sleeps for the full interval, and a
            // Stop issued during the pause is noticed only after the pause ends.
            var waitEvent = new AutoResetEvent(false);
            while (true)
            {
                // The AutoResetEvent clears itself when this check consumes the signal, so a later
                // Start runs its loop again.
                if (_stopEvent.WaitOne(0))
                {
                    break;
                }

                _threadAction?.Invoke();

                // For example, a SleepTime of 1 gives a 1000 ms pause.
                var sleepTime = SleepTime * 1000;
                waitEvent.WaitOne(sleepTime);
            }
        }

        public void Start(Action threadAction)
        {
            if (threadAction == null)
            {
                return;
            }

            _threadAction = threadAction;

            // A thread is only created and started when none is running; Stop clears it, so each
            // Start after a Stop gets a new thread, and a running thread just takes the new action.
            if (_thread == null || !_thread.IsAlive)
            {
                _thread = new Thread(() => { ThreadMain(null); })
                {
                    IsBackground = true
                };
                _thread.Start();
            }
        }

        public void Stop()
        {
            if (_thread != null && _thread.IsAlive)
            {
                _stopEvent.Set();
                // Waits up to five seconds; if the thread is still in the action or its pause,
                // Stop returns anyway and the reference is dropped.
                _thread.Join(5000);
            }

            _thread = null;
        }
    }
}
