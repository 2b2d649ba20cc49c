/*
 * Holds the editable user configuration (name, password, channel and bus-fault options, and two
 * mux cycle lists with their delays and channels) and records whether any of it was edited. Every
 * setter except PasswordFlags goes through SetProperty from PropertySetterBase, whose change hook
 * in ChangesTrackerBase sets HasChanges only when a value actually differs. The two list setters
 * first compare contents with IsEquivalentTo, so assigning a list that holds the same items in any
 * order is ignored. The constructor creates the flags object, calls Reset and then clears
 * HasChanges, so a new instance starts unchanged.
 */
namespace GARTENO.Model.Settings
{
    #region references

    using System.Collections.Generic;
    using Interfaces.MuxCycleEntry;
    using Interfaces.Passwords;
    using Passwords;
    using Utils;
    using Interfaces.Settings;

    #endregion

    public class UserSettings : ChangesTrackerBase, IUserSettings
    {
        #region Constants and Fields

        /// <summary>
        /// Length limit handed to LimitLength by the name and password setters only; the Em24
        /// channel strings are stored without it.
        /// </summary>
        public const int MaxStringLenght = 16;

        private string _configurationName;

        private string _configurationPassword;

        private int _numActiveChannels;

        private bool _resetModbusAndOutputsAfterCfgPhase;

        private bool _clearOutputsWhenBusFaulty;

        private int _busFaultyTimeout;

        private IList<IMuxCycleEntry> _muxCycleValues;

        private int _muxValueDelay;

        private IList<IMuxCycleEntry> _em24MuxCycleValues;

        private int _em24MuxValueDelay;

        private string _em24dmdSyncChannel;

        private string _em24CounterResetChannel;

        #endregion

        #region static members

        /// <summary>
        /// Grouped default constants; as const values they are copied into any code that references
        /// them when that code is compiled, so changing one needs those users to be rebuilt.
        /// </summary>
        public static class DefaultValues
        {
            #region Constants and Fields

            public const int NumActiveChannels = 128;

            public const bool ResetModbusAndOutputsAfterCfgPhase = true;

            public const bool ClearOutputsWhenBusFaulty = false;

            public const int BusFaultyTimeout = 30;

            public const int MuxValueDelay = 0;

            public const int Em24MuxValueDelay = 0;

            public static class PasswordFlags
            {
                public const bool OverwriteCfgInController = false;

                public const bool ReadCfgFromController = false;

                public const bool ReadCfgFromFile = false;
            }

            #endregion
        }

        #endregion

        #region IConfigurationInfo Members

        public string ConfigurationName
        {
            get
            {
                return _configurationName;
            }
            set
            {
                // SetProperty compares the limited value, not the raw input, with the stored one,
                // so assigning a string whose limited form equals the current value leaves
                // HasChanges untouched.
                string val = value.LimitLength( MaxStringLenght );
                SetProperty( ref _configurationName, val );
            }
        }

        public string ConfigurationPassword
        {
            get
            {
                return _configurationPassword;
            }
            set
            {
                string val = value.LimitLength( MaxStringLenght );
                SetProperty( ref _configurationPassword, val );
            }
        }

        /// <summary>
        /// Plain auto-property outside SetProperty, so replacing the flags object does not set
        /// HasChanges through this class.
        /// </summary>
        public IPasswordProtectionFlags PasswordFlags { get; set; }
        #endregion

        #region IFwCfgExtraOptions Members

        public int NumActiveChannels
        {
            get
            {
                return _numActiveChannels;
            }
            set
            {
                SetProperty( ref _numActiveChannels, value );
            }
        }

        public bool ResetModbusAndOutputsAfterCfgPhase
        {
            get
            {
                return _resetModbusAndOutputsAfterCfgPhase;
            }

            set
            {
                SetProperty( ref _resetModbusAndOutputsAfterCfgPhase, value );
            }
        }

        public bool ClearOutputsWhenBusFaulty
        {
            get
            {
                return _clearOutputsWhenBusFaulty;
            }
            set
            {
                SetProperty( ref _clearOutputsWhenBusFaulty, value );
            }
        }

        public int BusFaultyTimeout
        {
            get
            {
                return _busFaultyTimeout;
            }

            set
            {
                SetProperty( ref _busFaultyTimeout, value );
            }
        }
        #endregion

        #region Mux values

        public IList<IMuxCycleEntry> MuxCycleValues
        {
            get
            {
                return _muxCycleValues;
            }

            set
            {
                // Content check before SetProperty, which would otherwise compare list references
                // with the default comparer and flag every new list object. Example: stored {a,
                // b}, new {b, a}: each item occurs once in both, so the setter returns, HasChanges
                // stays as it was and the stored order a, b is kept.
                if ( _muxCycleValues.IsEquivalentTo( value ) )
                    return;

                SetProperty( ref _muxCycleValues, value );
            }
        }

        public int MuxValueDelay
        {
            get
            {
                return _muxValueDelay;
            }

            set
            {
                SetProperty( ref _muxValueDelay, value );
            }
        }
        #endregion

        #region Em24 config

        public IList<IMuxCycleEntry> Em24MuxCycleValues
        {
            get
            {
                return _em24MuxCycleValues;
            }

            set
            {
                // Same content check as MuxCycleValues; a null stored list against a non-null
                // value, or the reverse, counts as different and is stored.
                if ( _em24MuxCycleValues.IsEquivalentTo( value ) )
                    return;

                SetProperty( ref _em24MuxCycleValues, value );
            }
        }

        public int Em24MuxValueDelay
        {
            get
            {
                return _em24MuxValueDelay;
            }

            set
            {
                SetProperty( ref _em24MuxValueDelay, value );
            }
        }

        public string Em24DmdSyncChannel
        {
            get
            {
                return _em24dmdSyncChannel;
            }

            set
            {
                SetProperty( ref _em24dmdSyncChannel, value );
            }
        }

        public string Em24CounterResetChannel
        {
            get
            {
                return _em24CounterResetChannel;
            }

            set
            {
                SetProperty( ref _em24CounterResetChannel, value );
            }
        }
        #endregion

        public UserSettings()
        {
            PasswordFlags = new PasswordProtectionFlags();
            // Called after PasswordFlags is created; ResetChangesFlag comes last so any setter
            // calls made during Reset do not leave the new object marked as changed.
            this.Reset();
            ResetChangesFlag();
        }
    }
}
