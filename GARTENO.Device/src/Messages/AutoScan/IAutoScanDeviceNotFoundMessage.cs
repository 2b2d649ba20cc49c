/*
 * Public feedback view giving the COM port on which no device was found.
 */
using GARTENO.Device.Messages.Base;

namespace GARTENO.Device.Messages.AutoScan
{
    public interface IAutoScanDeviceNotFoundMessage : IFeedbackMessage
    {
        string ComPort { get; }
    }
}
