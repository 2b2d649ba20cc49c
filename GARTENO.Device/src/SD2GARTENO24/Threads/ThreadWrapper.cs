/*
 * Runs a callback repeatedly on one background thread until asked to stop, sleeping between calls
 * whenever the callback returns true. Any exception is logged and ends the thread.
 */
using NLog;
using System;
using System.Linq;
using System.Threading;

namespace GARTENO.Device.SD2GARTENO24.Threads
{
    class ThreadWrapper : IThreadWrapper
    {
        protected static ILogger Logger
        {
            get
            {
                return _logger.Value;
            }
        }
        private static Lazy<ILogger> _logger = new Lazy<ILogger>(() => 
        { 
            return LogManager.GetCurrentClassLogger(); 
        });

        public int JoinTimeout { get; set; } = 1000;
        public int SleepTimeMs { get; set; } = 100;

        /// <summary>
        /// Volatile because Start and the stop methods write it on the caller's thread while the
        /// loop reads it on the worker thread.
        /// </summary>
        volatile bool _threadRunning;

        Thread _innerThread;

        private class InnerThreadParams
        {
            public Func<object, bool> RequiredOperation;
            public object StartingObject;
        }

        public void Start(Func<object, bool> requiredOperation, object startingObject = null)
        {
            _threadRunning = true;

            // IsBackground lets the process exit even while this thread is still looping.
            _innerThread = new Thread(ThreadWrapperMain) { IsBackground = true };

            var innerThreadParams = new InnerThreadParams
            {
                RequiredOperation = requiredOperation,
                StartingObject = startingObject
            };

            _innerThread.Start(innerThreadParams);
        }

        public void RequireTermination()
        {
            _threadRunning = false;
        }

        public void WaitForStop()
        {
            _threadRunning = false;

            // Waits at most JoinTimeout milliseconds, 1000 by default. The reference is dropped
            // even if the thread has not finished.
            if (_innerThread != null && _innerThread.IsAlive)
                _innerThread.Join(JoinTimeout);

            _innerThread = null;
        }


        void ThreadWrapperMain(object innerThreadParams)
        {
            //extract params
            var iParams = innerThreadParams as InnerThreadParams;

            try
            {
                while (_threadRunning)
                {
                    bool wasEmpty = iParams.RequiredOperation.Invoke(iParams.StartingObject);

                    // With the defaults, an idle worker calls the callback about every 100
                    // milliseconds.
                    if (wasEmpty)
                        Thread.Sleep(SleepTimeMs);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

        }
    }
}
