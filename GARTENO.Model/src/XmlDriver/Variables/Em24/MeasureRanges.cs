/*
 * Power-of-ten scales from one billion down to one. Higher numeric values mean smaller ranges, and
 * None is 0.
 */
namespace GARTENO.Model.XmlDriver.Variables.Em24
{
    public enum MeasureRanges
    {
        None = 0,
        OneBillion = 1,
        OneHundredMillions = 2,
        TenMillions = 3,
        OneMillion = 4,
        OneHundredThousand = 5,
        TenThousand = 6,
        OneThousand = 7,
        OneHundred = 8,
        Ten = 9,
        One = 10
    }
}
