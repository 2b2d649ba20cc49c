using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Asks for the configuration to be read from the device.
    /// </summary>
    public class UploadConfigurationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Upload";
    }
}
