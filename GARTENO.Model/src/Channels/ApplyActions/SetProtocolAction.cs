/*
 * Registers a protocol as an asset on one channel and makes it the active protocol. Revert undoes
 * both steps in the opposite order.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;
using System.Collections.Generic;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Set a protocol
    /// </summary>
    internal class SetProtocolAction : ApplyActionBase
    {
        /// <summary>
        /// To be set protocol
        /// </summary>
        public ProtocolBase Protocol { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="protocol">To be set protocol</param>
        public SetProtocolAction(ProtocolBase protocol)
        {
            Protocol = protocol;
        }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if ((channelState == null) || (Protocol == null))
            {
                return null;
            }

            // The asset is added with the given settings before it is activated by the same system
            // name.
            channelState.AddAsset(Protocol.SystemName, settings);
            channelState.SetActiveProtocol(Protocol.SystemName);
            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if ((channelState == null) || (Protocol == null))
            {
                return null;
            }

            // Revert first switches the active protocol to the None protocol and only then removes
            // the asset, which mirrors the apply order. The active protocol is reset to None
            // whichever protocol was active at that time.
            channelState.SetActiveProtocol("GARTENO.Model.Protocols.None");
            channelState.RemoveAsset(Protocol.SystemName);

            return ToModifiedChannelsList(channelState);
        }
    }
}
