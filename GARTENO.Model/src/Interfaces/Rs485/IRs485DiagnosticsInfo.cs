/*
 * Counts of received frames and error frames, both settable.
 */
namespace GARTENO.Model.Interfaces.Rs485 {
    public interface IRs485DiagnosticsInfo {
        int NumReceivedFrames { get; set; }
        int NumErrorFrames { get; set; }
    }
}
