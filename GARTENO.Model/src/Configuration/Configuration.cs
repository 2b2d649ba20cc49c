using System.Collections.Generic;
using System.Linq;
using IXRITOR.Messages;
using GARTENO.Model.Channels;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.CustomFormula;
using GARTENO.Model.Messages.Dupline;
using GARTENO.Model.Messages.Info;
using GARTENO.Model.Messages.Modbus;
using GARTENO.Model.Messages.Reports;
using GARTENO.Model.Messages.Settings;
using GARTENO.Model.Messages.Version;
using GARTENO.Model.Messages.XmlDriver;
using GARTENO.Model.Modbus.ConfigurationMap;
using GARTENO.Model.Passwords;
using GARTENO.Model.Report;
using GARTENO.Model.Rs485;
using GARTENO.Model.Serialization;
using GARTENO.Model.Serialization.Wrappers;
using GARTENO.Model.Settings;
using GARTENO.Model.Version;
using GARTENO.Model.XmlDriver;
using GARTENO.Model.XmlDriver.DriverCreator;

namespace GARTENO.Model.Configuration
{
    /// <summary>
    /// The configuration being edited. There is one for the program; ConfigurationCreator
    /// creates it, and from then on its channel manager listens to the channel messages and it
    /// answers the program's requests for files, device transfers, settings, driver and report.
    /// </summary>
    internal class Configuration : IConfiguration
    {
        private static IConfiguration _configuration;

        /// <summary>
        /// Created on first use; like the other model singletons this is not guarded against
        /// concurrent first calls.
        /// </summary>
        public static IConfiguration Instance => _configuration ?? (_configuration = new Configuration());

        private readonly ReportSettings _reportSettings = new ReportSettings();

        /// <summary>
        /// Only the singleton subscribes; a configuration read from a file is checked apart first.
        /// </summary>
        protected Configuration(bool subscribe = true)
        {
            ChannelManager = new ChannelManager();
            UserSettings = new UserSettings();
            PortSettings = new Rs485Settings();
            XmlDriverSettings = new XmlDriverSettings();
            VersionInfo = new AppVersion();
            FileVersionInfo = new AppVersion();
            Reset();

            if (!subscribe)
                return;
            ChannelManager.SubscribeMessages();
            SubscribeMessages();
        }

        public string CurrentFilePath { get; internal set; }

        public IChannelManager ChannelManager { get; }

        public IUserSettings UserSettings { get; set; }
        public IRs485Settings PortSettings { get; set; }
        public IDictionary<FormulaType, IFormulaSettings> CustomFormula { get; set; }
        public IXmlDriverSettings XmlDriverSettings { get; set; }

        public AppVersion VersionInfo { get; }
        public AppVersion FileVersionInfo { get; set; }

        /// <summary>
        /// Resets the parts in place, so references to them stay valid; the custom formulas are
        /// replaced by seven new ones.
        /// </summary>
        public void Reset()
        {
            ChannelManager.Reset();
            UserSettings.Reset();
            PortSettings.Reset();
            XmlDriverSettings.Reset();

            CustomFormula = new Dictionary<FormulaType, IFormulaSettings>();
            for (var type = FormulaType.CustomFormula1; type <= FormulaType.CustomFormula7; type++)
            {
                CustomFormula[type] = new FormulaSettings();
            }
        }

        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnNewMsg, "GARTENO.UI.Messages.Configuration.New");
            FactoryMessageService.Instance.Subscribe(OnOpenMsg, "GARTENO.UI.Messages.Configuration.Open");
            FactoryMessageService.Instance.Subscribe(OnSaveMsg, "GARTENO.UI.Messages.Configuration.Save");
            FactoryMessageService.Instance.Subscribe(OnDownloadMsg, "GARTENO.UI.Messages.Configuration.Download");
            FactoryMessageService.Instance.Subscribe(OnUploadMsg, "GARTENO.UI.Messages.Configuration.Upload");
            FactoryMessageService.Instance.Subscribe(OnModelUploadCompletedMsg, "GARTENO.Model.Messages.Configuration.UploadCompleted");
            FactoryMessageService.Instance.Subscribe(OnSettingsMsg, "GARTENO.Model.Messages.UserSettings.GetCurrent");
            FactoryMessageService.Instance.Subscribe(OnSettingsMsg, "GARTENO.Model.Messages.UserSettings.UpdateCurrent");
            FactoryMessageService.Instance.Subscribe(OnSettingsMsg, "GARTENO.Model.Messages.UserSettings.SetMantainClear");
            FactoryMessageService.Instance.Subscribe(OnSettingsMsg, "GARTENO.Model.Messages.Dupline.SetNumChannels");
            FactoryMessageService.Instance.Subscribe(OnSettingsMsg, "GARTENO.Model.Messages.Modbus.SetModbusAddress");
            FactoryMessageService.Instance.Subscribe(OnFormulasMsg, "GARTENO.Model.Messages.Formula.GetCurrent");
            FactoryMessageService.Instance.Subscribe(OnFormulasMsg, "GARTENO.Model.Messages.Formula.UpdateCurrent");
            FactoryMessageService.Instance.Subscribe(OnXmlDriverMsg, "GARTENO.Model.Messages.XmlDriver.GetCurrent");
            FactoryMessageService.Instance.Subscribe(OnXmlDriverMsg, "GARTENO.Model.Messages.XmlDriver.UpdateCurrent");
            FactoryMessageService.Instance.Subscribe(OnXmlDriverMsg, "GARTENO.Model.Messages.XmlDriver.Revert");
            FactoryMessageService.Instance.Subscribe(OnXmlDriverMsg, "GARTENO.Model.Messages.XmlDriver.Rebuild");
            FactoryMessageService.Instance.Subscribe(OnXmlDriverMsg, "GARTENO.Model.Messages.XmlDriver.Export");
            FactoryMessageService.Instance.Subscribe(OnCreateReportMsg, "GARTENO.Model.Messages.Reports.CreateReport");
            FactoryMessageService.Instance.Subscribe(OnUpdateProgramVersionMsg, "GARTENO.Model.Messages.Version.UpdateProgramVersion");
        }

        /// <summary>
        /// The program publishes New itself, and its panels hear it too, so it is not published
        /// again here.
        /// </summary>
        private void OnNewMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is NewConfigurationMessage))
                return;

            Reset();
            CurrentFilePath = null;
            NotifyWholeConfiguration();
        }

        /// <summary>
        /// The file is read into a configuration of its own, so a file refused for its password
        /// leaves this one as it was.
        /// </summary>
        private void OnOpenMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is OpenConfigurationMessage msg))
                return;

            var opened = new Configuration(subscribe: false);
            if (!opened.DeserializeFrom(new ZipWrapper(msg.FilePath))
                || !PasswordAllows(msg, opened.UserSettings, opened.UserSettings.PasswordFlags.ReadCfgFromFile))
                return;

            ChannelManager.CopyFrom(opened.ChannelManager);
            UserSettings = opened.UserSettings;
            PortSettings = opened.PortSettings;
            CustomFormula = opened.CustomFormula;
            XmlDriverSettings = opened.XmlDriverSettings;
            FileVersionInfo = opened.FileVersionInfo;
            CurrentFilePath = msg.FilePath;
            NotifyWholeConfiguration();
            FactoryMessageService.Instance.Publish(new ConfigurationOpenedMessage());
        }

        private void OnSaveMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is SaveConfigurationMessage msg) || !this.SerializeTo(new ZipWrapper(msg.FilePath)))
                return;

            CurrentFilePath = msg.FilePath;
            FileVersionInfo = VersionInfo.GetCopy();
            FactoryMessageService.Instance.Publish(new ConfigurationSavedMessage());
            FactoryMessageService.Instance.Publish(new ConfigInfoMessage(FileVersionInfo, CurrentFilePath));
        }

        /// <summary>
        /// A refused download still publishes DownloadCompleted, so whoever waits for it is
        /// released.
        /// </summary>
        private void OnDownloadMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is DownloadConfigurationMessage msg))
                return;

            if (!PasswordAllows(msg, UserSettings, UserSettings.PasswordFlags.OverwriteCfgInController))
            {
                FactoryMessageService.Instance.Publish(new DownloadCompletedMessage());
                return;
            }

            GartenoDevice.GartenoDevice.Instance.WriteConfiguration(this.ToConfigurationMap().ToDictionary(x => x.Address, x => x.Data));
        }

        private void OnUploadMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is UploadConfigurationMessage)
                GartenoDevice.GartenoDevice.Instance.ReadConfiguration();
        }

        /// <summary>
        /// The password and flags checked are the ones read from the device. The program's
        /// UploadCompleted follows in every case, also when nothing was read or it was refused.
        /// </summary>
        private void OnModelUploadCompletedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ModelUploadCompletedMessage msg))
                return;

            var uploaded = new UserSettings();
            uploaded.FromModbusMapEntries(msg.CfgData);

            if (msg.CfgData != null && PasswordAllows(new UploadConfigurationMessage(), uploaded, uploaded.PasswordFlags.ReadCfgFromController))
            {
                this.FromConfigurationMap(msg.CfgData);
                NotifyWholeConfiguration();
                FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
            }
            FactoryMessageService.Instance.Publish(new UploadConfigurationCompletedMessage());
        }

        /// <summary>
        /// The settings panel and the wizard; the channel manager's count follows the settings.
        /// Every request but GetCurrent changes the configuration.
        /// </summary>
        private void OnSettingsMsg(IMessageArgs msgArgs)
        {
            switch (msgArgs?.Message)
            {
                case GetCurrentSettingsMessage _:
                    break;
                case UpdateCurrentSettingsMessage msg:
                    UserSettings.CopyFrom(msg.UserSettings);
                    PortSettings.CopyFrom(msg.Rs485Settings);
                    break;
                case SetNumChannelsMessage msg:
                    UserSettings.NumActiveChannels = msg.NumActiveChannels;
                    break;
                case SetModbusAddressMessage msg:
                    PortSettings.ModbusAddress = msg.ModbusAddress;
                    break;
                case SetMantainClearMessage msg:
                    UserSettings.ClearOutputsWhenBusFaulty = msg.MantainOrClear;
                    break;
                default:
                    return;
            }

            ChannelManager.NumActiveChannels = UserSettings.NumActiveChannels;
            if (!(msgArgs.Message is GetCurrentSettingsMessage))
                FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
            FactoryMessageService.Instance.Publish(new CurrentSettingsMessage(UserSettings, PortSettings));
        }

        private void OnFormulasMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is UpdateCurrentFormulasMessage msg)
            {
                CustomFormula = msg.CustomFormulas;
                FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
            }
            else if (!(msgArgs?.Message is GetCurrentFormulasMessage))
                return;

            FactoryMessageService.Instance.Publish(new CurrentFormulasMessage(CustomFormula));
        }

        /// <summary>
        /// Every request but Export is answered with the settings, their variable lists brought in
        /// line with the channels; Revert answers with the settings held here, dropping the edits
        /// not sent with UpdateCurrent.
        /// </summary>
        private void OnXmlDriverMsg(IMessageArgs msgArgs)
        {
            var ranges = ChannelManager.GetRangesByProtocol();
            switch (msgArgs?.Message)
            {
                case GetCurrentXmlDriverSettingsMessage _:
                case RevertXmlDriverSettingsMessage _:
                    XmlDriverSettings.UpdateVarLists(ranges, ChannelManager.ChannelsGuid);
                    break;
                case UpdateCurrentXmlDriverSettingsMessage msg:
                    XmlDriverSettings.CopyFrom(msg.DriverSettings);
                    FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
                    break;
                case RebuildXmlDriverSettingsMessage _:
                    XmlDriverSettings.ForceRebuild(ranges, ChannelManager.ChannelsGuid);
                    FactoryMessageService.Instance.Publish(new ConfigurationChangedMessage());
                    break;
                case ExportXmlDriverMessage msg:
                    new FentatiaDriverCreator(msg.DriverSettings, PortSettings) { IsInputCoilWriteable = this.IsInputCoilWriteable }.SaveToFile(msg.FilePath);
                    return;
                default:
                    return;
            }

            FactoryMessageService.Instance.Publish(new CurrentXmlDriverSettingsMessage(XmlDriverSettings, ranges));
        }

        private void OnCreateReportMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is CreateReportMessage))
                return;

            _reportSettings.UpdateFrom(this);
            FactoryMessageService.Instance.Publish(new ReportCreatedMessage(_reportSettings));
        }

        private void OnUpdateProgramVersionMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is UpdateProgramVersionMessage msg))
                return;

            VersionInfo.UpdateFrom(msg.ProductVersion, msg.BuildDateString);
            FactoryMessageService.Instance.Publish(new ProgramVersionUpdatedMessage(VersionInfo));
        }

        /// <summary>
        /// Continues when the action is not protected or the password the user gave matches;
        /// otherwise PasswordKeeper asks for one and the action is to be published again.
        /// </summary>
        private static bool PasswordAllows(IMessageModel action, IUserSettings settings, bool isProtected)
        {
            return !isProtected
                || PasswordKeeper.Instance.UserPasswordNeededForAction(action, settings.ConfigurationPassword) == PasswordResult.ContinueAction;
        }

        /// <summary>
        /// The panels show a new, opened or uploaded configuration from these messages.
        /// </summary>
        private void NotifyWholeConfiguration()
        {
            ChannelManager.NotifyNewChannelStatus(ChannelRange.AllChannels());
            ChannelManager.NotifyGroupsStatus();
            FactoryMessageService.Instance.Publish(new CurrentSettingsMessage(UserSettings, PortSettings));
            FactoryMessageService.Instance.Publish(new CurrentFormulasMessage(CustomFormula));
            FactoryMessageService.Instance.Publish(new ConfigInfoMessage(FileVersionInfo, CurrentFilePath));
        }
    }
}
