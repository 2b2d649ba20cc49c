/*
 * Data feedback message announcing the connection parameters being tried. The parameters default
 * to null and can still be set after construction.
 */
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;

namespace GARTENO.Device.Messages.AutoScan
{
    internal class AutoScanTryingPortMessage : DataMessage, IAutoScanTryingPortMessage
    {
        public IConnectionParams TryingPort { get; set; }

        public AutoScanTryingPortMessage(int referenceId, IConnectionParams p = null)
            : base(referenceId)
        {
            TryingPort = p;
        }
    }
}
