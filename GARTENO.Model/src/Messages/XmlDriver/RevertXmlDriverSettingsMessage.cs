/*
 * Revert request with no payload, identified only by its SystemName string.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.XmlDriver
{
    public class RevertXmlDriverSettingsMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.XmlDriver.Revert";
    }
}
