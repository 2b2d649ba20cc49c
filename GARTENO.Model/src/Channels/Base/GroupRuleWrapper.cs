using System.Linq;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;


namespace GARTENO.Model.Channels.Base
{
    // This class allows you to take an existing rule that works on a single channel and create a similar rule that operates on a group of channels.
    internal class GroupRuleWrapper : MatchRuleBase
    {
        public GroupRuleWrapper(IGroupToRangeMapper groupMapper) 
        {
            GroupMapper = groupMapper;
        }

        public IGroupToRangeMapper GroupMapper { get; protected set; }

        public IMatchRule SingleChannel_Rule { get; set; }

        /// <summary>
        /// Checks every channel in each mapped group against SingleChannel_Rule. It stops at the
        /// first failure and records both the group message and the channel message.
        /// </summary>
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // Holds only the most recent range. A repeated range is skipped only when the groups
            // that map to it come next to each other.
            IChannelRange checkedRange = null;
            if (channels?.GroupedChannels == null || channelManager == null || SingleChannel_Rule == null || GroupMapper == null)
            {
                return false;
            }
            var groupedChannels = channels.GroupedChannels;
            foreach (var kvp in groupedChannels)
            {
                var channelRange = kvp.Value;
                // Take an outer channel from the group
                var possibleOuterChannel = channelRange?.FirstOrDefault();
                if (possibleOuterChannel != null)
                {
                    // Get the channel range
                    var foundRange = GroupMapper.RangeFromChannel(possibleOuterChannel, channelManager);
                    // Only check ranges that we haven't tested yet
                    if (!foundRange.EqualTo(checkedRange)) // Don't use NequalTo here!! IT MAY BE NULL!!!!
                    {
                        // Remember this range, so we don't test it multiple times
                        checkedRange = foundRange;
                        // Apply the test to all range channels
                        var groupState = channelManager.GetChannelStates(foundRange);
                        if (groupState != null)
                        {
                            // Apply the test to the inner channels
                            try
                            {
                                foreach (var channelAndState in groupState)
                                {
                                    var channel = channelAndState.Key;
                                    if (!SingleChannel_Rule.Matches(channel, channelManager))
                                    {
                                        FailedRulesManager.Instance.AddRuleErrorFor(this, this.Error?.String(foundRange));
                                        FailedRulesManager.Instance.AddRuleErrorFor(this, this.SingleChannel_Rule.Error?.String(channel));
                                        return false;
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                                // An exception inside the rule counts as a failure. It is recorded
                                // against this wrapper's Guid.
                                FailedRulesManager.Instance.AddRuleErrorFor(this, new MatchExceptionError(this).String(foundRange));
                                return false;
                            } 

                        }
                    }
                }
            }
            return true;
        }
    }
}
