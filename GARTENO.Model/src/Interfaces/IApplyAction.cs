/*
 * Contract for an action that can be applied to, and reverted on, either one channel or a channel
 * list, consulting a channel manager and optional asset settings, and returning a sequence of
 * channel identifiers.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IApplyAction
    {
        IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null);
        IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null);

        IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null);
        IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null);
    }
}
