/*
 * Error feedback message with the fixed text "Device not found!" and the COM port on which
 * scanning found no device.
 */
using GARTENO.Device.Messages.Base;

namespace GARTENO.Device.Messages.AutoScan
{
    internal class AutoScanDeviceNotFoundMessage : ErrorMessage, IAutoScanDeviceNotFoundMessage
    {
        public string ComPort { get; private set; }

        public AutoScanDeviceNotFoundMessage(int referenceId, string comPort)
            : base(referenceId, "Device not found!")
        {
            ComPort = comPort;
        }
    }
}
