using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Tells that the configuration was written to a file.
    /// </summary>
    public class ConfigurationSavedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Saved";
    }
}
