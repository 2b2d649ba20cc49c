/*
 * Collects error messages from failed match rules, keyed by each rule's Guid. Access goes through
 * the static Instance, which creates a default manager on first use unless SetTestingInstance has
 * supplied one. Rules append messages as they fail. Callers read the messages back per rule, or
 * clear them for one rule or for all rules.
 */
using System;
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules.Errors
{
    internal class FailedRulesManager : IFailedRulesManager
    {
        // DEPENDENCY INJECTION: Support replacing the instance
        private static IFailedRulesManager _failedRulesManager = null;

        /// <summary>
        /// Replaces the shared instance. Passing null makes the next Instance read create a new
        /// default manager.
        /// </summary>
        internal static void SetTestingInstance(IFailedRulesManager newInstance)
        {
            _failedRulesManager = newInstance;
        }

        public static IFailedRulesManager Instance
        {
            get
            {
                if (_failedRulesManager == null)
                    _failedRulesManager = new FailedRulesManager();
                return _failedRulesManager;
            }
        }

        /// <summary>
        /// Messages are kept per rule in the order they were added; the same text added twice is
        /// kept twice.
        /// </summary>
        private Dictionary<Guid, List<string>> _failedRules = new Dictionary<Guid, List<string>>();
        /// <summary>
        /// Protected, so outside code reaches a manager only through Instance or a subclass.
        /// </summary>
        protected FailedRulesManager() { }

        public void ResetAllErrors()
        {
            _failedRules.Clear();
        }

        public void DeleteRuleErrorsFor(IMatchRule rule)
        {
            if(rule != null)
            {
                if (_failedRules.ContainsKey(rule.Guid))
                    _failedRules.Remove(rule.Guid);
            }
        }

        public void AddRuleErrorFor(IMatchRule rule, string errorStr)
        {
            // Null rules and empty or whitespace-only messages are dropped, so error objects that
            // return null leave no entry.
            if (rule == null || string.IsNullOrEmpty(errorStr) || string.IsNullOrWhiteSpace(errorStr))
                return;

            // The list for a rule is created on its first error.
            if (!_failedRules.ContainsKey(rule.Guid))
                _failedRules[rule.Guid] = new List<string>();

            _failedRules[rule.Guid].Add(errorStr);
        }

        /// <summary>
        /// Returns null when the rule is null or has no errors. Otherwise it returns the stored
        /// list itself rather than a copy.
        /// </summary>
        public IList<string> GetRuleErrorsFor(IMatchRule rule)
        {
            if(rule == null)
            {
                return null;
            }
            if (!_failedRules.ContainsKey(rule.Guid))
            {
                return null;
            }
            return _failedRules[rule.Guid];
        }
    }
}
