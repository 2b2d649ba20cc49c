using GARTENO.Localization.Keys;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.MatchRules.Errors
{
    /// <summary>
    /// Stores numerical information of validated rule's error. 
    /// 
    /// Used when matching number of channels, i.e. to store the number of channels. 
    /// </summary>
    internal class MatchNumberError : IMatchRuleError
    {
        #region Properties

        public BaseKey ErrorKey { get; set; }
        public int Number { get; set; }

        #endregion

        #region Construct

        public MatchNumberError(int number, BaseKey errorKey = null)
        {
            ErrorKey = errorKey;
            Number = number;
        }

        #endregion

        #region IMatchRuleError

        /// <summary>
        /// The channel or range is ignored; only the stored number goes into the text.
        /// </summary>
        public string String(IChannelIdentifier channel)
        {
            if (ErrorKey == null)
            {
                return null;
            }

            return ErrorKey.LocalizeWithParam(Number);
        }

        public string String(IChannelRange channels)
        {
            if (ErrorKey == null)
            {
                return null;
            }

            return ErrorKey.LocalizeWithParam(Number);
        }

        #endregion
    }
}
