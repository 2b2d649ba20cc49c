/*
 * Public view of the port list; unlike the other auto-scan views it extends no feedback interface.
 */
using System.Collections.Generic;

namespace GARTENO.Device.Messages.AutoScan
{
    public interface IAutoScanAvailablePortsMessage
    {
        IEnumerable<string> Ports { get; }
    }
}
