/*
 * Public data-message view of the parameters being tried; its setter lets holders replace them.
 */
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;

namespace GARTENO.Device.Messages.AutoScan
{
    public interface IAutoScanTryingPortMessage : IDataMessage
    {
        IConnectionParams TryingPort { get; set; }
    }
}
