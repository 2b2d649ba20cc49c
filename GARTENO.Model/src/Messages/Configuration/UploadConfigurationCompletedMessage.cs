using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Tells that the configuration read from the device is in the model.
    /// </summary>
    public class UploadConfigurationCompletedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.UploadCompleted";
    }
}
