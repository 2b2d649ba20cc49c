/*
 * Flags selecting raw values, converted values or both. Both is 3, the two bits combined.
 */
#region using

using System;

#endregion

namespace GARTENO.Model.XmlDriver.Variables
{
    [Flags]
    public enum VarModes
    {
        None = 0x00,
        Raw = 0x01,
        Converted = 0x02,
        Both = Raw | Converted
    }
}
