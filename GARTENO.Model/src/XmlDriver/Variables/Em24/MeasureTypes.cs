/*
 * Em24 measurement kinds, numbered implicitly from None at 0 through CNT at 12.
 */
namespace GARTENO.Model.XmlDriver.Variables.Em24
{
    public enum MeasureTypes
    {
        None = 0,
        V_star,
        V_triangle,
        A,
        W,
        VA,
        VAR,
        PF,
        Hz,
        Ph,
        Kwh,
        KVARh,
        CNT
    }
}
