/*
 * Settable holder for counts of received frames and error frames.
 */
using GARTENO.Model.Interfaces.Rs485;

namespace GARTENO.Model.Messages.Info
{
    public class Rs485DiagnosticsInfo : IRs485DiagnosticsInfo
    {
        public int NumReceivedFrames { get; set; }
        public int NumErrorFrames { get; set; }
    }
}
