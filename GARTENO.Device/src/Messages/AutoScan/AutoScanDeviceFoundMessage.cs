/*
 * Data feedback message reporting the connection parameters under which an auto-scan found a
 * device. It is tagged with the action's reference id.
 */
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;

namespace GARTENO.Device.Messages.AutoScan
{
    internal class AutoScanDeviceFoundMessage : DataMessage, IAutoScanDeviceFoundMessage
    {
        public IConnectionParams ConnectionInfo { get; private set; }

        public AutoScanDeviceFoundMessage(int referenceId, IConnectionParams foundParams)
            : base(referenceId)
        {
            ConnectionInfo = foundParams;
        }
    }
}
