/*
 * Rule that ignores both channels and manager. It passes only while the user setting
 * ClearOutputsWhenBusFaulty is on in the global configuration.
 */
using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Configuration;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if Setting "ClearOutputsWhenBusFaulty" is active.
    /// </summary>
    internal class RequiresSettingActivationRule : MatchRuleBase
    {
        public RequiresSettingActivationRule()
        {
            // The error text takes the localized title of the clear-options settings section as
            // its parameter, which names the setting the user must enable.
            Error = new MatchSettingError()
            {
                SettingKey = SettingsPanel.ClearOptions.Title,
                ErrorKey = ChannelsPanel.CantApplySettingBecause.RequiresSettingActivation
            };
            ErrorLevel = 5;     // this rule has higher priority than other rules!
        }

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // The setting is read on every call, so the result follows setting changes without
            // rebuilding the rule.
            var matches = Configuration.Configuration.Instance.UserSettings.ClearOutputsWhenBusFaulty;
            if (!matches)
            { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null)); }
            return matches;
        }
    }
}
