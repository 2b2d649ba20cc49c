/*
 * Holds a device's switch settings for the wizard: a letter that selects a channel count, a Modbus
 * address and a flag that clears outputs. Each setter skips equal values and raises change
 * notification, and changing the letter also notifies the derived channel count. On construction
 * the model subscribes to the reset-wizard message, and each such message returns all three
 * settings to their defaults on the application's dispatcher thread.
 */
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;
using IXRITOR.Messages;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.WizardPanel.Commands;
using System;
using System.Windows;

namespace GARTENO.UI.Controls.Panels.WizardPanel.G34900000
{
    public class G34900000_ViewModel : GARTENO.UI.Base.ViewModelBase
    {
        #region Members
        /// <summary>
        /// 'P' matches the reset default and maps to 128 channels.
        /// </summary>
        private char _selectedLetter = 'P';
        private int _modbusAddress = DefaultModbusAddress;
        private bool _clearOutputs;

        /// <summary>
        /// The address a reset wizard shows, the model's default Modbus address.
        /// </summary>
        private const int DefaultModbusAddress = GARTENO.Model.Rs485.Rs485Settings.DefaultValues.ModbusAddress;
        #endregion // Members

        #region Constructors

        public G34900000_ViewModel()
        {
            SubscribeMessages();
        }

        #endregion // Constructors

        #region Properties
         
        public char SelectedLetter
        {
            get
            {return _selectedLetter;}
            set
            { 
                if (_selectedLetter == value) { return;}
                SetProperty(ref _selectedLetter, value);
                // NumChannels has no field of its own, so bindings refresh it only through this
                // extra notification.
                OnPropertyChanged(nameof(NumChannels));
            }
         }

        public int NumChannels => ToNumChannels(SelectedLetter);

        /// <summary>
        /// The Modbus address set on the device's switches.
        /// </summary>
        public int ModbusAddress
        {
            get { return _modbusAddress; }
            set
            {
                if (_modbusAddress == value) { return; }
                SetProperty(ref _modbusAddress, value);
            }
        }

        /// <summary>
        /// The maintain / clear outputs switch: true clears the outputs.
        /// </summary>
        public bool ClearOutputs
        {
            get { return _clearOutputs; }
            set
            {
                if (_clearOutputs == value) { return; }
                SetProperty(ref _clearOutputs, value);
            }
        }

        /// <summary>
        /// The number of channels a switch letter selects; the rotary switch uses the same letters.
        /// </summary>
        public static int ToNumChannels(char letter)
        {
                // Letters outside the table, lowercase ones included, fall into the default case
                // and give 128, the same as 'P'; for example 'C' gives 24.
                return letter switch
                {
                    'A' => 8,
                    'B' => 16,
                    'C' => 24,
                    'D' => 32,
                    'E' => 40,
                    'F' => 48,
                    'G' => 56,
                    'H' => 64,
                    'L' => 96,
                    'P' => 128,
                    _ => 128
                };
        }

        #endregion // Properties
        #region Private Helpers
        /// <summary>
        /// Goes through the property setters so that bound views are notified of each value that
        /// actually changes.
        /// </summary>
        private void Reset()
        {
            SelectedLetter = 'P';
            ModbusAddress = DefaultModbusAddress;
            ClearOutputs = false;
        }

        #endregion // Private Helpers
        #region Message Handling
        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe((IMessageArgs msgArgs) => OnResetWizardMsg(msgArgs),
                new ResetWizardMessage().SystemName,
                BaseMessageFilter.FilterRules.Match,
                MessagePriority.High);
        }

        private void OnResetWizardMsg(IMessageArgs msgArgs)
        {
            // Messages of any other type are ignored.
            if (msgArgs?.Message is not ResetWizardMessage) {return;}
            // Invoke runs the reset synchronously on the application's dispatcher thread, where
            // the property change notifications are raised.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Reset();
            });
        }
        #endregion // Message Handling
    }
}
