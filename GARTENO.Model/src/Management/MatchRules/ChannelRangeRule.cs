using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if the specified channel is inside or outside the specified range
    /// </summary>
    internal class ChannelRangeRule : MatchRuleBase
    {
        public IChannelRange RuleRange { get; private set; }

        public enum ExpectedChannelPositions
        {
            InsideRange,
            OutsideRange
        };

        public ExpectedChannelPositions ExpectedChannelPosition { get; private set; }

        public ChannelRangeRule(char singleGroup, ExpectedChannelPositions expectedChPos = ExpectedChannelPositions.InsideRange)
            : this(singleGroup, singleGroup, expectedChPos)
        { }

        public ChannelRangeRule(char startGroup, char endGroup, ExpectedChannelPositions expectedChPos = ExpectedChannelPositions.InsideRange)
        {
            // The range is always built as inputs, whatever the type of the channel being checked.
            RuleRange = new ChannelRange(startGroup, endGroup, IoType.Input);
            ExpectedChannelPosition = expectedChPos;
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.ChannelsAreNotInsideRange);
            ErrorLevel = 3;
        }

        #region Helper Methods

        /// <summary>
        /// Builds the range that is named in the error text. For OutsideRange, this is from the
        /// channel after the rule range up to P8.
        /// </summary>
        private IChannelRange ErrorRange()
        {
            // if channel is outside of expected range we return starting range outside of expected range
            if (ExpectedChannelPosition == ExpectedChannelPositions.OutsideRange)
            {
                // starts right after the stop channel of the rule range, keeping its type...
                var startChannel = new ChannelIdentifier(RuleRange.StopChannel.Index + 1, RuleRange.StopChannel.ChannelType);
                // The end channel is fixed at P8, in the same type as the rule range's stop
                // channel.
                var endChannel = ChannelIdentifier.FromString("P8", RuleRange.StopChannel.ChannelType);

                return new ChannelRange(startChannel, endChannel);
            }

            // if channel is expected to be inside the range (which it is not) we return the rule range
            return RuleRange;
        }

        #endregion

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // The meaning of the false argument is defined by IsInsideRange. A null channel is not
            // checked here.
            var matches = channel.IsInsideRange(RuleRange, false);

            if (ExpectedChannelPosition == ExpectedChannelPositions.OutsideRange)
            {
                matches = !matches;
            }

            if (!matches)
                { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ErrorRange())); }
            return matches;
        }

        #endregion
    }
}
