/*
 * Bit flags for information items. Each named item owns one bit from 0 to 8, None is 0, and All
 * sets all nine bits, which gives 511.
 */
#region using

using System;

#endregion

namespace GARTENO.Model.Messages.Info
{
    [Flags]
    public enum InfoFlags
    {
        None = 0,
        FirmwareVersion = 1 << 0,
        ConfigurationName = 1 << 1,
        PasswordFlags = 1 << 2,
        NumActiveChannels = 1 << 3,
        LastDownloadDate = 1 << 4,
        SoftwareVersion = 1 << 5,
        ConnectionInfo = 1 << 6,
        Rs485Diagnostics = 1 << 7,
        GartenoDiagnostics = 1 << 8,

        All = FirmwareVersion | ConfigurationName | PasswordFlags | NumActiveChannels | LastDownloadDate |
              SoftwareVersion | ConnectionInfo | Rs485Diagnostics | GartenoDiagnostics,
    }
}
