/*
 * Passes only while the channel manager reports at least a minimum number of active channels. The
 * channel list argument is never read. A failure records a numeric message that shows the minimum.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class NumActiveChannelsRule : MatchRuleBase
    {
        #region Construction
        public NumActiveChannelsRule(int minNumActiveChannels)
        {
            // The value is clamped into 1..128, for example 0 becomes 1, so the rule always
            // requires at least one active channel.
            MinNumActiveChannels = AutoFixNumChannels(minNumActiveChannels);

            Error = new MatchNumberError(MinNumActiveChannels, Keys.Windows.ChannelsPanel.CantApplySettingBecause.RequiresAtLeastNumChannels);
            ErrorLevel = 5;
        }
        #endregion

        #region Properties
        public int MinNumActiveChannels { get; private set; }
        #endregion

        #region Private methods
        private int AutoFixNumChannels(int numChannels)
        {
            if (numChannels < 1)
                return 1;

            if (numChannels > 128)
                return 128;

            return numChannels;
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // A null manager fails without adding an error entry.
            if (channelManager == null)
                return false;

            // The count comes from the manager's current state, not from the channels being
            // changed.
            bool matchResult = channelManager.NumActiveChannels >= MinNumActiveChannels;

            if (!matchResult)
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null));

            return matchResult;
        }
        #endregion
    }
}
