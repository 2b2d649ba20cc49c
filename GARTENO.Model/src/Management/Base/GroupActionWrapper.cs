using IXRITOR.Messages;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Mappers;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.MatchRules.Errors;
using System;
using System.Collections.Generic;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Wraps a single channel apply action to be applied on a group of channels
    /// </summary>
    internal class GroupActionWrapper : ApplyActionBase
    {
        #region INTERNAL CLASS

        internal class InnerActions
        {
            public Func<IChannelIdentifier, IChannelManager, IAssetSettings, IEnumerable<IChannelIdentifier>> ChannelAction = null;
            public Action<IChannelRange, IChannelManager> BeforeGroupAction = null;
            public Action<IChannelRange, IChannelManager> AfterGroupAction = null;
        }

        #endregion

        #region INITIALISATION

        public GroupActionWrapper(IGroupToRangeMapper groupMapper)
        {
            GroupMapper = groupMapper;
        }

        #endregion

        #region PROPERTIES

        public IGroupToRangeMapper GroupMapper { get; protected set; }

        public IApplyAction SingleChannel_Action { get; set; }
        public Action<IChannelRange, IChannelManager> BeforeApplyOnGroup_Action { get; set; }
        public Action<IChannelRange, IChannelManager> AfterApplyOnGroup_Action { get; set; }
        public Action<IChannelRange, IChannelManager> BeforeRevertOnGroup_Action { get; set; }
        public Action<IChannelRange, IChannelManager> AfterRevertOnGroup_Action { get; set; }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Executes a group action using the provided single channel action
        /// </summary>
        /// <param name="channels">Channels on which to apply the action</param>
        /// <param name="channelManager">Channel manager instance</param>
        /// <param name="settings">Additional asset settings</param>
        /// <param name="actions">Group and single channel actions to apply</param>
        /// <returns>List of modified channel identifiers</returns>
        protected IEnumerable<IChannelIdentifier> ExecuteGroupAction(
            IChannelList channels, IChannelManager channelManager, IAssetSettings settings,
            InnerActions actions
            )
        {
            // Returns null rather than an empty set when the inputs are incomplete, so callers
            // must tell "not run" apart from "nothing modified".
            if (channels?.GroupedChannels == null || channelManager == null || GroupMapper == null) return null;

            // A set, so a channel touched by several ranges or by both the single action and a
            // group hook is reported once.
            var success = new HashSet<IChannelIdentifier>();

            // Get the range for every group of channels
            foreach (var rangeInfo in channels.ToDynamicRanges(channelManager, GroupMapper))
            {
                // Try to apply the group action
                var channelStates = channelManager.GetChannelStates(rangeInfo);
                // A range whose states cannot be read is skipped silently; no group hooks run for
                // it.
                if (channelStates != null)
                {
                    // One try per range: a throw in any hook or single channel action abandons the
                    // rest of that range, including AfterGroupAction, but later ranges still run
                    // and channels already recorded stay in the result.
                    try
                    {
                        // Apply actions before/after group modification
                        actions.BeforeGroupAction?.Invoke(rangeInfo, channelManager);

                        // Apply the single channel action on every channel for the given range
                        foreach (var channelInfo in channelStates)
                        {
                            var channel = channelInfo.Key;
                            // A null ChannelAction leaves only the group hooks running, and
                            // nothing is added to the result.
                            var modifiedChannels = actions.ChannelAction?.Invoke(channel, channelManager, settings);
                            if (modifiedChannels != null) success.UnionWith(modifiedChannels);
                        }

                        actions.AfterGroupAction?.Invoke(rangeInfo, channelManager);
                    }
                    catch (Exception) { } // Otherwise catch errors in single channel actions
                }
            }

            return success;
        }

        #endregion

        #region IApplyAction - PUBLIC METHODS

        /// <summary>
        /// Applies action on each group of channels using the provided single channel action
        /// </summary>
        /// <param name="channels">Channels on which to apply the action</param>
        /// <param name="channelManager">Channel manager instance</param>
        /// <param name="settings">Additional asset settings</param>
        /// <returns>List of modified channel identifiers</returns>
        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // SingleChannel_Action must be set before use; a null here throws while the delegate
            // is built, before ExecuteGroupAction can reject anything.
            return ExecuteGroupAction(channels, channelManager, settings, new InnerActions()
            {
                ChannelAction = this.SingleChannel_Action.ApplyActionOn,
                BeforeGroupAction = this.BeforeApplyOnGroup_Action,
                AfterGroupAction = this.AfterApplyOnGroup_Action
            });
        }

        /// <summary>
        /// Reverts action on each group of channels using the provided single channel action
        /// </summary>
        /// <param name="channels">Channels on which to revert the action</param>
        /// <param name="channelManager">Channel manager instance</param>
        /// <param name="settings">Additional asset settings</param>
        /// <returns>List of modified channel identifiers</returns>
        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // Revert uses the revert hooks, not the apply ones, so the group hooks for each
            // direction are configured separately.
            return ExecuteGroupAction(channels, channelManager, settings, new InnerActions()
            {
                ChannelAction = this.SingleChannel_Action.RevertActionOn,
                BeforeGroupAction = this.BeforeRevertOnGroup_Action,
                AfterGroupAction = this.AfterRevertOnGroup_Action
            });
        }

        #endregion

    }
}
