using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Tells that a configuration file was opened.
    /// </summary>
    public class ConfigurationOpenedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Opened";
    }
}
