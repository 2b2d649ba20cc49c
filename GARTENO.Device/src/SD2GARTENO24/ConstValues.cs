/*
 * Static pass-key register address, with separate on and off values for that register.
 */
namespace GARTENO.Device.SD2GARTENO24
{
    internal static class Address
    {
        internal static ushort PassKey = 0x0A00;
    }

    internal static class Value
    {
        internal static ushort PassKeyOn = 0x4347;
        internal static ushort PassKeyOff = 0x0000;
    }
}
