/*
 * Extension methods that put an IUserSettings and its password flags back to fixed defaults or
 * overwrite them field by field from another instance, plus a string truncation helper. The
 * settings overloads of Reset and CopyFrom pass the nested flags to the flag overloads in this
 * class, because PasswordFlags has only a getter and must be changed in place. Every method
 * returns without doing anything when a needed argument is null. The copy methods also stop when
 * both arguments are the same instance.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces;
using GARTENO.Model.MuxCycleEntry;

namespace GARTENO.Model.Configuration
{
    public static class UserSettingsExtensions
    {
        public static void Reset(this IUserSettings settings)
        {
            if (settings == null)
                return;

            settings.ConfigurationName = string.Empty;

            settings.ConfigurationPassword = string.Empty;
            // Resolves to the flag overload of Reset below, which clears all three protection
            // flags on the existing flags object.
            settings.PasswordFlags.Reset();

            settings.NumActiveChannels = 128;
            settings.ResetModbusDataAfterCfgPhase = false;
            settings.KeepForcedOutputsAfterCfgPhase = false;

            settings.ClearOutputsWhenBusFaulty = false;
            settings.BusFaultyTimeout = 30;

            settings.MuxValueDelay = 0;
            // Each mux list is replaced by a new list holding one entry of type Range, so after
            // Reset neither list is empty.
            settings.MuxCycleValues = new List<IMuxCycleEntry>() {new DefaultMuxCycleEntry {Type = MuxCycleType.Range}};
            settings.Em24MuxValueDelay = 0;
            settings.Em24MuxCycleValues = new List<IMuxCycleEntry>() {new Em24MuxCycleEntry {Type = MuxCycleType.Range}};

            settings.Em24DmdSyncChannel = null;
            settings.Em24CounterResetChannel = null;
        }

        public static void CopyFrom(this IUserSettings settings, IUserSettings otherSettings)
        {
            if (settings == null || otherSettings == null)
                return;

            // With interface operands this is a reference comparison, so copying an instance onto
            // itself is skipped.
            if (settings == otherSettings)
                return;

            settings.ConfigurationName = otherSettings.ConfigurationName;

            settings.ConfigurationPassword = otherSettings.ConfigurationPassword;
            settings.PasswordFlags.CopyFrom(otherSettings.PasswordFlags);

            settings.NumActiveChannels = otherSettings.NumActiveChannels;
            settings.ResetModbusDataAfterCfgPhase = otherSettings.ResetModbusDataAfterCfgPhase;
            settings.KeepForcedOutputsAfterCfgPhase = otherSettings.KeepForcedOutputsAfterCfgPhase;

            settings.ClearOutputsWhenBusFaulty = otherSettings.ClearOutputsWhenBusFaulty;
            settings.BusFaultyTimeout = otherSettings.BusFaultyTimeout;

            // The lists are assigned through the setters, and this method clones no entries.
            settings.MuxCycleValues = otherSettings.MuxCycleValues;
            settings.Em24MuxCycleValues = otherSettings.Em24MuxCycleValues;

            settings.MuxValueDelay = otherSettings.MuxValueDelay;
            settings.Em24MuxValueDelay = otherSettings.Em24MuxValueDelay;

            settings.Em24DmdSyncChannel = otherSettings.Em24DmdSyncChannel;
            settings.Em24CounterResetChannel = otherSettings.Em24CounterResetChannel;
        }

        public static void Reset(this IPasswordProtectionFlags flags)
        {
            if (flags == null)
                return;

            flags.OverwriteCfgInController = false;
            flags.ReadCfgFromController = false;
            flags.ReadCfgFromFile = false;
        }

        public static void CopyFrom(this IPasswordProtectionFlags flags, IPasswordProtectionFlags otherFlags)
        {
            if (flags == null || otherFlags == null)
                return;

            if (flags == otherFlags)
                return;

            flags.OverwriteCfgInController = otherFlags.OverwriteCfgInController;
            flags.ReadCfgFromController = otherFlags.ReadCfgFromController;
            flags.ReadCfgFromFile = otherFlags.ReadCfgFromFile;
        }

        public static string LimitLength(this string str, int lenght)
        {
            if (str == null)
                return null;

            // A length equal to the limit also takes this branch and yields the same text; for
            // example "abcdef" with 4 gives "abcd", while "abc" with 4 falls through unchanged.
            if (str.Length >= lenght)
                return str.Substring(0, lenght);

            return str;
        }
    }
}
