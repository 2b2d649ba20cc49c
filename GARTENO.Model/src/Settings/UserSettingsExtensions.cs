/*
 * Extension methods that set user settings and password flags to factory values or copy them from
 * another instance, plus a helper that cuts strings to a maximum length. Reset and CopyFrom on
 * settings call the matching flag methods for PasswordFlags, so the flags are updated in place
 * rather than replaced. Both ignore null arguments, and CopyFrom also does nothing when source and
 * target are the same object.
 */
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.Passwords;

namespace GARTENO.Model.Settings
{
    public static class UserSettingsExtensions
    {
        // Extension methods to reset well-defined structures

        public static void Reset(this IUserSettings settings)
        {
            if (settings == null) { return; }

            // this defines the factory settings
            settings.ConfigurationName                  = string.Empty;
            settings.ConfigurationPassword              = string.Empty;
            // If PasswordFlags is null, the flags Reset below returns without change, so this call
            // does not throw.
            settings.PasswordFlags.Reset();
            settings.NumActiveChannels                  = 128;
            settings.ResetModbusAndOutputsAfterCfgPhase = true;
            settings.ClearOutputsWhenBusFaulty          = false;
            settings.BusFaultyTimeout                   = 30;

            settings.MuxValueDelay              = 0;
            // Each Reset builds new lists holding one Range entry, so lists from earlier settings
            // are not reused.
            settings.MuxCycleValues             = new System.Collections.Generic.List<Interfaces.MuxCycleEntry.IMuxCycleEntry> {
                new MuxCycleEntry.DefaultMuxCycleEntry() { Type = MuxCycleEntry.MuxCycleType.Range }
            };

            settings.Em24MuxValueDelay          = 0;
            settings.Em24MuxCycleValues         = new System.Collections.Generic.List<Interfaces.MuxCycleEntry.IMuxCycleEntry> {
                new MuxCycleEntry.Em24MuxCycleEntry() { Type = MuxCycleEntry.MuxCycleType.Range }
            };
            // Both Em24 channel references are cleared to null.
            settings.Em24DmdSyncChannel         = null;
            settings.Em24CounterResetChannel    = null;
        }

        public static void CopyFrom(this IUserSettings settings, IUserSettings otherSettings)
        {
            if (settings == null || otherSettings == null) { return; }
            if (ReferenceEquals(settings, otherSettings)) { return; }

            settings.ConfigurationName                  = otherSettings.ConfigurationName;
            settings.ConfigurationPassword              = otherSettings.ConfigurationPassword;
            settings.PasswordFlags.CopyFrom(otherSettings.PasswordFlags);
            settings.NumActiveChannels                  = otherSettings.NumActiveChannels;
            settings.ResetModbusAndOutputsAfterCfgPhase = otherSettings.ResetModbusAndOutputsAfterCfgPhase;
            settings.ClearOutputsWhenBusFaulty          = otherSettings.ClearOutputsWhenBusFaulty;
            settings.BusFaultyTimeout                   = otherSettings.BusFaultyTimeout;

            // The mux cycle lists are assigned as returned by otherSettings, not rebuilt entry by
            // entry, whereas PasswordFlags above is copied field by field into the existing
            // object.
            settings.MuxCycleValues                     = otherSettings.MuxCycleValues;
            settings.Em24MuxCycleValues                 = otherSettings.Em24MuxCycleValues;
            settings.MuxValueDelay                      = otherSettings.MuxValueDelay;
            settings.Em24MuxValueDelay                  = otherSettings.Em24MuxValueDelay;
            settings.Em24DmdSyncChannel                 = otherSettings.Em24DmdSyncChannel;
            settings.Em24CounterResetChannel            = otherSettings.Em24CounterResetChannel;
        }

        public static void Reset(this IPasswordProtectionFlags flags)
        {
            if (flags == null) { return; }

            flags.OverwriteCfgInController  = false;
            flags.ReadCfgFromController     = false;
            flags.ReadCfgFromFile           = false;
        }

        public static void CopyFrom(this IPasswordProtectionFlags flags, IPasswordProtectionFlags otherFlags)
        {
            if (flags == null || otherFlags == null) { return; }
            if (ReferenceEquals(flags, otherFlags)) { return; }

            flags.OverwriteCfgInController  = otherFlags.OverwriteCfgInController;
            flags.ReadCfgFromController     = otherFlags.ReadCfgFromController;
            flags.ReadCfgFromFile           = otherFlags.ReadCfgFromFile;
        }

        /// <summary>
        /// Returns the first lenght characters when str is at least that long, else str unchanged;
        /// null gives null because null &gt;= lenght is false. For example "Garden" with 4 gives
        /// "Gard" and "Abc" with 4 gives "Abc". A negative lenght makes Substring throw.
        /// </summary>
        public static string LimitLength(this string str, int lenght)
        {
            return str?.Length >= lenght ? str.Substring(0, lenght) : str;
        }
    }
}
