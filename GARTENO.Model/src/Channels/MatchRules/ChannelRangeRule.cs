/*
 * Checks whether a channel lies inside a fixed range built from one or two group letters, or
 * outside it when OutsideRange is chosen. When the check fails, the rule reports a range in its
 * error text. For InsideRange that is the rule range itself. For OutsideRange it is the span of
 * channels that follows the rule range.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class ChannelRangeRule : MatchRuleBase
    {
        #region Enums
        public enum ExpectedChannelPositions
        {
            InsideRange,
            OutsideRange
        }
        #endregion

        #region Construction
        /// <summary>
        /// The single-letter form covers one group only: 'A' builds the same range as ('A', 'A').
        /// </summary>
        public ChannelRangeRule(char singleGroup, ExpectedChannelPositions expectedChPos = ExpectedChannelPositions.InsideRange)
            : this(singleGroup, singleGroup, expectedChPos)
        {
        }

        public ChannelRangeRule(char startGroup, char endGroup, ExpectedChannelPositions expectedChPos = ExpectedChannelPositions.InsideRange)
        {
            // The range is always built from input channels, whatever channel type is later tested
            // against it.
            RuleRange = new ChannelRange(startGroup, endGroup, IoType.Input);
            ExpectedChannelPosition = expectedChPos;

            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.ChannelsAreNotInsideRange);
            ErrorLevel = 3;
        }
        #endregion
        
        #region Properties
        public IChannelRange RuleRange { get; private set; }
        public ExpectedChannelPositions ExpectedChannelPosition { get; private set; }
        #endregion

        #region Private methods
        /// <summary>
        /// This builds the range shown in the error text, not the range used for matching. For
        /// OutsideRange it runs from the channel just after RuleRange's stop channel to the channel
        /// parsed from "P8", both of the stop channel's type.
        /// </summary>
        private IChannelRange ErrorRange()
        {
            if (ExpectedChannelPosition == ExpectedChannelPositions.OutsideRange)
            {
                // Next channel
                ChannelIdentifier nextCh = new ChannelIdentifier(RuleRange.StopChannel.Index + 1, RuleRange.StopChannel.ChannelType);

                // Temp last channel
                IChannelIdentifier lastCh = ChannelIdentifier.FromString("P8", RuleRange.StopChannel.ChannelType);

                // For example, the ('A', 'F', OutsideRange) rule of Em24AnalogProtocol reports a
                // range that starts at the first channel after group F.
                return new ChannelRange(nextCh, lastCh);
            }
            else
            {
                return RuleRange;
            }
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // Check match
            bool isInsideRange = channel.IsInsideRange(RuleRange);
            // Inverting the flag lets one value mean "rule satisfied" in both modes. Under
            // OutsideRange, a channel inside the range becomes false and is reported.
            if (ExpectedChannelPosition == ExpectedChannelPositions.OutsideRange)
                isInsideRange = !isInsideRange;

            // Error
            if (!isInsideRange)
            {
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ErrorRange()));
            }

            return isInsideRange;
        }
        #endregion
    }
}
