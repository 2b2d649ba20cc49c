using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Asks for the configuration to be written to the device.
    /// </summary>
    public class DownloadConfigurationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Download";
    }
}
