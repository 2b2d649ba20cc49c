/*
 * Stop-bit counts. Each value equals its count, and default 0 names no member.
 */
namespace GARTENO.Model.Rs485
{
    public enum StopBits
    {
        One = 1,
        Two = 2
    }
}
