/*
 * Six settable integer coefficients of a formula: two offsets and the pairs M1/M2 and D1/D2.
 */
namespace GARTENO.Model.Interfaces.CustomFormula {
    public interface IFormulaValues : IChangesTracker {
        int Offset1 { get; set; }
        int M1 { get; set; }
        int M2 { get; set; }
        int D1 { get; set; }
        int D2 { get; set; }
        int Offset2 { get; set; }
    }
}
