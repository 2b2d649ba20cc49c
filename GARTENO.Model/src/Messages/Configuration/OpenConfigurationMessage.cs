using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Configuration
{
    /// <summary>
    /// Asks for the configuration to be read from a file.
    /// </summary>
    public class OpenConfigurationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.Open";

        public string FilePath { get; set; }

        public OpenConfigurationMessage(string filePath)
        {
            FilePath = filePath;
        }
    }
}
