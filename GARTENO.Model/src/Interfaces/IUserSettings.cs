/*
 * Change-tracked user settings for a configuration: name and password with protection flags,
 * active channel count, behaviour after the configuration phase and on bus fault, two mux cycle
 * lists with delays, and two Em24 channel names.
 */
using System.Collections.Generic;
using GARTENO.Model.Serialization;

namespace GARTENO.Model.Interfaces
{
    public interface IUserSettings : IChangesTracker
    {
        string ConfigurationName { get; set; }

        string ConfigurationPassword { get; set; }
        /// <summary>
        /// This property is get-only, so the extensions reset and copy the flags in place rather
        /// than replacing them.
        /// </summary>
        IPasswordProtectionFlags PasswordFlags { get; }

        int NumActiveChannels { get; set; }
        bool ResetModbusDataAfterCfgPhase { get; set; }
        bool KeepForcedOutputsAfterCfgPhase { get; set; }

        bool ClearOutputsWhenBusFaulty { get; set; }
        int BusFaultyTimeout { get; set; }

        IList<IMuxCycleEntry> MuxCycleValues { get; set; }
        int MuxValueDelay { get; set; }

        IList<IMuxCycleEntry> Em24MuxCycleValues { get; set; }
        int Em24MuxValueDelay { get; set; }

        string Em24DmdSyncChannel { get; set; }
        string Em24CounterResetChannel { get; set; }
    }
}
