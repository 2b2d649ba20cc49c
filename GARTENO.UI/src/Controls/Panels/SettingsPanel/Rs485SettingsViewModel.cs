/*
 * Holds the RS-485 serial and Modbus settings as bindable properties for the settings panel, and
 * converts them to and from the model. Each setter skips SetProperty when the value is unchanged.
 * ConvertFromModel fills this object from a model through CopyFrom, and ConvertToModel builds a
 * fresh Rs485Settings from this object the same way.
 */
using IXRITOR.Messages;
using GARTENO.Localization;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Rs485;
using GARTENO.Model.Utils;
using GARTENO.UI.Interfaces.Settings;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace GARTENO.UI.Controls.Panels.SettingsPanel
{
    /// <summary>
    /// Change tracking and notification come from BindableChangesTrackerBase through SetProperty.
    /// </summary>
    internal class Rs485SettingsViewModel : BindableChangesTrackerBase, IRs485SettingsUI
    {
        private string _comPort;
        private int _modbusAddress;
        private BaudRates _baudRate;
        private DataLengths _dataLength;
        private Parities _parity;
        private StopBits _stopBit;

        public string ComPort
        {
            get => _comPort;
            set
            {
                // Ordinal comparison is case-sensitive, so "com3" replacing "COM3" still counts as
                // a change, while two nulls compare equal and return early.
                if (String.Equals(_comPort, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _comPort, value);
            }
        }

        public int ModbusAddress
        {
            get => _modbusAddress;
            set
            {
                // The early return keeps an unchanged value from reaching SetProperty, and the
                // remaining setters use the same guard.
                if (_modbusAddress == value)
                    return;
                SetProperty(ref _modbusAddress, value);
            }
        }

        public BaudRates BaudRate
        {
            get => _baudRate;
            set
            {
                if (_baudRate == value)
                    return;
                SetProperty(ref _baudRate, value);
            }
        }

        public DataLengths DataLength
        {
            get => _dataLength;
            set
            {
                if (_dataLength == value)
                    return;
                SetProperty(ref _dataLength, value);
            }
        }

        public Parities Parity
        {
            get => _parity;
            set
            {
                if (_parity == value)
                    return;
                SetProperty(ref _parity, value);
            }
        }

        public StopBits StopBit
        {
            get => _stopBit;
            set
            {
                if (_stopBit == value)
                    return;
                SetProperty(ref _stopBit, value);
            }
        }

        public void ConvertFromModel(IRs485Settings settings)
        {
            this.CopyFrom(settings);
        }

        public IRs485Settings ConvertToModel()
        {
            // A new instance is built on every call, so each caller gets its own object rather
            // than this view model.
            var model = new Rs485Settings();
            model.CopyFrom(this);
            return model;
        }
    }
}
