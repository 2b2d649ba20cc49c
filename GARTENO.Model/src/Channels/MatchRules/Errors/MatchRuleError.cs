/*
 * Builds a localized error message that names the channel, or the channel range, the rule failed
 * on.
 */
using GARTENO.Model.Interfaces.Channels;
using ResourceLoader.Interfaces;

namespace GARTENO.Model.Channels.MatchRules.Errors
{
    // A simple Message, but has the channel name in the message so it is relevant
    internal class MatchRuleError : IMatchRuleError
    {
        public IResourceKey ErrorKey { get; set; }
        public MatchRuleError(IResourceKey errorKey = null)
        {
            ErrorKey = errorKey;
        }

        public string String(IChannelIdentifier channel)
        {
            // A missing channel or error key gives null, which FailedRulesManager then ignores.
            if (channel == null || ErrorKey == null)
                return null;
            return ErrorKey.LocalizeWithParam(channel.Name);
        }

        public string String(IChannelRange channels)
        {
            if (channels == null || ErrorKey == null)
                return null;
            // A range that starts and stops on the same channel is reported as that single
            // channel.
            if (channels.StartChannel.EqualTo(channels.StopChannel))
                return String(channels.StartChannel);
            // Otherwise the range is named as StartName-StopName and passed as the message
            // parameter.
            var channelsStr = $"{channels.StartChannel.Name}-{channels.StopChannel.Name}";
            return ErrorKey.LocalizeWithParam(channelsStr);
        }
    }
}
