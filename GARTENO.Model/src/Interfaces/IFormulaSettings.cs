/*
 * Change-tracked settings of one custom formula: name, variable type, linear and exponential
 * coefficient sets, a base, and active and not-used flags.
 */
using GARTENO.Model.CustomFormula;

namespace GARTENO.Model.Interfaces
{
    public interface IFormulaSettings : IChangesTracker
    {
        string CustomName { get; set; }
        FormulaVarType VarType { get; set; }

        IFormulaValues LinearValues { get; }
        IFormulaValues ExponentialValues { get; }

        int Base { get; set; }

        bool Active { get; set; }
        bool IsNotUsed { get; set; }
    }
}
