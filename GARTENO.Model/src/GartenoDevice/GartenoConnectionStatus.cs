/*
 * Connection states of the device link. Default is an alias with the same value, 0, as
 * Disconnected, which is also default(GartenoConnectionStatus).
 */
namespace GARTENO.Model.GartenoDevice
{
    public enum GartenoConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
        Default = Disconnected
    }
}
