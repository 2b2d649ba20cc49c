/*
 * Turns the reserved mux channel range on and off as a shared system protocol. Apply puts the mux
 * protocol on each mux channel, adds a ProtocolMuxLock sized by the number of dynamic ranges in
 * the requesting channel list, and groups the whole range. Revert removes that lock and reverts
 * the protocol only on channels whose lock counter drops to zero. It removes the group only when
 * every channel did. Both directions return the protocol's reported changes plus every mux
 * channel, or null when the manager or a channel state is missing.
 */
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Locks;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class ActivateMuxAction : Base.ApplyActionBase
    {
        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // Nothing to change
            if (channelManager == null) { return null; }

            // Null when the manager returns no states for the range; a null entry met in the loop
            // also returns null, after channels earlier in the loop have already received the
            // protocol and lock.
            IDictionary<IChannelIdentifier, IChannelState> muxChannels = channelManager.GetChannelStates(ReservedChannels.Mux.ChannelRange);

            if (muxChannels == null) { return null; }
            // Example: a request whose channels form 3 dynamic ranges locks each mux channel with
            // a count of 3; revert computes the count the same way, so reverting the same channels
            // passes a matching lock.
            int refCount = channels.ToDynamicRanges(channelManager).Count();
            HashSet<IChannelIdentifier> modifiedChannels = new HashSet<IChannelIdentifier>();

            foreach (KeyValuePair<IChannelIdentifier, IChannelState> channelKeypair in muxChannels)
            {
                IChannelState channel = channelKeypair.Value;

                // Error: All mux channels should be defined!
                if (channel == null) { return null; }

                IEnumerable<IChannelIdentifier> modifications = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Mux").ApplyOn(channel, channelManager);
                if (modifications != null)
                {
                    modifiedChannels.UnionWith(modifications);
                }

                // The lock goes on after the protocol is applied; revert works in reverse and
                // removes the lock before deciding whether to revert the protocol.
                channel.AddLock(new ProtocolMuxLock(refCount));
            }

            // Group all Mux channels to avoid accidentally split up Mux channels
            channelManager.AddGroup(ReservedChannels.Mux.ChannelRange, "GARTENO.Model.Lock.Reasons.Mux");

            // Every mux channel is added, so the result always covers the whole range even when
            // the protocol reports nothing.
            modifiedChannels.UnionWith(muxChannels.Keys);
            return modifiedChannels;
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // Nothing to change
            if (channelManager == null) { return null; }

            IDictionary<IChannelIdentifier, IChannelState> muxChannels = channelManager.GetChannelStates(ReservedChannels.Mux.ChannelRange);

            if (muxChannels == null) { return null; }
            int refCount = channels.ToDynamicRanges(channelManager).Count();
            HashSet<IChannelIdentifier> modifiedChannels = new HashSet<IChannelIdentifier>();
            bool lastLockOfProtocol = true;

            foreach (KeyValuePair<IChannelIdentifier, IChannelState> channelKeypair in muxChannels)
            {
                IChannelState channel = channelKeypair.Value;

                // Error: All mux channels should be defined!
                if (channel == null) { return null; }

                // A counter still above zero after removal means this channel keeps the mux
                // protocol.
                bool lastLock = (channel.RemoveLock(new ProtocolMuxLock(refCount))).LockCounter <= 0;
                if (lastLock)
                {
                    IEnumerable<IChannelIdentifier> modifications = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Mux").RevertOn(channel, channelManager);
                    if (modifications != null)
                    {
                        modifiedChannels.UnionWith(modifications);
                    }

                }
                // Stays true only if each channel reached zero; with an empty range it stays true
                // and the group is removed.
                lastLockOfProtocol &= lastLock;
            }

            // All Mux channels and their locks are removed -> delete the group
            if (lastLockOfProtocol)
            {
                channelManager.RemoveGroup(ReservedChannels.Mux.ChannelRange);
            }

            modifiedChannels.UnionWith(muxChannels.Keys);
            return modifiedChannels;
        }
    }
}
