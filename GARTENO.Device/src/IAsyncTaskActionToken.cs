namespace GARTENO.Device
{
    /// <summary>
    /// Marker: Execute runs the token on a new task (auto-scan, port list, firmware update).
    /// </summary>
    public interface IAsyncTaskActionToken
    {
    }
}
