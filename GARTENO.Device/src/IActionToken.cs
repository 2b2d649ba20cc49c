namespace GARTENO.Device
{
    /// <summary>
    /// Marker for anything IDevice.Execute accepts; the token's type tells which action runs.
    /// </summary>
    public interface IActionToken
    {
    }
}
