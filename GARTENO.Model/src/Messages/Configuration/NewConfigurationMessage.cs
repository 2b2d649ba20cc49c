using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Tells that the configuration was reset to a new one.
    /// </summary>
    public class NewConfigurationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.New";
    }
}
