/*
 * Keeps error strings per match rule; they can be added and read, cleared for one rule, or reset
 * for all rules.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IFailedRulesManager {
        void ResetAllErrors();
        void DeleteRuleErrorsFor(IMatchRule rule);
        void AddRuleErrorFor(IMatchRule rule, string errorStr);
        IList<string> GetRuleErrorsFor(IMatchRule rule);
    }
}
