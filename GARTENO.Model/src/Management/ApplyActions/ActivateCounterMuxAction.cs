using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.Locks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Management.ApplyActions
{
    /// <summary>
    /// Apply Counter Mux over all reserved channels
    /// </summary>
    internal class ActivateCounterMuxAction : ApplyActionBase
    {
        #region INITIALISATION

        public ActivateCounterMuxAction() { }

        #endregion

        #region PUBLIC METHODS

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (channelManager == null) return null;

            // Get reserved channels for Counter Mux
            var reservedChannels = channelManager.GetChannelStates(ReservedChannels.CounterMux.ChannelRange);
            if (reservedChannels == null) return null;

            // Count input assets
            int assetsNumber = channels.ToDynamicRanges(channelManager).Count();

            // Set Counter Mux protocol on reserved channels
            var success = new HashSet<IChannelIdentifier>();
            foreach (var reservedChannel in reservedChannels)
            {
                var channelState = reservedChannel.Value;
                // A missing state aborts with null, even though earlier reserved channels may
                // already hold the protocol and lock.
                if (channelState == null) return null;

                // Apply protocol to set Counter Mux
                var modifiedChannels = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.CounterMux").ApplyOn(channelState, channelManager);
                if (modifiedChannels != null) success.UnionWith(modifiedChannels);

                // Add lock with counter of assets activating the protocol
                channelState.AddLock(new ProtocolCounterMuxLock(assetsNumber));
            }

            // Lock reserved channels to avoid deletion while Counter Mux is on
            channelManager.AddGroup(ReservedChannels.CounterMux.ChannelRange, "GARTENO.Model.Lock.Reasons.CounterMux");

            // Protocol and Lock added on reserved channels
            success.UnionWith(reservedChannels.Keys);
            return success;
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (channelManager == null) return null;

            // Get reserved channels for Counter Mux
            var reservedChannels = channelManager.GetChannelStates(ReservedChannels.CounterMux.ChannelRange);
            if (reservedChannels == null) return null;

            // Count input assets
            int assetsNumber = channels.ToDynamicRanges(channelManager).Count();

            // Set Counter Mux protocol on reserved channels
            var success = new HashSet<IChannelIdentifier>();
            bool allCounterMuxAreUnset = true;
            foreach (var reservedChannel in reservedChannels)
            {
                var channelState = reservedChannel.Value;
                if (channelState == null) return null;

                // Remove lock storing assets created counter
                bool muxOff = channelState.RemoveLock(new ProtocolCounterMuxLock(assetsNumber)).LockCounter <= 0;
                if (muxOff)
                {
                    // Remove protocol if last asset is removed
                    var modifiedChannels = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.CounterMux").RevertOn(channelState, channelManager);
                    if (modifiedChannels != null) success.UnionWith(modifiedChannels);
                }
                allCounterMuxAreUnset &= muxOff;
            }

            // The range lock is released only when every reserved channel has turned its mux off;
            // if one stays on, the range stays protected.
            if (allCounterMuxAreUnset)
            {
                // Remove one-per-group lock protecting reserved channels
                channelManager.RemoveGroup(ReservedChannels.CounterMux.ChannelRange);
            }

            // Protocol and Lock removed from reserved channels
            success.UnionWith(reservedChannels.Keys);
            return success;
        }

        #endregion

    }
}
