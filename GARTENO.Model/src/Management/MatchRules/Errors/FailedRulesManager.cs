using GARTENO.Model.Interfaces;
using System;
using System.Collections.Generic;

namespace GARTENO.Model.Management.MatchRules.Errors
{
    /// <summary>
    /// Singleton class!
    /// 
    /// Used for saving failed match rules and their error messages.
    /// 
    /// When rule matches, the error have to be deleted. 
    /// </summary>
    internal class FailedRulesManager : IFailedRulesManager
    {
        /// <summary>
        /// Allows testing by sending a mock to Rule tests
        /// </summary>
        /// <param name="newInstance">Mock to be used in tests</param>
        internal static void SetTestingInstance(IFailedRulesManager newInstance)
        {
            // Replaces the shared instance for every rule until it is set again. Passing null
            // makes the next Instance call create a new real manager.
            _failedRulesManager = newInstance;
        }

        private static IFailedRulesManager _failedRulesManager;
        /// <summary>
        /// FailedRulesManager.Instance is singleton instance.
        /// </summary>
        public static IFailedRulesManager Instance
        {
            get
            {
                // Lazy creation is not synchronized; concurrent first calls could create two
                // instances.
                if (_failedRulesManager == null)
                {
                    _failedRulesManager = new FailedRulesManager();
                }

                return _failedRulesManager;
            }
        }

        #region Instance

        /// <summary>
        /// Errors are keyed by rule Guid, and each failed check appends one more text for that
        /// rule.
        /// </summary>
        private Dictionary<Guid, List<string>> _failedRules = new Dictionary<Guid, List<string>>();

        protected FailedRulesManager() { }  // Hidden constructor

        #endregion

        #region IFailedRulesManager

        public void ResetAllErrors()
        {
            _failedRules.Clear();
        }

        public void DeleteRuleErrorsFor(IMatchRule rule)
        {
            if (rule == null)
            {
                return;
            }

            // Removing a rule that has no errors is a no-op.
            if (_failedRules.ContainsKey(rule.Guid))
            {
                _failedRules.Remove(rule.Guid);
            }
        }

        public void AddRuleErrorFor(IMatchRule rule, string errorStr)
        {
            // Null, empty and whitespace-only texts are dropped, so a rule whose error text comes
            // out null records nothing.
            if (rule == null || String.IsNullOrEmpty(errorStr) || String.IsNullOrWhiteSpace(errorStr))
            {
                return;
            }

            // The first error for a rule creates its list; later errors are appended, including
            // duplicates.
            if (!_failedRules.ContainsKey(rule.Guid))
            {
                _failedRules[rule.Guid] = new List<string>();
            }

            _failedRules[rule.Guid].Add(errorStr);
        }

        public IList<string> GetRuleErrorsFor(IMatchRule rule)
        {
            if(rule == null)
            {
                return null;
            }

            if (!_failedRules.ContainsKey(rule.Guid))
            {
                // Null, not an empty list, means there are no recorded errors.
                return null;
            }

            // Returns the live list, not a copy, so callers that change it change the stored
            // errors.
            return _failedRules[rule.Guid];
        }

        #endregion
    }
}
