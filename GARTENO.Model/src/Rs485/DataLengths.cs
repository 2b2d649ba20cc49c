/*
 * Serial data lengths. Each value is the bit count, either 8 or 7.
 */
namespace GARTENO.Model.Rs485
{
    public enum DataLengths
    {
        EightBits = 8,
        SevenBits = 7
    }
}
