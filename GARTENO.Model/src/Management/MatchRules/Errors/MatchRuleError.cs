using GARTENO.Localization.Keys;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.MatchRules.Errors
{
    /// <summary>
    /// Stores textual information of validated rule's error. 
    /// 
    /// Used when range of channels is validated and we have to report on failed channel/range.
    /// </summary>
    internal class MatchRuleError : IMatchRuleError
    {
        #region Properties

        public BaseKey ErrorKey { get; set; }

        #endregion

        #region Construct

        public MatchRuleError(BaseKey errorKey = null)
        {
            ErrorKey = errorKey;
        }

        #endregion

        #region IMatchRuleError

        public string String(IChannelIdentifier channel)
        {
            // A null channel gives no text, and AddRuleErrorFor then records nothing; this is why
            // the count rules do not use MatchRuleError.
            if (channel == null || ErrorKey == null)
            {
                return null;
            }

            return ErrorKey.LocalizeWithParam(channel.Name);
        }

        public string String(IChannelRange channels)
        {
            if (channels == null || ErrorKey == null)
            {
                return null;
            }

            // if both channels are equal then just return single channel error..
            if (channels.StartChannel.EqualTo(channels.StopChannel, true))
            {
                return String(channels.StartChannel);
            }

            var rangeStr = string.Format("{0}-{1}", channels.StartChannel.Name, channels.StopChannel.Name);
            return ErrorKey.LocalizeWithParam(rangeStr);
        }

        #endregion
    }
}
