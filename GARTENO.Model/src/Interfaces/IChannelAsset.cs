/*
 * Contract for an asset that checks whether it can be applied to a channel list, applies or
 * reverts itself through a channel manager, and exposes failed-rule error strings.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IChannelAsset
    {
        string SystemName { get; }
        IEnumerable<string> FailedRulesErrors { get; }

        bool CanBeAppliedTo(IChannelList channels, IChannelManager channelManager);

        IEnumerable<IChannelIdentifier> ApplyOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null);
        IEnumerable<IChannelIdentifier> RevertOn(IChannelList channels, IChannelManager channelManager);

        void UpdateGlobalSettings(IAssetSettings globalSettings, IChannelManager channelManager);
    }
}
