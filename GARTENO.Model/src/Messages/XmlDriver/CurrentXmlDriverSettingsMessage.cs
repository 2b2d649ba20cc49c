/*
 * Reply carrying the current XML driver settings together with channel ranges grouped under string
 * keys.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.Model.Messages.XmlDriver
{
    public class CurrentXmlDriverSettingsMessage : BaseXmlDriverSettingsMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.XmlDriver.Current";

        /// <summary>
        /// Both arguments are stored by reference with no null check, so a null ranges map reaches
        /// subscribers as null.
        /// </summary>
        public CurrentXmlDriverSettingsMessage(IXmlDriverSettings driverSettings, IDictionary<string, IEnumerable<IChannelRange>> protocolRanges) 
            : base(driverSettings)
        {
            ProtocolRanges = protocolRanges;
        }

        public IDictionary<string, IEnumerable<IChannelRange>> ProtocolRanges { get; protected set; }
    }
}
