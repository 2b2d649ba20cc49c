/*
 * Device information message grouping configuration, connection settings, firmware, RS-485
 * diagnostics and an integer of diagnostic flags, together with an InfoFlags value named
 * ValidInfo.
 */
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Version;

namespace GARTENO.Model.Messages.Info
{
    public class DeviceInfoMessage : IMessageModel
    {

        public string SystemName => "GARTENO.Model.Messages.Info.DeviceInfo";

        public DeviceInfoMessage()
        {
            // ValidInfo starts at InfoFlags.None and every reference property starts null. Senders
            // set both as they fill parts in.
            ValidInfo = InfoFlags.None;
        }
        public InfoFlags ValidInfo { get; set; }
        public DeviceConfigInfo ConfigInfo { get; set; }
        public IRs485Settings ConnectionInfo { get; set; } 
        public IFirmwareVersionInfo FirmwareInfo { get; set; }
        public IRs485DiagnosticsInfo Rs485DiagInfo { get; set; }
        public int GartenoDiagnosticFlags { get; set; }
    }
}
