/*
 * Holds the pass-key register address and its on and off values as static 16-bit fields.
 */
using System;

namespace GARTENO.Device.SD2GARTENO24.Modbus
{
    internal static class Addresses
    {
        internal static UInt16 PassKey = 0x0A00;
    }

    internal static class Values
    {
        internal static UInt16 PassKeyOn = 0x4347;
        internal static UInt16 PassKeyOff = 0x0000;

    }
}
