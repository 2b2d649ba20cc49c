/*
 * Settable implementation of IFirmwareVersionInfo holding major, minor and build numbers plus a
 * serial number string.
 */
using GARTENO.Model.Interfaces.Version;

namespace GARTENO.Model.Messages.Info
{
    public class FirmwareVersionInfo : IFirmwareVersionInfo
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public string SerialNumber { get; set; }
    }
}
