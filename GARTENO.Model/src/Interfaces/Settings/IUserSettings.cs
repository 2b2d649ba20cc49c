/*
 * User-editable configuration settings: name and password with protection flags, the active
 * channel count, and the bus-fault behaviour and timeout. It also holds two parallel mux setups,
 * the default one and one for Em24, each with its own cycle list and value delay.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Passwords;

namespace GARTENO.Model.Interfaces.Settings {
    public interface IUserSettings : IChangesTracker {
        string ConfigurationName { get; set; }
        string ConfigurationPassword { get; set; }
        IPasswordProtectionFlags PasswordFlags { get; }
        int NumActiveChannels { get; set; }
        bool ResetModbusAndOutputsAfterCfgPhase { get; set; }
        bool ClearOutputsWhenBusFaulty { get; set; }
        int BusFaultyTimeout { get; set; }
        IList<IMuxCycleEntry> MuxCycleValues { get; set; }
        int MuxValueDelay { get; set; }
        IList<IMuxCycleEntry> Em24MuxCycleValues { get; set; }
        int Em24MuxValueDelay { get; set; }
        /// <summary>
        /// The Em24 sync and counter reset channels are held as strings, not as IChannelIdentifier.
        /// </summary>
        string Em24DmdSyncChannel { get; set; }
        string Em24CounterResetChannel { get; set; }
    }
}
