/*
 * Request for device information. Its InfoFlags value selects what is asked for and defaults to
 * InfoFlags.All when the caller passes nothing.
 */
using System.Linq;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Info
{
    public class GetDeviceInfoMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Info.GetDeviceInfo";
        public InfoFlags RequestedInfo { get; set; }

        public GetDeviceInfoMessage(InfoFlags requestedInfo = InfoFlags.All)
        {
            RequestedInfo = requestedInfo;
        }
    }
}
