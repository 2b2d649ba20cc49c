/*
 * Sets up a GroupRuleWrapper whose per-channel rule is a ChannelHasNoProtocolRule, with a "cannot
 * create group" message at level 1. The group mapper is passed on to the base class.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class RequiresGroupRule : GroupRuleWrapper
    {
        #region Construction
        /// <summary>
        /// Protocols pass their own SystemName as ignoreProtocolName. Channels already running that
        /// protocol therefore satisfy the per-channel check.
        /// </summary>
        public RequiresGroupRule(IGroupToRangeMapper groupMapper, string ignoreProtocolName = null) : base(groupMapper)
        {
            // Setup group rule
            SingleChannel_Rule = new ChannelHasNoProtocolRule(ignoreProtocolName);

            // Setup error
            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.CantCreateGroup);
            ErrorLevel = 1;
        }
        #endregion
    }
}
