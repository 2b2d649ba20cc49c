using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Tells that the configuration was edited.
    /// </summary>
    public class ConfigurationChangedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Changed";
    }
}
