/*
 * Firmware version as major, minor and build numbers plus a serial number, all settable.
 */
namespace GARTENO.Model.Interfaces.Version {
    public interface IFirmwareVersionInfo {
        int Major { get; set; }
        int Minor { get; set; }
        int Build { get; set; }
        string SerialNumber { get; set; }
    }
}
