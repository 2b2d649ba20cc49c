/*
 * Adds Em24 fields to the base variable: a name, a variable type, an address, and a measure type,
 * subtype and range.
 */
using GARTENO.Model.XmlDriver.Variables.Em24;

namespace GARTENO.Model.Interfaces.XmlDriver {
    public interface IEm24Variable : IBaseVariable {
        string Em24Name { get; set; }
        VarTypes VarType { get; set; }
        int Address { get; set; }
        MeasureTypes MeasureType { get; set; }
        MeasureSubTypes MeasureSubType { get; set; }
        MeasureRanges MeasureRange { get; set; }
    }
}
