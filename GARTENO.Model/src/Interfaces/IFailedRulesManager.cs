/*
 * Keeps lists of error strings per match rule, which can be added, read and deleted per rule, or
 * all cleared.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IFailedRulesManager
    {
        void ResetAllErrors();
        void DeleteRuleErrorsFor(IMatchRule rule);
        void AddRuleErrorFor(IMatchRule rule, string errorStr);
        IList<string> GetRuleErrorsFor(IMatchRule rule);
    }
}
