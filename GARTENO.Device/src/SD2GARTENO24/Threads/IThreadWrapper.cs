/*
 * Background worker contract: Start runs an operation with an optional starting object,
 * RequireTermination asks it to stop, and WaitForStop waits for it.
 */
using System;

namespace GARTENO.Device.SD2GARTENO24.Threads
{
    internal interface IThreadWrapper
    {
        int JoinTimeout { get; set; }
        int SleepTimeMs { get; set; }
        void Start(Func<object, bool> requiredOperation, object startingObject=null);

        void RequireTermination();
        void WaitForStop();
    }
}
