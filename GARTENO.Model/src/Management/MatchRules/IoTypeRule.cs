/*
 * Rule that accepts only channels whose type equals the configured IoType. On a mismatch it
 * records an inputs-only or outputs-only message.
 */
using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if the specified channel is of the correct IO type
    /// </summary>
    internal class IoTypeRule : MatchRuleBase
    {
        public IoType IoType { get; private set; }

        public IoTypeRule(IoType ioType)
        {
            IoType = ioType;
            // Any IoType other than Input selects the outputs-only message.
            var errKey = (IoType == IoType.Input) ? ChannelsPanel.CantApplySettingBecause.SettingAppliesOnlyToInputs : ChannelsPanel.CantApplySettingBecause.SettingAppliesOnlyToOutputs;
            Error = new MatchRuleError(errKey);
            ErrorLevel = 4;     // this rule has higher priority than other rules!
        }

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            if (channel == null)
            {
                // A null channel fails without recording any error.
                return false;
            }

            var matches = IoType == channel.ChannelType;
            // On a mismatch, the error filled with the channel's name is stored under this rule's
            // Guid.
            if (!matches)
                { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(channel)); }
            return matches;
        }

        #endregion
    }
}
