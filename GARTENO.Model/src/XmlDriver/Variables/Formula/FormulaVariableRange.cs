/*
 * Value width of a formula variable. 0 means Autodetect, followed by signed and unsigned 8-bit and
 * 16-bit choices.
 */
namespace GARTENO.Model.XmlDriver.Variables.Formula
{
    public enum FormulaVariableRange
    {
        Autodetect = 0,
        Signed8 = 1,
        Unsigned8 = 2,
        Signed16 = 3,
        Unsigned16 = 4
    }
}
