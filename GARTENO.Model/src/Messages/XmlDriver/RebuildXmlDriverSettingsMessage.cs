/*
 * Rebuild request with no payload, identified only by its SystemName string.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.XmlDriver
{
    public class RebuildXmlDriverSettingsMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.XmlDriver.Rebuild";
    }
}
