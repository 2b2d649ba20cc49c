using System;
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Base
{
    // This class allows you to take an existing action that works on a single channel and create a similar action that operates on a group of channels.
    // Sometimes it is important to perform some math on extremes in a group of channels (max output voltage, for example - which has the most sensitivity?)
    internal class GroupActionWrapper : ApplyActionBase
    {
        public GroupActionWrapper(IGroupToRangeMapper groupMapper)
        {
            GroupMapper = groupMapper;
        }

        public IGroupToRangeMapper GroupMapper { get; protected set; }

        public IApplyAction SingleChannel_Action { get; set; }
        public Action<IChannelRange, IChannelManager> BeforeApplyOnGroup_Action { get; set; }
        public Action<IChannelRange, IChannelManager> AfterApplyOnGroup_Action { get; set; }
        public Action<IChannelRange, IChannelManager> BeforeRevertOnGroup_Action { get; set; }
        public Action<IChannelRange, IChannelManager> AfterRevertOnGroup_Action { get; set; }


        internal class InnerActions
        {
            public Func<IChannelIdentifier, IChannelManager, IAssetSettings, IEnumerable<IChannelIdentifier>> ChannelAction;
            public Action<IChannelRange, IChannelManager> BeforeGroupAction;
            public Action<IChannelRange, IChannelManager> AfterGroupAction;
        }

        /// <summary>
        /// Runs the action once per mapped group range, with Before and After hooks around each
        /// pass. It returns the union of channels modified, or null on bad input.
        /// </summary>
        protected IEnumerable<IChannelIdentifier> ExecuteGroupAction(IChannelList channels, IChannelManager channelManager, IAssetSettings settings, InnerActions actions)
        {
            if (channels?.GroupedChannels == null || channelManager == null || GroupMapper == null)
            {
                return null;
            }
            var modifiedChannels = new HashSet<IChannelIdentifier>();

            // We want to apply the action to the entire group because someone might be performing some kind of calculation. Convert group/index range to discrete channel list.
            var dynamicRangeForGroups = channels.ToDynamicRanges(channelManager, GroupMapper);
            foreach (var range in dynamicRangeForGroups)
            {
                var groupStates = channelManager.GetChannelStates(range);
                if (groupStates != null)
                {
                    // An exception skips the rest of that group, including its After hook, and
                    // then the next group is processed. Changes made before the failure stay in
                    // place.
                    try
                    {
                        // Do something one time for the group before
                        actions.BeforeGroupAction?.Invoke(range, channelManager);

                        // Apply the action to all channels
                        foreach (var channelAndState in groupStates)
                        {
                            var channel = channelAndState.Key;
                            // Apply the singular test to the channel
                            var retVal = actions.ChannelAction?.Invoke(channel, channelManager, settings);
                            if (retVal != null)
                            {
                                modifiedChannels.UnionWith(retVal);
                            }
                        }

                        // Do something after the action has finished
                        actions.AfterGroupAction?.Invoke(range, channelManager);

                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Return the newly modified channels
            return modifiedChannels;
        }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // SingleChannel_Action is dereferenced here, so it must be set before the first call.
            return ExecuteGroupAction(channels, channelManager, settings, new InnerActions()
            {
                ChannelAction = SingleChannel_Action.ApplyActionOn,
                BeforeGroupAction = BeforeApplyOnGroup_Action,
                AfterGroupAction = AfterApplyOnGroup_Action
            });            
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            return ExecuteGroupAction(channels, channelManager, settings, new InnerActions()
            {
                ChannelAction = SingleChannel_Action.RevertActionOn,
                BeforeGroupAction = BeforeRevertOnGroup_Action,
                AfterGroupAction = AfterRevertOnGroup_Action
            });
        }
    }
}
