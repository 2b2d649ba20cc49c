/*
 * Keeps the user settings editable in the settings panel: configuration name and password, channel
 * count, bus-fault behaviour, the two mux cycle lists with their delays, and the EM24 channel
 * names. ConvertFromModel fills the properties from an IUserSettings through CopyFrom, and
 * ConvertToModel copies them back into a new UserSettings. Each property has a plain backing field
 * and hands a changed value to SetProperty from BindableChangesTrackerBase. Only the password
 * flags live in a separate view model object.
 */
using System;
using System.Collections.Generic;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Settings;
using GARTENO.Model.Utils;
using GARTENO.UI.Interfaces.Settings;

namespace GARTENO.UI.Controls.Panels.SettingsPanel
{
    /// <summary>
    /// View model for the user settings. Each setter returns early on an equal value, so a change
    /// notice (and HasChanges) follows only a real change. The password flags are edited in place.
    /// </summary>
    internal class UserSettingsViewModel : BindableChangesTrackerBase, IUserSettingsUI
    {
        /// <summary>
        /// Until ConvertFromModel runs, the fields hold their defaults (null strings and lists, 0,
        /// false), so bindings read these first.
        /// </summary>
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
        private string _em24DmdSyncChannel;
        private string _em24CounterResetChannel;

        public string ConfigurationName
        {
            get => _configurationName;
            set
            {
                // Ordinal comparison: "Plant" and "plant" count as different and raise a change.
                // Null equals only null, so null and "" also differ.
                if (String.Equals(_configurationName, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _configurationName, value);
            }
        }

        public string ConfigurationPassword
        {
            get => _configurationPassword;
            set
            {
                if (String.Equals(_configurationPassword, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _configurationPassword, value);
            }
        }

        /// <summary>
        /// Get-only and created with the view model, so the reference never changes and bindings to
        /// the flags stay attached across ConvertFromModel.
        /// </summary>
        public IPasswordProtectionFlags PasswordFlags { get; } = new PasswordFlagsViewModel();

        public int NumActiveChannels
        {
            get => _numActiveChannels;
            set
            {
                // Any int is taken as it is; no range is enforced here for the channel count, nor
                // below for the delays and the timeout.
                if (_numActiveChannels == value)
                    return;
                SetProperty(ref _numActiveChannels, value);
            }
        }

        public bool ResetModbusAndOutputsAfterCfgPhase
        {
            get => _resetModbusAndOutputsAfterCfgPhase;
            set
            {
                if (_resetModbusAndOutputsAfterCfgPhase == value)
                    return;
                SetProperty(ref _resetModbusAndOutputsAfterCfgPhase, value);
            }
        }

        public bool ClearOutputsWhenBusFaulty
        {
            get => _clearOutputsWhenBusFaulty;
            set
            {
                if (_clearOutputsWhenBusFaulty == value)
                    return;
                SetProperty(ref _clearOutputsWhenBusFaulty, value);
            }
        }

        public int BusFaultyTimeout
        {
            get => _busFaultyTimeout;
            set
            {
                if (_busFaultyTimeout == value)
                    return;
                SetProperty(ref _busFaultyTimeout, value);
            }
        }

        public IList<IMuxCycleEntry> MuxCycleValues
        {
            get => _muxCycleValues;
            set
            {
                // The static Equals compares references unless the list type overrides Equals. A
                // new list holding the same entries therefore still counts as a change, while
                // adding to or editing the current list never reaches this setter.
                if (Equals(_muxCycleValues, value))
                    return;
                SetProperty(ref _muxCycleValues, value);
            }
        }

        public int MuxValueDelay
        {
            get => _muxValueDelay;
            set
            {
                if (_muxValueDelay == value)
                    return;
                SetProperty(ref _muxValueDelay, value);
            }
        }

        public IList<IMuxCycleEntry> Em24MuxCycleValues
        {
            get => _em24MuxCycleValues;
            set
            {
                if (Equals(_em24MuxCycleValues, value))
                    return;
                SetProperty(ref _em24MuxCycleValues, value);
            }
        }

        public int Em24MuxValueDelay
        {
            get => _em24MuxValueDelay;
            set
            {
                if (_em24MuxValueDelay == value)
                    return;
                SetProperty(ref _em24MuxValueDelay, value);
            }
        }

        public string Em24DmdSyncChannel
        {
            get => _em24DmdSyncChannel;
            set
            {
                // Same ordinal test as the name, so a null and an empty channel name count as
                // different values.
                if (String.Equals(_em24DmdSyncChannel, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _em24DmdSyncChannel, value);
            }
        }

        public string Em24CounterResetChannel
        {
            get => _em24CounterResetChannel;
            set
            {
                if (String.Equals(_em24CounterResetChannel, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _em24CounterResetChannel, value);
            }
        }

        /// <summary>
        /// Copies the model values into these properties through their setters; the flags are
        /// copied into the existing flags view model.
        /// </summary>
        public void ConvertFromModel(IUserSettings settings)
        {
            // Each setter ignores an equal value, so loading a model whose values match the
            // current ones raises no change notice for them.
            this.CopyFrom(settings);
        }

        /// <summary>
        /// Returns a new UserSettings instance on each call, so later edits here do not alter a
        /// model already handed out.
        /// </summary>
        public IUserSettings ConvertToModel()
        {
            var model = new UserSettings();
            model.CopyFrom(this);
            return model;
        }
    }
}
