/*
 * Holds the user-level configuration: name and password with their protection flags, channel
 * count, behavior after the configuration phase and on a bus fault, and two mux cycle lists, each
 * with its own delay.
 */
using System.Collections.Generic;
using GARTENO.Model.Serialization.V1.Settings;

namespace GARTENO.Model.Serialization.V1
{
    internal class UserSettingsSerializer
    {
        public string ConfigurationName { get; set; }
        public string ConfigurationPassword { get; set; }
        public PasswordProtectionFlagsSerializer PasswordFlags { get; set; }
        public int NumActiveChannels { get; set; }
        /// <summary>
        /// Nullable, so a file without this value reads as null rather than false;
        /// ResetModbusAndOutputsAfterCfgPhase below is a plain bool and cannot tell the two apart.
        /// </summary>
        public bool? ResetModbusDataAfterCfgPhase { get; set; }
        public bool? KeepForcedOutputsAfterCfgPhase { get; set; }
        public bool ResetModbusAndOutputsAfterCfgPhase { get; set; }
        public bool ClearOutputsWhenBusFaulty { get; set; }
        public int BusFaultyTimeout { get; set; }
        public IEnumerable<MuxCycleEntrySerializer> MuxCycleValues { get; set; }
        public int MuxValueDelay { get; set; }
        /// <summary>
        /// A second cycle list and delay, saved separately from MuxCycleValues and followed by two
        /// Em24 channel names held as plain strings.
        /// </summary>
        public IEnumerable<MuxCycleEntrySerializer> Em24MuxCycleValues { get; set; }
        public int Em24MuxValueDelay { get; set; }
        public string Em24DmdSyncChannel { get; set; }
        public string Em24CounterResetChannel { get; set; }
    }
}
