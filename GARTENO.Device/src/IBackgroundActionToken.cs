namespace GARTENO.Device
{
    /// <summary>
    /// Marker: Execute queues the token on the device's background thread (reads and writes).
    /// </summary>
    public interface IBackgroundActionToken
    {
    }
}
