/*
 * Runs a single-channel rule on every channel of the range that each group of the input belongs
 * to, not only on the input channels. For each group, the mapper turns the group's first channel
 * into a range, and the manager supplies that range's channel states. The first failing channel,
 * or an exception, records errors with FailedRulesManager and returns false at once. Missing
 * inputs fail without recording errors.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Mappers;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.MatchRules.Errors;
using System.Linq;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Wraps a single channel matching rules to work on a group of channels
    /// </summary>
    internal class GroupRuleWrapper : MatchRuleBase
    {
        #region INITIALISATION

        public GroupRuleWrapper(IGroupToRangeMapper groupMapper)
        {
            GroupMapper = groupMapper;
        }
        
        #endregion

        #region PROPERTIES

        public IGroupToRangeMapper GroupMapper { get; protected set; }

        public IMatchRule SingleChannel_Rule { get; set; }

        #endregion

        #region PUBLIC METHODS

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            IChannelRange lastChecked = null;

            if (channels?.GroupedChannels == null || channelManager == null ||  SingleChannel_Rule == null || GroupMapper == null)
            {
                return false;
            }

            // Check all ranges
            foreach (var item in channels.GroupedChannels)
            {
                // Avoid double checking same range
                var firstChannel = item.Value?.FirstOrDefault();
                // A null or empty group is skipped.
                if (firstChannel == null) continue;

                var rangeInfo = this.GroupMapper.RangeFromChannel(firstChannel, channelManager);
                // Compares only with the range checked just before, so consecutive groups that map
                // to the same range are checked once. The same range reached again later is
                // checked again.
                if (rangeInfo.EqualTo(lastChecked)) continue;
                lastChecked = rangeInfo;

                // Try to apply single channel match rule
                var channelStates = channelManager.GetChannelStates(rangeInfo);
                // If the manager has no states for the range, it is skipped and counts as matched.
                if (channelStates != null)
                {
                    try
                    {
                        // Apply the single channel rule on every channel for the given range
                        foreach (var channelInfo in channelStates)
                        {
                            var channel = channelInfo.Key;
                            if (!SingleChannel_Rule.Matches(channel, channelManager))
                            {
                                // Records two errors: this wrapper's error for the range, then the
                                // inner rule's error for the failing channel. If either Error is
                                // unset, null is passed instead.
                                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(rangeInfo));
                                FailedRulesManager.Instance.AddRuleErrorFor(this, SingleChannel_Rule.Error?.String(channel));
                                return false;
                            }
                        }
                    }
                    catch (System.Exception) // Otherwise catch errors in single channel actions (non-Message)
                    {
                        // An exception from the inner rule or from enumerating the states is
                        // reported as a match exception for the whole range.
                        FailedRulesManager.Instance.AddRuleErrorFor(this, new MatchExceptionError(this).String(rangeInfo));
                        return false;
                    }
                }
            }

            // Reached only when every range passed or was skipped.
            return true;
        }

        #endregion

    }
}
