/*
 * Public data-message view exposing the connection parameters of a device that auto-scan found.
 */
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;

namespace GARTENO.Device.Messages.AutoScan
{
    public interface IAutoScanDeviceFoundMessage : IDataMessage
    {
        IConnectionParams ConnectionInfo { get; }
    }
}
