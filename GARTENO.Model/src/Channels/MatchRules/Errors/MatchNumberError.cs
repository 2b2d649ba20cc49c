using GARTENO.Localization;
using GARTENO.Model.Interfaces.Channels;
using ResourceLoader.Interfaces;

namespace GARTENO.Model.Channels.MatchRules.Errors
{
    // A simple Message, but has a number in it instead of a channel name, for Multiples rule when counting things that aren't available
    internal class MatchNumberError : IMatchRuleError
    {
        public IResourceKey ErrorKey { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Used for messages that carry a count rather than a channel name. Without a key, both
        /// String overloads return null.
        /// </summary>
        public MatchNumberError(int number, IResourceKey errorKey = null)
        {
            ErrorKey = errorKey;
            Number = number;
        }

        public string String(IChannelIdentifier channel)
        {
            if (ErrorKey == null)
                return null;
            // The channel is ignored. Only the stored number goes into the localized message.
            return ErrorKey.LocalizeWithParam(Number);
        }

        public string String(IChannelRange channels)
        {
            if (ErrorKey == null)
                return null;
            return ErrorKey.LocalizeWithParam(Number);
        }
    }
}
