/*
 * Keeps the information panel in step with the connected device by turning bus messages into
 * bindable properties and driving an InfoThread poller. Connection-status messages update
 * ConnectionStatus, and the poller runs only while the panel is visible and the device is
 * connected. Each DeviceInfoMessage fills in only the sections flagged in its ValidInfo, then
 * clears those sections from the poller's RequiredInfo so later requests ask for what is still
 * missing. Config-info and program-version messages set the file path, file version and program
 * version. The two commands are created in the constructor before any handler is subscribed.
 */
using IXRITOR.Messages;
using GARTENO.Localization;
using static GARTENO.Localization.Keys.Windows.InfoPanel;
using GARTENO.Model;
using GARTENO.Model.GartenoDevice;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Messages.Device;
using GARTENO.Model.Messages.Info;
using GARTENO.Model.Settings;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.InfoPanel.Commands;
using GARTENO.UI.Controls.Panels.ReportPanel.LiveData;
using GARTENO.UI.Controls.Panels.SettingsPanel;
using System.Windows;

namespace GARTENO.UI.Controls.Panels.InfoPanel
{
    /// <summary>
    /// View model behind the information panel; it mirrors device and configuration info received
    /// as messages and drives the polling thread that requests that info.
    /// </summary>
    internal class InfoPanelViewModel : ViewModelBase
    {
        /// <summary>
        /// Each backing field below is written only through its property setter, and the setter
        /// returns early on an equal value so that no change notification goes out for repeated
        /// identical data.
        /// </summary>
        private string _programVersion;
        private string _fileVersion;
        /// <summary>
        /// Starts as the localized "not saved" text so the panel shows a meaningful path before any
        /// configuration info arrives.
        /// </summary>
        private string _filePath = (string)LocalInfo.FileNotSaved;
        private string _firmwareVersion;
        private string _serialNumber;
        private string _configurationName;
        private IPasswordProtectionFlags _passwordFlags;
        private int _numActiveChannels;
        private string _lastDownloadDate;
        private string _softwareVersion;
        private string _modbusSettings;
        private int _modbusAddress;
        private IRs485DiagnosticsInfo _rs485DiagInfo;
        private string _gartenoDiagnosticFlags;
        /// <summary>
        /// The single poller for this view model's lifetime; StartOrStopInfoUpdate switches it on
        /// and off, and UpdateDeviceInfo and the connection handler rewrite its RequiredInfo.
        /// </summary>
        private readonly InfoThread _infoThread = new InfoThread();
        private bool _panelIsVisible;
        /// <summary>
        /// Holds the enum's default value until the first connection message arrives, so
        /// DeviceIsConnected is false until then unless that default is Connected.
        /// </summary>
        private GartenoConnectionStatus _connectionStatus;
        private ResetStatisticsCommand _resetStatisticsCmd;
        private ShowLicenseCommand _showLicenseCmd;

        public InfoPanelViewModel()
        {
            // PasswordFlags and Rs485DiagInfo are filled in place by UpdateDeviceInfo, so they
            // must be non-null before the first device info message arrives.
            PasswordFlags = new PasswordFlagsViewModel();
            Rs485DiagInfo = new Rs485DiagnosticsViewModel();

            SetupGenericCommands();
            SetupLicenseCommands();
            // Subscribing last keeps messages from reaching the handlers before the commands and
            // child view models exist.
            SubscribeMessages();
        }

        public string ProgramVersion
        {
            get { return _programVersion; }
            protected set
            {
                // Ordinal comparison treats strings that differ only in case or culture-equivalent
                // form as different, so each such change is still raised.
                if (string.Equals(_programVersion, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _programVersion, value);
            }
        }

        public string FileVersion
        {
            get { return _fileVersion; }
            protected set
            {
                if (string.Equals(_fileVersion, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _fileVersion, value);
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            protected set
            {
                if (string.Equals(_filePath, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _filePath, value);
            }
        }

        /// <summary>
        /// No null check is made here, so callers must pass a message; OnConfigInfoMsg only passes
        /// one after its type test succeeds.
        /// </summary>
        public void UpdateConfigInfo(ConfigInfoMessage infoMsg)
        {
            // Only show file path and version if config was saved. Otherwise show it as not saved
            if (!string.IsNullOrEmpty(infoMsg.FilePath))
            {
                // A non-empty path counts as a saved configuration, and only then is the message's
                // file version shown beside it.
                FilePath = infoMsg.FilePath;
                FileVersion = infoMsg.FileVersion.ToString(false);
            }
            else
            {
                // Falls back to the same localized text the field starts with and blanks the
                // version, so a later unsaved configuration hides the previous file's details.
                FilePath = (string)LocalInfo.FileNotSaved;
                FileVersion = string.Empty;
            }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            protected set
            {
                if (string.Equals(_firmwareVersion, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _firmwareVersion, value);
            }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            protected set
            {
                if (string.Equals(_serialNumber, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _serialNumber, value);
            }
        }

        public string ConfigurationName
        {
            get
            {
                // The placeholder is produced on read and never stored, so the field stays empty.
                // Setting the name to null or empty after a real name therefore shows the
                // localized "no configuration name" text again.
                if (string.IsNullOrEmpty(_configurationName))
                    return DeviceInfo.NoCfgName.Localize();
                return _configurationName;
            }
            set
            {
                if (string.Equals(_configurationName, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _configurationName, value);
            }
        }

        public IPasswordProtectionFlags PasswordFlags
        {
            get { return _passwordFlags; }
            set
            {
                // Equals compares references unless the implementing type overrides it.
                // UpdateDeviceInfo copies into the existing object rather than replacing it, so
                // this setter raises no notification there.
                if (Equals(_passwordFlags, value))
                    return;

                _passwordFlags = value;
                OnPropertyChanged("PasswordFlags");
            }
        }

        public int NumActiveChannels
        {
            get { return _numActiveChannels; }
            set
            {
                if (_numActiveChannels == value)
                    return;

                SetProperty(ref _numActiveChannels, value);
            }
        }

        public string LastDownloadDate
        {
            get { return _lastDownloadDate; }
            set
            {
                if (string.Equals(_lastDownloadDate, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _lastDownloadDate, value);
            }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                if (string.Equals(_softwareVersion, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _softwareVersion, value);
            }
        }

        public string ModbusSettings
        {
            get { return _modbusSettings; }
            set
            {
                if (string.Equals(_modbusSettings, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _modbusSettings, value);
            }
        }

        public int ModbusAddress
        {
            get { return _modbusAddress; }
            set
            {
                if (_modbusAddress == value)
                    return;

                SetProperty(ref _modbusAddress, value);
            }
        }

        public IRs485DiagnosticsInfo Rs485DiagInfo
        {
            get { return _rs485DiagInfo; }
            set
            {
                if (Equals(_rs485DiagInfo, value))
                    return;

                _rs485DiagInfo = value;
                OnPropertyChanged("Rs485DiagInfo");
            }
        }

        public string GartenoDiagnosticFlags
        {
            get { return _gartenoDiagnosticFlags; }
            set
            {
                if (string.Equals(_gartenoDiagnosticFlags, value, System.StringComparison.Ordinal))
                    return;

                SetProperty(ref _gartenoDiagnosticFlags, value);
            }
        }

        public bool PanelIsVisible
        {
            get { return _panelIsVisible; }
            // Changing visibility does not start or stop polling by itself; whoever sets this must
            // call StartOrStopInfoUpdate afterwards for the change to take effect.
            set
            {
                if (_panelIsVisible == value)
                    return;

                _panelIsVisible = value;
                OnPropertyChanged("PanelIsVisible");
            }
        }

        public GartenoConnectionStatus ConnectionStatus
        {
            get { return _connectionStatus; }
            protected set
            {
                if (_connectionStatus == value)
                    return;

                SetProperty(ref _connectionStatus, value);
                // DeviceIsConnected has no setter of its own, so its change must be raised here;
                // ResetStatisticsCommand relies on it to refresh CanExecute.
                OnPropertyChanged(nameof(DeviceIsConnected));
            }
        }

        /// <summary>
        /// Computed from ConnectionStatus on every read, so it is true only for Connected and false
        /// for every other status.
        /// </summary>
        public bool DeviceIsConnected => ConnectionStatus == GartenoConnectionStatus.Connected;

        /// <summary>
        /// Stop or start info update
        /// </summary>
        public void StartOrStopInfoUpdate()
        {
            // Start only when the device is connected and the panel is visible
            if (PanelIsVisible && DeviceIsConnected)
            {
                // Both Start and Stop are called on every evaluation whatever the poller's current
                // state, so this method may run repeatedly, for example on each visibility or
                // connection change.
                _infoThread.Start();
            }
            else
            {
                _infoThread.Stop();
            }
        }

        /// <summary>
        /// Only sections whose flag is set in ValidInfo are read from the message. The payload of
        /// an unflagged section is ignored even if present, and the property it feeds keeps its
        /// previous value.
        /// </summary>
        public void UpdateDeviceInfo(DeviceInfoMessage infoMsg)
        {
            if (infoMsg == null)
                return;

            // Firmware information
            if (infoMsg.ValidInfo.HasFlag(InfoFlags.FirmwareVersion))
            {
                // Joins three parts with dots, e.g. Major 2, Minor 1, Build 7 gives "2.1.7".
                // SerialNumber is taken from the same firmware section and updated in the same
                // step.
                FirmwareVersion = string.Format("{0}.{1}.{2}", infoMsg.FirmwareInfo.Major, infoMsg.FirmwareInfo.Minor, infoMsg.FirmwareInfo.Build);
                SerialNumber = infoMsg.FirmwareInfo.SerialNumber;
            }

            if (infoMsg.ValidInfo.HasFlag(InfoFlags.ConfigurationName))
                ConfigurationName = infoMsg.ConfigInfo.ConfigurationName;

            // Copies into the object created in the constructor instead of replacing it, so
            // bindings to PasswordFlags keep the same instance.
            if (infoMsg.ValidInfo.HasFlag(InfoFlags.PasswordFlags))
                PasswordFlags.CopyFrom(infoMsg.ConfigInfo.PasswordFlags);

            if (infoMsg.ValidInfo.HasFlag(InfoFlags.NumActiveChannels))
                NumActiveChannels = infoMsg.ConfigInfo.NumActiveChannels;

            // The date is turned into text here with the short date pattern of the current
            // culture, so the displayed format follows the user's regional settings.
            if (infoMsg.ValidInfo.HasFlag(InfoFlags.LastDownloadDate))
                LastDownloadDate = infoMsg.ConfigInfo.LastDownloadDate.ToShortDateString();

            if (infoMsg.ValidInfo.HasFlag(InfoFlags.SoftwareVersion))
                SoftwareVersion = infoMsg.ConfigInfo.SoftwareVersion.ToString(false);

            if (infoMsg.ValidInfo.HasFlag(InfoFlags.ConnectionInfo))
            {
                // Shows baud rate, data length, the first letter of the parity name and the stop
                // bits, e.g. "19200 8-E-1" for 19200 baud, 8 data bits, even parity, 1 stop bit.
                ModbusSettings = $"{(int) infoMsg.ConnectionInfo.BaudRate} {(int) infoMsg.ConnectionInfo.DataLength}-{infoMsg.ConnectionInfo.Parity.ToString().Substring(0, 1)}-{(int) infoMsg.ConnectionInfo.StopBit}";
                ModbusAddress = infoMsg.ConnectionInfo.ModbusAddress;
            }

            if (infoMsg.ValidInfo.HasFlag(InfoFlags.Rs485Diagnostics))
            {
                // Only the two frame counters are updated, in place on the existing diagnostics
                // object. Its own change notifications, not this view model's, must carry the new
                // values to the view.
                Rs485DiagInfo.NumReceivedFrames = infoMsg.Rs485DiagInfo.NumReceivedFrames;
                Rs485DiagInfo.NumErrorFrames = infoMsg.Rs485DiagInfo.NumErrorFrames;
            }

            if (infoMsg.ValidInfo.HasFlag(InfoFlags.GartenoDiagnostics))
            {
                // Always four hex digits, e.g. 26 becomes "0x001A".
                GartenoDiagnosticFlags = string.Format("0x{0:X4}", infoMsg.GartenoDiagnosticFlags);
            }

            // Remove those values from the required list and add the ones that should 
            // always be updated.
            _infoThread.RequiredInfo = (_infoThread.RequiredInfo & ~infoMsg.ValidInfo) | InfoFlags.Rs485Diagnostics;
        }

        public ResetStatisticsCommand ResetStatisticsCmd
        {
            get { return _resetStatisticsCmd; }
            set
            {
                if (Equals(_resetStatisticsCmd, value))
                    return;

                _resetStatisticsCmd = value;
                OnPropertyChanged("ResetStatisticsCmd");
            }
        }

        private void SetupGenericCommands()
        {
            // Passes this view model so the command can observe it; the ConnectionStatus setter
            // raises DeviceIsConnected changes for this command.
            ResetStatisticsCmd = new ResetStatisticsCommand(this);
        }

        public ShowLicenseCommand ShowLicenseCmd
        {
            get { return _showLicenseCmd; }
            set
            {
                if (Equals(_showLicenseCmd, value))
                    return;

                _showLicenseCmd = value;
                OnPropertyChanged("ShowLicenseCmd");
            }
        }

        private void SetupLicenseCommands()
        {
            // The command receives the file path as its execute parameter, so the view supplies
            // which license file to open.
            ShowLicenseCmd = new ShowLicenseCommand(this);
        }

        private void SubscribeMessages()
        {
            // Each handler checks the message's runtime type and silently ignores null arguments
            // or messages of any other type, so a topic that carries an unexpected type has no
            // effect.
            FactoryMessageService.Instance.Subscribe(OnDeviceConnectionChangedMsg, "GARTENO.UI.Messages.Device.ConnectionStatusChanged");
            FactoryMessageService.Instance.Subscribe(OnDeviceInfoMsg, "GARTENO.Model.Messages.Info.DeviceInfo");
            FactoryMessageService.Instance.Subscribe(OnConfigInfoMsg, "GARTENO.Model.Messages.Info.ConfigInfo");
            FactoryMessageService.Instance.Subscribe(OnProgramVersionUpdatedMsg, "GARTENO.Model.Messages.Version.ProgramVersionUpdated");
        }

        private void OnDeviceConnectionChangedMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is DeviceConnectionChangedMessage connectionMsg)
            {
                // Set first because the setter also raises the DeviceIsConnected change that the
                // reset-statistics command and the start condition below depend on.
                ConnectionStatus = connectionMsg.ConnectionStatus;

                // When the device gets disconnected reset all requested info. That way
                // every info gets updated when a new device gets connected
                if (ConnectionStatus != GartenoConnectionStatus.Connected)
                    _infoThread.RequiredInfo = InfoFlags.All;

                // Must run after ConnectionStatus is updated because the start condition reads
                // DeviceIsConnected.
                StartOrStopInfoUpdate();
            }
        }

        private void OnDeviceInfoMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is DeviceInfoMessage infoMsg)
                UpdateDeviceInfo(infoMsg);
        }

        private void OnConfigInfoMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is ConfigInfoMessage infoMsg)
                UpdateConfigInfo(infoMsg);
        }

        private void OnProgramVersionUpdatedMsg(IMessageArgs msgArgs)
        {
            // A message without a version sets ProgramVersion to null through the null-conditional
            // call instead of throwing.
            if (msgArgs?.Message is ProgramVersionUpdatedMessage msg)
                ProgramVersion = msg.ProgramVersion?.ToString(false);
        }
    }
}
