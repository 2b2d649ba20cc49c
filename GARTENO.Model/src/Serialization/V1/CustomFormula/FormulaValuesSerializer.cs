/*
 * Plain container for the six integer fields of one formula value set; it has no logic, and any
 * field not set stays zero.
 */
namespace GARTENO.Model.Serialization.V1.CustomFormula
{
    internal class FormulaValuesSerializer
    {
        public int Offset1 { get; set; }
        public int M1 { get; set; }
        public int M2 { get; set; }
        public int D1 { get; set; }
        public int D2 { get; set; }
        public int Offset2 { get; set; }
    }
}
