/*
 * Holds a configuration's user settings, and every setter except PasswordFlags passes through
 * SetProperty from ChangesTrackerBase. The name and the password go through LimitLength with a
 * limit of 16 before they are stored. The two mux cycle lists are replaced only when
 * IsEquivalentTo finds different contents. The constructor creates the password flags object,
 * calls Reset and then ResetChangesFlag, so a new instance starts with its changes flag cleared.
 * DefaultValues collects the constants used as starting values.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Utils;
using System.Collections.Generic;

namespace GARTENO.Model.Configuration
{
    /// <inheritdoc cref="IUserSettings"/>
    public class UserSettings : ChangesTrackerBase, IUserSettings
    {
        /// <summary>
        /// Maximum string-size of most text entries
        /// </summary>
        public const int MaxStringLenght = 16;
        /// <summary>
        /// Default values used for initialization of settings.
        /// </summary>
        public static class DefaultValues
        {
            /// <summary>
            /// Each constant names the property it starts: 128 active channels, a bus fault timeout
            /// of 30, both mux value delays at 0, and the cycle-phase and bus-fault switches off.
            /// </summary>
            public const int NumActiveChannels = 128;
            public const bool ResetModbusDataAfterCfgPhase = false;
            public const bool KeepForcedOutputsAfterCfgPhase = false;
            public const bool ClearOutputsWhenBusFaulty = false;
            public const int BusFaultyTimeout = 30;
            public const int MuxValueDelay = 0;
            public const int Em24MuxValueDelay = 0;

            /// <summary>
            /// Starting values for the three PasswordProtectionFlags properties, all false.
            /// </summary>
            public static class PasswordFlags
            {
                public const bool OverwriteCfgInController = false;
                public const bool ReadCfgFromController = false;
                public const bool ReadCfgFromFile = false;
            }
        }

        /// <inheritdoc cref="IUserSettings.ConfigurationName"/>
        public string ConfigurationName
        {
            get => _configurationName;
            // MaxStringLenght is 16, so LimitLength bounds the name's length with that limit
            // before SetProperty compares it.
            set => SetProperty(ref _configurationName, value.LimitLength(MaxStringLenght));
        }
        private string _configurationName;

        /// <inheritdoc cref="IUserSettings.ConfigurationPassword"/>
        public string ConfigurationPassword
        {
            get => _configurationPassword;
            // The password gets the same limit of 16 through LimitLength as the name.
            set => SetProperty(ref _configurationPassword, value.LimitLength(MaxStringLenght));
        }
        private string _configurationPassword;
        /// <summary>
        /// Plain auto-property outside SetProperty: replacing the flags object, or changing a flag
        /// on it, goes through no change tracking in this class.
        /// </summary>
        public IPasswordProtectionFlags PasswordFlags { get; set; }

        /// <inheritdoc cref="IUserSettings.NumActiveChannels"/>
        public int NumActiveChannels
        {
            get => _numActiveChannels;
            set => SetProperty(ref _numActiveChannels, value);
        }
        private int _numActiveChannels;

        /// <inheritdoc cref="IUserSettings.ResetModbusDataAfterCfgPhase"/>
        public bool ResetModbusDataAfterCfgPhase
        {
            get => _resetModbusDataAfterCfgPhase;
            set => SetProperty(ref _resetModbusDataAfterCfgPhase, value);
        }
        private bool _resetModbusDataAfterCfgPhase;

        /// <inheritdoc cref="IUserSettings.KeepForcedOutputsAfterCfgPhase"/>
        public bool KeepForcedOutputsAfterCfgPhase
        {
            get => _keepForcedOutputsAfterCfgPhase;
            set => SetProperty(ref _keepForcedOutputsAfterCfgPhase, value);
        }
        private bool _keepForcedOutputsAfterCfgPhase;

        /// <inheritdoc cref="IUserSettings.ClearOutputsWhenBusFaulty"/>
        public bool ClearOutputsWhenBusFaulty
        {
            get => _clearOutputsWhenBusFaulty;
            set => SetProperty(ref _clearOutputsWhenBusFaulty, value);
        }
        private bool _clearOutputsWhenBusFaulty;

        /// <inheritdoc cref="IUserSettings.BusFaultyTimeout"/>
        public int BusFaultyTimeout
        {
            get => _busFaultyTimeout;
            set => SetProperty(ref _busFaultyTimeout, value);
        }
        private int _busFaultyTimeout;

        /// <inheritdoc cref="IUserSettings.MuxCycleValues"/>
        public IList<IMuxCycleEntry> MuxCycleValues
        {
            get => _muxCycleValues;
            set
            {
                // Compared by content first: assigning another list with equivalent entries keeps
                // the current instance and skips SetProperty, so no change is recorded.
                if (_muxCycleValues.IsEquivalentTo(value))
                {
                    return;
                }
                SetProperty(ref _muxCycleValues, value);
            }
        }
        private IList<IMuxCycleEntry> _muxCycleValues;

        /// <inheritdoc cref="IUserSettings.MuxValueDelay"/>
        public int MuxValueDelay
        {
            get => _muxValueDelay;
            set => SetProperty(ref _muxValueDelay, value);
        }
        private int _muxValueDelay;

        /// <inheritdoc cref="IUserSettings.Em24MuxCycleValues"/>
        public IList<IMuxCycleEntry> Em24MuxCycleValues
        {
            get => _em24MuxCycleValues;
            set
            {
                // Same content check as MuxCycleValues, applied to the Em24 list.
                if (_em24MuxCycleValues.IsEquivalentTo(value))
                {
                    return;
                }
                SetProperty(ref _em24MuxCycleValues, value);
            }
        }
        private IList<IMuxCycleEntry> _em24MuxCycleValues;
        /// <inheritdoc cref="IUserSettings.Em24MuxValueDelay"/>
        public int Em24MuxValueDelay
        {
            get => _em24MuxValueDelay;
            set => SetProperty(ref _em24MuxValueDelay, value);
        }
        private int _em24MuxValueDelay;

        /// <inheritdoc cref="IUserSettings.Em24DmdSyncChannel"/>
        public string Em24DmdSyncChannel
        {
            get => _em24dmdSyncChannel;
            // Unlike the name and the password, the channel strings are stored without a length
            // limit.
            set => SetProperty(ref _em24dmdSyncChannel, value);
        }
        private string _em24dmdSyncChannel;

        /// <inheritdoc cref="IUserSettings.Em24CounterResetChannel"/>
        public string Em24CounterResetChannel
        {
            get => _em24CounterResetChannel;
            set => SetProperty(ref _em24CounterResetChannel, value);
        }
        private string _em24CounterResetChannel;

        public UserSettings()
        {
            // PasswordFlags already exists before Reset runs.
            PasswordFlags = new PasswordProtectionFlags();

            this.Reset();
            // Runs after Reset so the values assigned during construction do not leave the
            // instance marked as changed.
            ResetChangesFlag();
        }
    }
}
