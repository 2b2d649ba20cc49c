using GARTENO.Localization.Keys;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.MatchRules.Errors
{
    /// <summary>
    /// Stores textual information of validated rule's error. 
    /// 
    /// Used when a rule requires a setting and we have to report on the required setting.
    /// </summary>
    internal class MatchSettingError : IMatchRuleError
    {
        #region Properties

        public BaseKey SettingKey { get; set; }
        public BaseKey ErrorKey { get; set; }

        #endregion

        #region Construct

        public MatchSettingError(BaseKey settingKey = null, BaseKey errorKey = null)
        {
            SettingKey = settingKey;
            ErrorKey = errorKey;
        }

        #endregion

        #region IMatchRuleError

        public string String(IChannelIdentifier channel)
        {
            if (ErrorKey == null)
            {
                return null;
            }

            // SettingKey is not null-checked, so a null SettingKey with a set ErrorKey throws
            // here.
            var setting = SettingKey.Localize();
            return ErrorKey.LocalizeWithParam(setting);
        }

        /// <summary>
        /// This gives the same text as the channel overload; the range is ignored.
        /// </summary>
        public string String(IChannelRange channels)
        {
            if (ErrorKey == null)
            {
                return null;
            }

            var setting = SettingKey.Localize();
            return ErrorKey.LocalizeWithParam(setting);
        }

        #endregion
    }
}
