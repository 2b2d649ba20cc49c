/*
 * Passes only when the ClearOutputsWhenBusFaulty user setting in the global configuration is
 * turned on. Neither the channels nor the manager are read.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Configuration;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class RequiresSettingActivationRule : MatchRuleBase
    {
        #region Construction
        public RequiresSettingActivationRule()
        {
            // The error is built with null constructor arguments and then given two keys. The
            // setting's title key names the setting in the message, and the second key gives the
            // reason.
            Error = new MatchSettingError(null, null)
            {
                SettingKey = Keys.Windows.SettingsPanel.ClearOptions.Title,
                ErrorKey = Keys.Windows.ChannelsPanel.CantApplySettingBecause.RequiresSettingActivation
            };
            ErrorLevel = 5;
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // The setting is read on every call, so turning it on makes the next check pass
            // without rebuilding the rule.
            bool matchResult = Configuration.Configuration.Instance.UserSettings.ClearOutputsWhenBusFaulty;

            if (!matchResult)
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null));

            return matchResult;
        }
        #endregion
    }
}
