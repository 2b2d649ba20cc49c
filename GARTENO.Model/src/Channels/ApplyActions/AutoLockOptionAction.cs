/*
 * Adds or removes a counted option lock on one channel. The lock is named by the option's system
 * name and carries its settings. Two public delegate fields can first drop a channel or send the
 * lock to another channel before that channel's state is looked up.
 */
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;
using System;
using System.Collections.Generic;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Locks an option
    /// </summary>
    internal class AutoLockOptionAction : ApplyActionBase
    {
        /// <summary>
        /// Optional predicate. When it is set and returns false, the call does nothing and returns
        /// null. When it is null, every channel passes.
        /// </summary>
        public Func<IChannelIdentifier, bool> ChannelFilter;

        /// <summary>
        /// Optional mapping applied after the filter. The filter therefore always sees the incoming
        /// identifier, while the lock lands on the mapped one.
        /// </summary>
        public Func<IChannelIdentifier, IChannelIdentifier> ChannelRemap;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="optionSysName">System name of the option</param>
        /// <param name="optionSettings">Settings of the option</param>
        public AutoLockOptionAction(string optionSysName, IAssetSettings optionSettings)
        {
            OptionSysName = optionSysName;
            OptionSettings = optionSettings;
        }

        /// <summary>
        /// System name of the option
        /// </summary>
        public string OptionSysName { get; private set; }

        /// <summary>
        /// Settings of the option
        /// </summary>
        public IAssetSettings OptionSettings { get; private set; }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if ((ChannelFilter != null) && !ChannelFilter(channel))
            {
                return null;
            }

            if (ChannelRemap != null)
            {
                channel = ChannelRemap(channel);
            }

            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                return null;
            }

            // Each apply adds one lock with a count of one, built from the option name and
            // settings given to the constructor.
            var lockToApply = new OptionLock(OptionSysName, OptionSettings, 1);

            channelState.AddLock(lockToApply);
            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if ((ChannelFilter != null) && !ChannelFilter(channel))
            {
                return null;
            }

            if (ChannelRemap != null)
            {
                channel = ChannelRemap(channel);
            }

            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                return null;
            }

            // Built with the same three arguments as in ApplyActionOn, so a revert names the same
            // option and count that an apply added.
            var lockToApply = new OptionLock(OptionSysName, OptionSettings, 1);

            channelState.RemoveLock(lockToApply);
            return ToModifiedChannelsList(channelState);
        }
    }
}
