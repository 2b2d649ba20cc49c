/*
 * Abstract base for XML driver messages holding one IXmlDriverSettings reference. The reference is
 * stored as passed and only subclasses can replace it.
 */
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.Model.Messages.XmlDriver
{
    public abstract class BaseXmlDriverSettingsMessage
    {
        public BaseXmlDriverSettingsMessage(IXmlDriverSettings driverSettings)
        {
            DriverSettings = driverSettings;
        }

        public IXmlDriverSettings DriverSettings { get; protected set; }
    }
}
