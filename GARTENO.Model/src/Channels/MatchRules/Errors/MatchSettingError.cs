/*
 * Builds a localized error message that names an option setting rather than a channel.
 */
using GARTENO.Model.Interfaces.Channels;
using ResourceLoader.Interfaces;
using GARTENO.Localization;

namespace GARTENO.Model.Channels.MatchRules.Errors
{
    // A simple Message, but has the option setting name in it so the message is relevant
    internal class MatchSettingError : IMatchRuleError
    {
        public IResourceKey SettingKey { get; set; }
        public IResourceKey ErrorKey { get; set; }
        public MatchSettingError(IResourceKey settingKey = null, IResourceKey errorKey = null)
        {
            SettingKey = settingKey;
            ErrorKey = errorKey;
        }

        /// <summary>
        /// The channel does not affect the text. The setting name is localized first and then
        /// inserted into the error message.
        /// </summary>
        public string String(IChannelIdentifier channel)
        {
            // Without an error key there is no message, and null is returned.
            if (ErrorKey == null)
                return null;
            var settingStr = SettingKey.Localize();
            return ErrorKey.LocalizeWithParam(settingStr);
        }

        /// <summary>
        /// Produces the same text as the channel overload; the range is not used.
        /// </summary>
        public string String(IChannelRange channels)
        {
            if (ErrorKey == null)
                return null;
            var settingStr = SettingKey.Localize();
            return ErrorKey.LocalizeWithParam(settingStr);
        }
    }
}
