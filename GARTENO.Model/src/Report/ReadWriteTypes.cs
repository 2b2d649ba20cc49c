/*
 * Access flags. Bits 0–1 hold the read or write kind and bits 8–10 hold further write cases, and
 * values combine bitwise.
 */
#region using

using System;

#endregion

namespace GARTENO.Model.Report
{
    [Flags]
    public enum ReadWriteTypes
    {
        ReadOnly = 1,
        ReadWrite = 1 << 1,

        WriteRemapped = 1 << 8,
        WritePartiallyAllowed = 1 << 9,
        WriteNotAllowed = 1 << 10
    }
}
