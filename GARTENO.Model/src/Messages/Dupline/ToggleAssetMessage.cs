/*
 * Toggle request for an asset on selected channels. Its payload matches RemoveAssetMessage, and
 * only its SystemName string tells the two apart.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages.Dupline
{
    public class ToggleAssetMessage : BaseAssetMessage, IXRITOR.Messages.IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Dupline.ToggleAsset";

        public ToggleAssetMessage(string assetSystemName, IEnumerable<string> selectedChannels, IoType channelsType) 
            : base(assetSystemName, selectedChannels, channelsType)
        {
        }
    }
}
