/*
 * Data feedback message carrying the port names an auto-scan will try. It is tagged with the
 * reference id of the action that triggered it.
 */
using GARTENO.Device.Messages.Base;
using System.Collections.Generic;

namespace GARTENO.Device.Messages.AutoScan
{
    internal class AutoScanAvailablePortsMessage : DataMessage, IAutoScanAvailablePortsMessage
    {
        public IEnumerable<string> Ports { get; private set; }

        public AutoScanAvailablePortsMessage(int referenceId, IEnumerable<string> ports)
            : base(referenceId)
        {
            Ports = ports;
        }
    }
}
