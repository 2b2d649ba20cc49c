/*
 * Contract for an action that can be applied to, and reverted from, one channel or a list of
 * channels; each call returns a sequence of channel identifiers. Settings default to null so
 * callers may omit them, and the channel manager is passed in on every call rather than held by
 * the action.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IApplyAction {
        IEnumerable<IChannelIdentifier> ApplyActionOn(
            IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null
        );

        IEnumerable<IChannelIdentifier> ApplyActionOn(
            IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null
        );

        IEnumerable<IChannelIdentifier> RevertActionOn(
            IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null
        );

        IEnumerable<IChannelIdentifier> RevertActionOn(
            IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null
        );
    }
}
