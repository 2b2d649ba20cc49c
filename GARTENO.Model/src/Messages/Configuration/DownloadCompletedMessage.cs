using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Tells that a download to the device ended, whether or not it succeeded.
    /// </summary>
    public class DownloadCompletedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.DownloadCompleted";
    }
}
