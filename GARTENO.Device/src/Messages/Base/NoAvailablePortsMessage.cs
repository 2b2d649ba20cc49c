/*
 * Error message with fixed text, published when there are no ports to scan.
 */
namespace GARTENO.Device.Messages.Base
{
    internal class NoAvailablePortsMessage : ErrorMessage, INoAvailablePortsMessage
    {
        public NoAvailablePortsMessage(int referenceId)
        : base(referenceId, "No available ports found!")
        { }
    }
}
