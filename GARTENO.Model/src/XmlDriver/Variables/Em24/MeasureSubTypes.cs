/*
 * Em24 measurement sub-types, numbered implicitly from None at 0. Inserting a member shifts the
 * value of every member after it.
 */
namespace GARTENO.Model.XmlDriver.Variables.Em24
{
    public enum MeasureSubTypes
    {
        None = 0,
        Sys,
        SysDmd,
        SysN,
        L1L2,
        L2L3,
        L3L1,
        L1,
        L2,
        L3,
        T1,
        T2,
        TOT_plus,
        TOT_minus,
        One,
        Two,
        Three,
        Hour
    }
}
