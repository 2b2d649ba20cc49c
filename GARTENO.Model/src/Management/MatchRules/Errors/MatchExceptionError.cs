/*
 * Error text for a rule whose evaluation threw an exception. Both overloads ignore their argument
 * and report only the rule's runtime class name.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.MatchRules.Errors
{
    /// <summary>
    /// Used when match rule can't be determined because of the exception
    /// </summary>
    internal class MatchExceptionError : IMatchRuleError
    {
        private string _ruleClassName;

        public MatchExceptionError(IMatchRule rule)
        {
            // The class name is captured once at construction, and a null rule yields "unknown".
            _ruleClassName = (rule != null) ? rule.GetType().Name : "unknown";
        }

        #region Helper Methods

        public string String(IChannelIdentifier channel)
        {
            return string.Format("Exception occurred in class '{0}'", _ruleClassName);
        }

        public string String(IChannelRange channels)
        {
            return string.Format("Exception occurred in class '{0}'", _ruleClassName);
        }

        #endregion
    }
}
