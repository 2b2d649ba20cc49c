/*
 * Parity choices for serial settings. None is 0, so it is the type's default value.
 */
namespace GARTENO.Model.Rs485
{
    public enum Parities
    {
        None = 0,
        Odd = 1,
        Even = 2
    }
}
