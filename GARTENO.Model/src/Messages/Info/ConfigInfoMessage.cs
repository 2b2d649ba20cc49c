/*
 * Message carrying a configuration file's AppVersion and an optional file path. The path defaults
 * to null when omitted, and both stay writable through public setters.
 */
using IXRITOR.Messages;
using GARTENO.Model.Version;

namespace GARTENO.Model.Messages.Info
{
    public class ConfigInfoMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Info.ConfigInfo";

        public ConfigInfoMessage(AppVersion fileVersion, string filePath = null)
        {
            FileVersion = fileVersion;
            FilePath  = filePath;
        }

        public string FilePath { get; set; }
        public AppVersion FileVersion { get; set; }
    }
}
