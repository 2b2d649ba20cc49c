/*
 * Settings of one custom formula: a display name, a FormulaVarType, separate linear and
 * exponential value sets, a Base and two flags. The value sets have getters only, so they are
 * changed in place.
 */
using GARTENO.Model.CustomFormula;

namespace GARTENO.Model.Interfaces.CustomFormula {
    public interface IFormulaSettings : IChangesTracker {
        string CustomName { get; set; }
        FormulaVarType VarType { get; set; }
        IFormulaValues LinearValues { get; }
        IFormulaValues ExponentialValues { get; }
        int Base { get; set; }
        bool Active { get; set; }
        bool IsNotUsed { get; set; }
    }
}
