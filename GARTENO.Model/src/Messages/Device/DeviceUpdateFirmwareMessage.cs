/*
 * Firmware update request carrying a file path and a COM port name. Both are stored unchecked at
 * construction and stay writable through public setters.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Device
{
    public class DeviceUpdateFirmwareMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.UpdateFirmware";

        public string FilePath { get; set;}
        public string SpecificComPort { get; set; }
        
        public DeviceUpdateFirmwareMessage(string filePath, string specificComPort)
        {
            FilePath = filePath;
            SpecificComPort = specificComPort;
        }
    }
}
