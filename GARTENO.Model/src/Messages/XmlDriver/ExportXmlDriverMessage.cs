using IXRITOR.Messages;
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.Model.Messages.XmlDriver
{
    /// <summary>
    /// Asks for the driver file of the given settings to be written to FilePath.
    /// </summary>
    public class ExportXmlDriverMessage : BaseXmlDriverSettingsMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.XmlDriver.Export";

        public ExportXmlDriverMessage(IXmlDriverSettings driverSettings, string filePath) : base(driverSettings)
        {
            FilePath = filePath;
        }

        public string FilePath { get; protected set; }
    }
}
