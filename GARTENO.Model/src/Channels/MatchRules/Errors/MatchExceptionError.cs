/*
 * Gives one fixed message naming the rule class whose check threw an exception.
 */
using GARTENO.Model.Interfaces.Channels;
using System;

namespace GARTENO.Model.Channels.MatchRules.Errors
{
    // A simple error class for exceptions
    internal class MatchExceptionError : IMatchRuleError
    {
        private string _ruleClassName;
        public MatchExceptionError(IMatchRule rule)
        {
            // The runtime class name is captured once. A null rule gives "unknown".
            _ruleClassName = (rule != null) ? rule.GetType().Name : "unknown";
        }

        /// <summary>
        /// The channel is ignored; both overloads return the same text.
        /// </summary>
        public string String(IChannelIdentifier channel)
        {
            return "Exception occurred in class '" + _ruleClassName + "'";
        }

        public string String(IChannelRange channels)
        {
            return "Exception occurred in class '" + _ruleClassName + "'";
        }
    }
}
