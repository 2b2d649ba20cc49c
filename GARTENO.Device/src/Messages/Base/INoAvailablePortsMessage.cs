namespace GARTENO.Device.Messages.Base
{
    /// <summary>
    /// The error sent when no serial port (or no adapter) is there to work on.
    /// </summary>
    public interface INoAvailablePortsMessage : IErrorMessage
    {
    }
}
