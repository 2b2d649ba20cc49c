/*
 * Asset that can be checked, applied and reverted on a list of channels. CanBeAppliedTo gives a
 * yes or no, while FailedRulesErrors exposes error text. ApplyOn takes optional settings but
 * RevertOn takes none, and UpdateGlobalSettings takes settings together with a channel manager.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IChannelAsset {
        string SystemName { get; }
        IEnumerable<string> FailedRulesErrors { get; }

        bool CanBeAppliedTo(IChannelList channels, IChannelManager channelManager);

        IEnumerable<IChannelIdentifier> ApplyOn(
            IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null
        );
        
        IEnumerable<IChannelIdentifier> RevertOn(IChannelList channels, IChannelManager channelManager);

        void UpdateGlobalSettings(IAssetSettings globalSettings, IChannelManager channelManager);
    }
}
