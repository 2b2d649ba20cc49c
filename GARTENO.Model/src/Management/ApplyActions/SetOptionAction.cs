/*
 * Adds or removes an option on one channel by registering the option's system name as an asset
 * with the settings passed to the apply call. Revert removes the asset by name and does not use
 * its settings argument. A missing channel state or a null option returns null; otherwise the base
 * class's modified-channel list for that state is returned.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class SetOptionAction : ApplyActionBase
    {
        public SetOptionAction(OptionBase option)
        {
            Option = option;
        }

        public OptionBase Option { get; private set; }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channelState = channelManager?.GetChannelState(channel);

            // Nothing to change
            if (channelState == null || Option == null) { return null; }

            channelState.AddAsset(Option.SystemName, settings);
            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channelState = channelManager?.GetChannelState(channel);

            // Nothing to change
            if (channelState == null || Option == null) { return null; }

            channelState.RemoveAsset(Option.SystemName);
            return ToModifiedChannelsList(channelState);
        }
    }
}
