/*
 * Registers or unregisters an option as an asset on one channel's state, keyed by the option's
 * system name. The option is used as a plain asset and is never made the active protocol.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;
using System.Collections.Generic;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Apply an option
    /// </summary>
    internal class SetOptionAction : ApplyActionBase
    {
        /// <summary>
        /// To be set option
        /// </summary>
        public OptionBase Option { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="option">To be set option</param>
        public SetOptionAction(OptionBase option)
        {
            Option = option;
        }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var channelState = channelManager?.GetChannelState(channel);
            // Without an option there is no system name to register, so the call returns null,
            // just as it does for a missing channel state.
            if ((channelState == null) || (Option == null))
            {
                return null;
            }

            // The settings passed to this call are stored with the asset. RevertActionOn ignores
            // its settings argument and removes the asset by name alone.
            channelState.AddAsset(Option.SystemName, settings);
            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if ((channelState == null) || (Option == null))
            {
                return null;
            }

            channelState.RemoveAsset(Option.SystemName);

            return ToModifiedChannelsList(channelState);
        }
    }
}
