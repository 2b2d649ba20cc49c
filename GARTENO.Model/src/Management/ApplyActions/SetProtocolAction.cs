/*
 * Adds a protocol asset to one channel and makes it the active protocol, or reverses that. Apply
 * stores the protocol's system name as an asset with the given settings and then activates it.
 * Revert switches the active protocol to the none protocol before removing the asset. A missing
 * state or a null protocol returns null.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class SetProtocolAction : ApplyActionBase
    {
        public SetProtocolAction(ProtocolBase protocol)
        {
            Protocol = protocol;
        }

        public ProtocolBase Protocol { get; private set; }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channelState = channelManager?.GetChannelState(channel);

            // Nothing to change
            if (channelState == null || Protocol == null) { return null; }

            channelState.AddAsset(Protocol.SystemName, settings);
            channelState.SetActiveProtocol(Protocol.SystemName);
            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channelState = channelManager?.GetChannelState(channel);

            // Nothing to change
            if (channelState == null || Protocol == null) { return null; }

            // Switching away first means the asset is never removed while it is still the active
            // protocol.
            channelState.SetActiveProtocol("GARTENO.Model.Protocols.None");
            channelState.RemoveAsset(Protocol.SystemName);
            return ToModifiedChannelsList(channelState);
        }
    }
}
