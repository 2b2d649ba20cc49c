/*
 * Message carrying replacement XML driver settings. It differs from
 * GetCurrentXmlDriverSettingsMessage only in its SystemName string, and subscribers tell the two
 * apart by that name.
 */
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.Model.Messages.XmlDriver
{
    public class UpdateCurrentXmlDriverSettingsMessage : BaseXmlDriverSettingsMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.XmlDriver.UpdateCurrent";

        public UpdateCurrentXmlDriverSettingsMessage(IXmlDriverSettings driverSettings) 
            : base(driverSettings)
        {
        }
    }
}
