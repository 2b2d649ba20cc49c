/*
 * Firmware major, minor and build numbers plus a serial number, all settable.
 */
using System;

namespace GARTENO.Model.Interfaces
{
    public interface IFirmwareVersionInfo
    {
        Int32 Major { get; set; }
        Int32 Minor { get; set; }
        Int32 Build { get; set; }
        String SerialNumber { get; set; }
    }
}
