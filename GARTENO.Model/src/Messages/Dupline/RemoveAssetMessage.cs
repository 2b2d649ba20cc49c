/*
 * Remove request for an asset on selected channels. It adds only its SystemName to
 * BaseAssetMessage, which stores the name, channels and IoType unchanged.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages.Dupline
{
    public class RemoveAssetMessage : BaseAssetMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Dupline.RemoveAsset";

        public RemoveAssetMessage(string assetSystemName, IEnumerable<string> selectedChannels, IoType channelsType) 
            : base(assetSystemName, selectedChannels, channelsType)
        {
        }
    }
}
