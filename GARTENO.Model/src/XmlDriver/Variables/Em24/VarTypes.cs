/*
 * Separates plain Em24 variables from counters, with None as the zero default.
 */
namespace GARTENO.Model.XmlDriver.Variables.Em24
{
    public enum VarTypes
    {
        None = 0,
        Variable,
        Counter
    }
}
