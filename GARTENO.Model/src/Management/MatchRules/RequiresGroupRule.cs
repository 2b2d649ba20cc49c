using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel(s) can be grouped together
    /// </summary>
    internal class RequiresGroupRule : GroupRuleWrapper
    {
        /// <summary>
        /// The error level and text here belong to the group wrapper. The inner rule records its
        /// own "not free" error for each channel.
        /// </summary>
        public RequiresGroupRule(IGroupToRangeMapper groupMapper, string ignoreProtocolName = null) : base(groupMapper)
        {
            // free rule with error!
            // SingleChannelRule.Error is not used
            SingleChannel_Rule = new ChannelHasNoProtocolRule(ignoreProtocolName);
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.CantCreateGroup);
            ErrorLevel = 1;     // this rule has higher priority than other rules!
        }
    }
}
