/*
 * Drives the report panel: it fills two bound lists, register entries and coil entries, from
 * report messages, polls live register data, shows realtime input and output bits, and sends print
 * requests. Work arrives as messages on the shared message service, and the constructor locks the
 * bit groups, builds the commands, subscribes and loads saved print settings, in that order. Bound
 * collections and bit groups are changed through the application dispatcher, while entry
 * conversions run on the calling thread. Live data starts by turning the current register entries
 * into address blocks for the polling thread, and completed reads are then handed to every
 * register entry.
 */
using IXRITOR.Messages;
using GARTENO.Model.Configuration;
using GARTENO.Model.Messages;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.LiveData;
using GARTENO.Model.Messages.Modbus;
using GARTENO.Model.Messages.Reports;
using GARTENO.Model.Modbus;
using GARTENO.UI.Collections;
using GARTENO.UI.Controls.Panels.ReportPanel.Commands;
using GARTENO.UI.Controls.Panels.ReportPanel.Entries;
using GARTENO.UI.Controls.Panels.ReportPanel.LiveData;
using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using GARTENO.UI.Controls.Panels.ReportPanel.UserSettings;
using GARTENO.UI.Controls.Panels.SavePanel;
using GARTENO.UI.Controls.Selectors;
using GARTENO.UI.Controls.Selectors.Interfaces;
using GARTENO.UI.Dialogs;
using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.Interfaces.ReportPrinting;
using GARTENO.UI.ReportPrinting;
using GARTENO.UI.ReportPrinting.Entries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace GARTENO.UI.Controls.Panels.ReportPanel
{
    internal class ReportPanelViewModel : SavePanelViewModel
    {
        /// <summary>
        /// Starting value for the range cursor in EntriesToLiveDataBlocks. It lies far enough below
        /// the addresses that the first address seen opens a new range: for address 0, 0 - (-1000)
        /// = 1000 &gt; 1. This holds for any address of -998 or more.
        /// </summary>
        private const int MIN_MODBUS_ADDR = -1000;

        /// <summary>
        /// Created from the collection's default view on first read. The collection is only cleared
        /// and refilled, never replaced, so the view stays attached to it.
        /// </summary>
        private ICollectionView m_reportRegisterEntriesView = null;
        private ObservableCollection<IReportRegisterEntryView> m_reportRegisterEntries = new ObservableCollection<IReportRegisterEntryView>();

        private ICollectionView m_reportCoilEntriesView = null;
        private ObservableCollection<IReportCoilEntryView> m_reportCoilEntries = new ObservableCollection<IReportCoilEntryView>();

        /// <summary>
        /// Polling thread whose SleepTime backs LiveDataUpdateInterval; only ToggleLiveDataStatus
        /// starts and stops it.
        /// </summary>
        private LiveDataThread _liveDataThread = new LiveDataThread();
        private ReportPrintService _reportPrintService = new ReportPrintService();

        /// <summary>
        /// The three settings objects are loaded by LoadPrintSettings in the constructor, and
        /// PrintReport picks the Pdf or Excel one by file extension.
        /// </summary>
        public DocInfoViewModel DocInfoSettingsViewModel { get; } = new DocInfoViewModel();
        public PrintSettingsViewModel PdfSettingsViewModel { get; } = new PrintSettingsViewModel("Pdf");
        public PrintSettingsViewModel ExcelSettingsViewModel { get; } = new PrintSettingsViewModel("Excel");


        /// <summary>
        /// Groups are locked before subscribing, so any report or realtime message that arrives
        /// later is applied on top of the locked state. The dispatcher calls need
        /// Application.Current to exist when the panel is built.
        /// </summary>
        public ReportPanelViewModel()
        {
            DisableBitOutputs();
            MarkBitInputsAsReadonly();

            SetupPrintReportCommands();
            SetupLiveDataCommands();
            SubscribeMessages();
            LoadPrintSettings();
        }


        /// <summary>
        /// Bound controls share this WPF default view, so any sorting or filtering they set applies
        /// to the same view returned here.
        /// </summary>
        public ICollectionView ReportRegisterEntriesView
        {
            get
            {
                if (m_reportRegisterEntriesView == null)
                {
                    m_reportRegisterEntriesView = CollectionViewSource.GetDefaultView(m_reportRegisterEntries);
                }
                return m_reportRegisterEntriesView;
            }
        }

        public ICollectionView ReportCoilEntriesView
        {
            get
            {
                if (m_reportCoilEntriesView == null)
                {
                    m_reportCoilEntriesView = CollectionViewSource.GetDefaultView(m_reportCoilEntries);
                }
                return m_reportCoilEntriesView;
            }
        }

        /// <summary>
        /// Gives a new CreateReportMessage on every read. The three configuration handlers call
        /// RequestDataUpdate from the base class, and the panel's entries are replaced only in
        /// OnReportCreatedMsg.
        /// </summary>
        protected override IMessageModel RequestDataUpdateMessage
        {
            get { return new CreateReportMessage(); }
        }

        /// <summary>
        /// Has no field of its own: reads and writes go straight to the polling thread's SleepTime,
        /// and a change is announced only when the value differs.
        /// </summary>
        public int LiveDataUpdateInterval
        {
            get => _liveDataThread.SleepTime;
            set
            {
                if (Equals(LiveDataUpdateInterval, value)) { return; }
                _liveDataThread.SleepTime = value;
                OnPropertyChanged();
            }
        }

        private bool _liveDataEnabled = false;
        /// <summary>
        /// Flipped by ToggleLiveDataStatus; setting it alone neither starts nor stops polling.
        /// </summary>
        public bool LiveDataEnabled
        {
            get => _liveDataEnabled;
            set
            {
                if (_liveDataEnabled == value) { return; }
                SetProperty(ref _liveDataEnabled, value);
            }
        }


        /// <summary>
        /// Converts the given set of report entries into a dictionary of live data block 
        /// ranges. The key of each pair indicates the block starting address, 
        /// the value indicates the block ending address (inclusive). 
        /// </summary>
        /// <param name="reportEntries">Report register entries to convert</param>
        /// <returns>Dictionary of dataBlock ranges</returns>
        private Dictionary<int, int> EntriesToLiveDataBlocks(IEnumerable<IReportRegisterEntryView> reportEntries)
        {
            // Collect all non overlapping ranges (Key = StartAddr, Value = EndAddr)
            var orderedEntries = reportEntries.OrderBy(x => x.Address);

            var orderedRanges = new Dictionary<int, int>();
            int startAddr = MIN_MODBUS_ADDR;
            int endAddr = MIN_MODBUS_ADDR;
            // Example: entries at 10 with 2 words, at 12 with 1 word and at 20 with 1 word visit
            // 10, 11, 12 and 20. Address 10 opens {10:10}. Addresses 11 and 12 each differ by 1
            // and grow it to {10:12}. Address 20 differs by 8 and opens {20:20}.
            foreach (var reportEntry in orderedEntries)
            {
                var entryAddr = reportEntry.Address;
                // An entry with NumWords of 0 or less adds no address.
                for (int i = 1; i <= reportEntry.NumWords; i++)
                {
                    var curAddr = entryAddr + i - 1;
                    // Entries are sorted by start address only, so a long earlier entry can be
                    // followed by one inside it; curAddr then is not above endAddr and the else
                    // branch keeps endAddr where it is.
                    if (curAddr - endAddr > 1)
                    {
                        startAddr = endAddr = curAddr;
                        // Writing the key at once records a one-address range, so an isolated
                        // address still forms a block.
                        orderedRanges[startAddr] = endAddr;
                    }
                    else
                    {
                        endAddr = Math.Max(endAddr, curAddr);
                        orderedRanges[startAddr] = endAddr;
                    }
                }
            }
            // The merged ranges go to ModbusRangeOptimizer, whose result is the block map handed
            // to the polling thread.
            return ModbusRangeOptimizer.RangesToDataBlocks(orderedRanges);
        }

        private void ToggleLiveDataStatus()
        {
            // The flag flips first, so the branch below acts on the new state.
            LiveDataEnabled = !LiveDataEnabled;
            if (LiveDataEnabled)
            {
                // Blocks come from the entries present now. They are not recomputed when a new
                // report arrives; only the next switch-on builds them again.
                var dataBlocks = EntriesToLiveDataBlocks(m_reportRegisterEntries);
                _liveDataThread.Start(dataBlocks);

                FactoryMessageService.Instance.Publish(new LiveDataEnabledMessage());
            }
            else
            { 
                _liveDataThread.Stop();

                FactoryMessageService.Instance.Publish(new LiveDataDisabledMessage());
            }
        }

        /// <summary>
        /// Runs for every completed Modbus read, and each register entry is given the whole
        /// address-to-value map.
        /// </summary>
        private void UpdateLiveData(IDictionary<ushort, ushort> modbusData)
        {
            if (modbusData == null || m_reportRegisterEntries == null) { return; }
            foreach (var entry in m_reportRegisterEntries)
            {
                entry.UpdateLiveDataFrom(modbusData);
            }
        }

        /// <summary>
        /// Default groups from TableBitSelector; the realtime handlers index them from 0 for group
        /// 'A'.
        /// </summary>
        private ChildObservableCollection<IGroupBitSelector> _bitInputs 
            = TableBitSelector.CreateDefaultGroups();
        public ChildObservableCollection<IGroupBitSelector> LiveDataBitInputs
        {
            get => _bitInputs;
            private set
            {
                if (Equals(_bitInputs, value)) { return; }
                _bitInputs = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Clears EnabledBitsMask on every input group. Later input messages set only
        /// ForcedActiveBitsMask, so this mask stays zero.
        /// </summary>
        private void MarkBitInputsAsReadonly()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var group in LiveDataBitInputs)
                {
                    group.EnabledBitsMask = 0;
                }
            });
        }

        private ChildObservableCollection<IGroupBitSelector> _bitOutputs 
            = TableBitSelector.CreateDefaultGroups();
        public ChildObservableCollection<IGroupBitSelector> LiveDataBitOutputs
        {
            get => _bitOutputs;
            private set
            {
                if (Equals(_bitOutputs, value)) { return; }
                _bitOutputs = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// collectionIndex must lie within LiveDataBitOutputs. The selector's group and current
        /// value are published as they stand.
        /// </summary>
        internal void SetBitOutputsValue(int collectionIndex)
        {
            var bitOutput = LiveDataBitOutputs[collectionIndex];
            FactoryMessageService.Instance.Publish(new ForceRealtimeOutputsValueMessage(bitOutput.Group, bitOutput.Value));
        }

        /// <summary>
        /// Output groups start with editing off. OnRealtimeBitOutputsUpdatedMsg turns editing on
        /// for each group that receives values, and a report's write mask sets which bits are
        /// enabled.
        /// </summary>
        private void DisableBitOutputs()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var group in LiveDataBitOutputs)
                {
                    group.BitEditEnabled = false;
                }
            });
        }

        /// <summary>
        /// Every subscription uses a string topic and high priority. Each handler checks the
        /// payload type and ignores a null or different message.
        /// </summary>
        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnNewConfigurationMsg,
                "GARTENO.UI.Messages.Configuration.New", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnConfigurationOpenedMsg,
                "GARTENO.UI.Messages.Configuration.Opened", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnConfigurationUploadCompletedMsg,
                "GARTENO.UI.Messages.Configuration.UploadCompleted", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnReportCreatedMsg,
                "GARTENO.Model.Messages.Reports.ReportCreated", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnToggleLiveDataMsg, 
                "GARTENO.UI.Messages.LiveData.Toggle", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnModbusReadCompletedMsg,
                "GARTENO.Model.Messages.Modbus.ReadCompleted", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnRealtimeBitInputsUpdatedMsg,
                "GARTENO.Model.Messages.LiveData.RealtimeBits.InputsUpdated", msgPriority: MessagePriority.High);

            FactoryMessageService.Instance.Subscribe(OnRealtimeBitOutputsUpdatedMsg,
                "GARTENO.Model.Messages.LiveData.RealtimeBits.OutputsUpdated", msgPriority: MessagePriority.High);
        }

        /// <summary>
        /// New, opened and uploaded configurations all lead to the same refresh request.
        /// </summary>
        private void OnNewConfigurationMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is NewConfigurationMessage)) return;
            RequestDataUpdate();
        }

        private void OnConfigurationOpenedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ConfigurationOpenedMessage)) return;
            RequestDataUpdate();
        }

        private void OnConfigurationUploadCompletedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is UploadConfigurationCompletedMessage)) return;
            RequestDataUpdate();
        }


        private void OnReportCreatedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ReportCreatedMessage reportMsg)) return;

            // One report register entry may expand into several view entries, hence SelectMany.
            // The conversion runs on the calling thread before the UI thread is entered.
            var newRegisterEntries = reportMsg.ReportRegisterEntries
                .SelectMany(x => ReportRegisterEntryViewModel.FromReportRegisterEntry(x)).ToList();

            var newCoilEntries = reportMsg.ReportCoilEntries
                .Select(x => ReportCoilEntryViewModel.FromReportCoilEntry(x)).ToList();

            // Both bound collections are cleared and refilled on the dispatcher, because
            // collections bound to WPF views must be changed on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                m_reportRegisterEntries.Clear();
                newRegisterEntries.ForEach(x => m_reportRegisterEntries.Add(x));

                m_reportCoilEntries.Clear();
                newCoilEntries.ForEach(x => m_reportCoilEntries.Add(x));
                
                // Write-mask element i goes to output group i, so the mask may hold no more
                // elements than there are groups. Groups past the mask's end keep their earlier
                // mask.
                for (int i = 0; i < reportMsg.ReportCoilWriteMask.Count(); i++)
                {
                    LiveDataBitOutputs[i].EnabledBitsMask = reportMsg.ReportCoilWriteMask[i];
                }
            });
        }

        private void OnToggleLiveDataMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ToggleLiveDataMessage)) { return; }
            ToggleLiveDataStatus();
        }

        private void OnModbusReadCompletedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ReadModbusDataCompleted readModbusMsg)) { return; }
            UpdateLiveData(readModbusMsg.ModbusData);
        }

        private void OnRealtimeBitInputsUpdatedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is RealtimeBitInputsUpdatedMessage inputsMsg)) { return; }
            if (inputsMsg.BitValues == null || inputsMsg.BitValues.Count == 0) { return; }
            Application.Current.Dispatcher.Invoke(() => 
            {
                foreach (var group in inputsMsg.BitValues.Keys)
                {
                    var val = inputsMsg.BitValues[group];
                    // Group keys map to positions counted from 'A': key 'C' gives 67 - 65 = 2, the
                    // third group.
                    var collectionIndex = Convert.ToInt32(group) - Convert.ToInt32('A');
                    LiveDataBitInputs[collectionIndex].ForcedActiveBitsMask = val;
                }
            });
        }

        private void OnRealtimeBitOutputsUpdatedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is RealtimeOutputsUpdatedMessage outputsMsg)) { return; }
            if (outputsMsg.OutputValues == null || outputsMsg.OutputValues.Count == 0) { return; }
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var group in outputsMsg.OutputValues.Keys)
                {
                    var val = outputsMsg.OutputValues[group];
                    var collectionIndex = Convert.ToInt32(group) - Convert.ToInt32('A');
                    LiveDataBitOutputs[collectionIndex].ForcedActiveBitsMask = val;
                    // Receiving values for a group turns its editing on, undoing DisableBitOutputs
                    // for that group only.
                    LiveDataBitOutputs[collectionIndex].BitEditEnabled = true;
                }
            });
        }

        private PrintReportCommand _printReportCmd;
        public PrintReportCommand PrintReportCmd
        {
            get => _printReportCmd;
            set
            {
                if (Equals(_printReportCmd, value)) { return; }
                _printReportCmd = value;
                OnPropertyChanged();
            }
        }

        private void SetupPrintReportCommands()
        {
            PrintReportCmd = new PrintReportCommand(this);
        }

        /// <summary>
        /// reportFileExtension is "pdf" or "xlsx" with no dot. Any other value returns after the
        /// dialog without publishing anything.
        /// </summary>
        public void PrintReport(string reportFileExtension)
        {
            // With a configuration at plant.cfg and "pdf", the suggested name is plant.pdf. With
            // no configuration path, no name is suggested.
            var pathCfg = ConfigurationHelper.ConfigInstance.CurrentFilePath;
            string reportFilePath = DialogFactory.SaveReportFileDialog(
                    // Set default file name
                    pathCfg != null ? Path.ChangeExtension(pathCfg, reportFileExtension) : null,
                    // Allow Only Pdf if report file extension is pdf, xlsx if it's xlsx
                    reportFileExtension
                );
            // A null path means the dialog gave no file, so nothing is printed.
            if (reportFilePath == null) { return; }

            // create a copy of the report entries so that the original contents don't get cleared out on export;
            // the copies are made here on the UI thread, because the printer reads them on another one
            var registerEntries = m_reportRegisterEntries
                .Select(x => ReportPrintRegisterEntry.FromReportRegisterEntry(x)).ToList();

            var coilEntries = m_reportCoilEntries.Select(x => ReportPrintCoilEntry.FromReportCoilEntry(x)).ToList();

            IDocPrintSettings settings = null;
            switch (reportFileExtension)
            {
                case "pdf":
                    settings = PdfSettingsViewModel;
                    break;
                case "xlsx":
                    settings = ExcelSettingsViewModel;
                    break;
                default:
                    return; //invalid report file name
            }
            // The chosen path is stored on the panel's own settings object, and that same object
            // goes into the message.
            settings.FilePath = reportFilePath;

            // trigger the report generation
            FactoryMessageService.Instance.Publish(new PrintReportMessage() {
                DocInfo = DocInfoSettingsViewModel.ToPrinterDocInfo(),
                PrintSettings = settings,

                RegisterEntries = registerEntries,
                CoilEntries = coilEntries,
            });
        }

        /// <summary>
        /// Called once from the constructor; SavePrintSettings writes the same three objects back.
        /// </summary>
        public void LoadPrintSettings()
        {
            DocInfoSettingsViewModel.Load();
            PdfSettingsViewModel.Load();
            ExcelSettingsViewModel.Load();
        }

        public void SavePrintSettings()
        {
            DocInfoSettingsViewModel.Save();
            PdfSettingsViewModel.Save();
            ExcelSettingsViewModel.Save();
        }

        private ToggleLiveDataEnabledCommand _toggleLiveDataEnabledCmd;
        public ToggleLiveDataEnabledCommand ToggleLiveDataEnabledCmd
        {
            get => _toggleLiveDataEnabledCmd;
            set
            {
                if (Equals(_toggleLiveDataEnabledCmd, value)) { return; }
                _toggleLiveDataEnabledCmd = value;
                OnPropertyChanged();
            }
        }

        private void SetupLiveDataCommands()
        {
            ToggleLiveDataEnabledCmd = new ToggleLiveDataEnabledCommand(this);
        }
    }
}
