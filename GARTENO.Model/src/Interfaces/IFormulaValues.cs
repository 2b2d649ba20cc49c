/*
 * Six settable integer coefficients of a formula, with change tracking inherited from
 * IChangesTracker.
 */
namespace GARTENO.Model.Interfaces
{
    public interface IFormulaValues : IChangesTracker
    {
        int Offset1 { get; set; }
        int M1 { get; set; }
        int M2 { get; set; }
        int D1 { get; set; }
        int D2 { get; set; }
        int Offset2 { get; set; }
    }
}
