using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if the total number of active channels is greater of equal to specified number of channels
    /// </summary>
    internal class NumActiveChannelsRule : MatchRuleBase
    {
        public int MinNumActiveChannels { get; private set; }

        public NumActiveChannelsRule(int minNumActiveChannels)
        {
            // Clamped to 1..128, so a minimum of 0 still requires one active channel.
            MinNumActiveChannels = AutoFixNumChannels(minNumActiveChannels);
            Error = new MatchNumberError(MinNumActiveChannels, ChannelsPanel.CantApplySettingBecause.RequiresAtLeastNumChannels);
            ErrorLevel = 5;     // this rule has higher priority than other rules!
        }

        #region Helper Methods

        /// <summary>
        /// Used to fix the argument of the constructor if it is out of range.
        /// WARNING: This function is used in 'private' and possibly future 'public' constructor(s) !!!
        /// </summary>
        /// <param name="numChannels">Current number of channels</param>
        /// <returns>Fixed current number of channels</returns>
        private int AutoFixNumChannels(int numChannels)
        {
            if (numChannels < 1)
            {
                return 1;
            }
            if (numChannels > 128)
            {
                return 128;
            }
            return numChannels;
        }

        #endregion

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // A missing manager fails without recording an error text.
            if (channelManager == null)
            {
                return false;
            }

            // Checks the device-wide active count; the selected channels themselves are not looked
            // at.
            var matches = channelManager.NumActiveChannels >= MinNumActiveChannels;
            if (!matches)
                { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null)); }
            return matches;
        }

        #endregion
    }
}
