using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Asks for the configuration to be written to a file.
    /// </summary>
    public class SaveConfigurationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Save";

        public string FilePath { get; set; }

        public SaveConfigurationMessage(string filePath)
        {
            FilePath = filePath;
        }
    }
}
