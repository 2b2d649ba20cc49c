/*
 * Adds formula fields to the base variable: a name, a protocol, a mux value, a unit, and two
 * measure ranges, one raw and one converted.
 */
using GARTENO.Model.XmlDriver.Variables.Formula;

namespace GARTENO.Model.Interfaces.XmlDriver {
    public interface IFormulaVariable : IBaseVariable {
        string VarName { get; set; }
        string Protocol { get; set; }
        int MuxValue { get; set; }
        string MeasureUnit { get; set; }
        FormulaVariableRange RawMeasureRange { get; set; }
        FormulaVariableRange ConvertedMeasureRange { get; set; }
    }
}
