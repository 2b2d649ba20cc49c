/*
 * Holds the saved settings of one custom formula as plain get/set properties: its type, name,
 * variable type, base and two flags, plus two value sets held as separate FormulaValuesSerializer
 * objects.
 */
using GARTENO.Model.CustomFormula;

namespace GARTENO.Model.Serialization.V1.CustomFormula
{
    internal class FormulaSerializer
    {
        public FormulaType FormulaType { get; set; }
        public string CustomName { get; set; }
        public FormulaVarType VarType { get; set; }
        public FormulaValuesSerializer LinearValues { get; set; }
        public FormulaValuesSerializer ExponentialValues { get; set; }
        public int Base { get; set; }
        public bool Active { get; set; }
        public bool IsNotUsed { get; set; }
    }
}
