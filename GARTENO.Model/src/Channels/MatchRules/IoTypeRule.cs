/*
 * Passes a channel only when its channel type equals the input or output type given to the
 * constructor. A failure is reported with a message that matches that type.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class IoTypeRule : MatchRuleBase
    {
        #region Construction
        public IoTypeRule(IoType ioType)
        {
            this.IoType = ioType;

            IResourceKey key;
            // Any value other than IoType.Input selects the "outputs only" message.
            if (this.IoType == IoType.Input)
                key = Keys.Windows.ChannelsPanel.CantApplySettingBecause.SettingAppliesOnlyToInputs;
            else
                key = Keys.Windows.ChannelsPanel.CantApplySettingBecause.SettingAppliesOnlyToOutputs;

            Error = new MatchRuleError(key);
            // This rule uses level 4, a value no other rule shown here uses.
            ErrorLevel = 4;
        }
        #endregion

        #region Properties
        public IoType IoType { get; private set; }
        #endregion
        
        #region Overridden methods
        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // A null channel fails without adding an error entry.
            if (channel == null)
                return false;

            bool ioTypeMatches = (IoType == channel.ChannelType);

            if (!ioTypeMatches)
            {
                // The error text is formatted with the channel that failed.
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(channel));
            }

            return ioTypeMatches;
        }
        #endregion
    }
}
