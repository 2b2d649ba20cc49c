/*
 * Kind of a custom formula's variable. IFormulaSettings.VarType holds it next to separate linear
 * and exponential value sets.
 */
namespace GARTENO.Model.CustomFormula {
    public enum FormulaVarType {
        Linear,
        Exponential
    }
}
