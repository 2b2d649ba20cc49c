/*
 * Abstract base for asset messages holding an asset system name, the selected channel names and
 * their IoType. The constructor sets all three once.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages.Dupline
{
    public abstract class BaseAssetMessage
    {
        /// <summary>
        /// Settings is a public field that the constructor does not set, so it stays null until the
        /// sender assigns it.
        /// </summary>
        public IAssetSettings Settings;

        public BaseAssetMessage(string assetSystemName, IEnumerable<string> selectedChannels, IoType channelsType)
        {
            AssetSystemName = assetSystemName;
            SelectedChannels = selectedChannels;
            ChannelsType = channelsType;
        }

        public string AssetSystemName { get; protected set; }
        public IEnumerable<string> SelectedChannels { get; protected set; }
        public IoType ChannelsType { get; protected set; }
    }
}
