/*
 * Request for the current XML driver settings that still carries a settings object, stored by
 * BaseXmlDriverSettingsMessage. A null argument is accepted.
 */
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.Model.Messages.XmlDriver
{
    public class GetCurrentXmlDriverSettingsMessage : BaseXmlDriverSettingsMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.XmlDriver.GetCurrent";

        public GetCurrentXmlDriverSettingsMessage(IXmlDriverSettings driverSettings) 
            : base(driverSettings)
        {
        }
    }
}
