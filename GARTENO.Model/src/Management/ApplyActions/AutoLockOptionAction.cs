/*
 * Adds or removes an OptionLock on one channel, built with a count of 1 from the option system
 * name and settings given at construction. Optional ChannelFilter and ChannelRemap delegates, set
 * after construction, can skip channels or send the lock to another channel. Both directions
 * return the base class's modified-channel list for the affected state, or null when the channel
 * is filtered out or has no state.
 */
using System;
using System.Collections.Generic;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Locks;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class AutoLockOptionAction : Base.ApplyActionBase
    {
        /// <summary>
        /// Tested against the incoming channel before any remap; returning false makes both apply
        /// and revert return null.
        /// </summary>
        public Func<IChannelIdentifier, bool> ChannelFilter;
        /// <summary>
        /// Its result replaces the channel, so the lock lands on the mapped channel, which the
        /// filter never sees.
        /// </summary>
        public Func<IChannelIdentifier, IChannelIdentifier> ChannelRemap;

        public AutoLockOptionAction(string optionSysName, IAssetSettings optionSettings)
        {
            OptionSysName = optionSysName;
            OptionSettings = optionSettings;
        }

        public string OptionSysName { get; private set; }
        public IAssetSettings OptionSettings { get; private set; }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (ChannelFilter != null && !ChannelFilter.Invoke(channel)) { return null; }
            if (ChannelRemap != null) { channel = ChannelRemap.Invoke(channel); }

            IChannelState channelState = channelManager?.GetChannelState(channel);

            // Nothing to change
            if (channelState == null) { return null; }

            OptionLock newLock = new OptionLock(OptionSysName, OptionSettings, 1);
            channelState.AddLock(newLock);

            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (ChannelFilter != null && !ChannelFilter.Invoke(channel)) { return null; }
            if (ChannelRemap != null) { channel = ChannelRemap.Invoke(channel); }

            IChannelState channelState = channelManager?.GetChannelState(channel);

            // Nothing to change
            if (channelState == null) { return null; }

            // A new lock with the same name, settings and count is passed for removal, because no
            // reference to the applied lock is kept.
            OptionLock newLock = new OptionLock(OptionSysName, OptionSettings, 1);
            channelState.RemoveLock(newLock);

            return ToModifiedChannelsList(channelState);
        }
    }
}
