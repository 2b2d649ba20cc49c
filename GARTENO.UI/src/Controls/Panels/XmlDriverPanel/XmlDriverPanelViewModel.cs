using IXRITOR.Messages;
using GARTENO.Model;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Messages.XmlDriver;
using GARTENO.Model.XmlDriver;
using GARTENO.UI.Collections;
using GARTENO.UI.Controls.Panels.SavePanel;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Commands;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Formula;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Realtime;
using GARTENO.UI.Controls.Selectors;
using GARTENO.UI.Controls.Selectors.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel
{
    /// <summary>
    /// View model behind the XML driver panel: the driver identity with its GUID history, the Em24
    /// and formula variable rows, and the realtime bit groups and word pairs to publish. It is
    /// filled from the model's current driver settings and sent back on save or export.
    /// </summary>
    internal class XmlDriverPanelViewModel : SavePanelViewModel
    {
        /// <summary>
        /// Working copy of the driver identity; only its name, version, GUID, GUID history and
        /// configuration GUID are used, the variable lists live in the row collections below.
        /// </summary>
        private readonly IXmlDriverSettings m_driverSettings = new XmlDriverSettings();

        private readonly ObservableCollection<Em24VariableViewModel> m_em24Variables = new ObservableCollection<Em24VariableViewModel>();
        private readonly ObservableCollection<FormulaVariableViewModel> m_formulaVariables = new ObservableCollection<FormulaVariableViewModel>();
        private long? m_selectedGuid;

        public XmlDriverPanelViewModel()
        {
            Em24VariablesView = CollectionViewSource.GetDefaultView(m_em24Variables);
            FormulaVariablesView = CollectionViewSource.GetDefaultView(m_formulaVariables);

            ExportXmlDriverCmd = new ExportXmlDriverCommand(this);
            RebuildXmlDriverCmd = new RebuildXmlDriverCommand(this);

            SubscribeMessages();
        }

        #region Properties

        public ExportXmlDriverCommand ExportXmlDriverCmd { get; }

        public RebuildXmlDriverCommand RebuildXmlDriverCmd { get; }

        public string DriverConfigName
        {
            get => m_driverSettings.DriverConfigName;
            set
            {
                if (string.Equals(m_driverSettings.DriverConfigName, value)) return;
                m_driverSettings.DriverConfigName = value;
                OnPropertyChanged();
            }
        }

        public string DriverVersion => m_driverSettings.DriverVersion;

        /// <summary>
        /// The GUID history, listed in the panel's GUID box.
        /// </summary>
        public ObservableCollection<long> Guids { get; } = new ObservableCollection<long>();

        /// <summary>
        /// The GUID picked in the GUID box; it becomes the driver's GUID in UpdateCurrentGuid. Null
        /// while the box has no selection.
        /// </summary>
        public long? SelectedGuid
        {
            get => m_selectedGuid;
            set => SetProperty(ref m_selectedGuid, value);
        }

        public ICollectionView Em24VariablesView { get; }

        public ICollectionView FormulaVariablesView { get; }

        /// <summary>
        /// Names offered by the Em24 name boxes; TryAddEm24Name adds the ones typed there.
        /// </summary>
        public ObservableCollection<string> Em24Names { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Units offered by the measure unit boxes; TryAddFormulaMeasureUnit adds the ones typed
        /// there.
        /// </summary>
        public ObservableCollection<string> FormulaMeasureUnits { get; } = new ObservableCollection<string>();

        public ChildObservableCollection<IGroupBitSelector> RealtimeBitInputs { get; } = TableBitSelector.CreateDefaultGroups();

        public ChildObservableCollection<IGroupBitSelector> RealtimeBitOutputs { get; } = TableBitSelector.CreateDefaultGroups();

        public ChildObservableCollection<IGroupPairSelector> RealtimeWordInputs { get; } = TablePairSelector.CreateDefaultGroupPairs();

        public ChildObservableCollection<IGroupPairSelector> RealtimeWordOutputs { get; } = TablePairSelector.CreateDefaultGroupPairs();

        protected override IMessageModel RequestDataUpdateMessage => new GetCurrentXmlDriverSettingsMessage(null);

        #endregion

        #region Save panel

        public override void ApplyChanges()
        {
            FactoryMessageService.Instance.Publish(new UpdateCurrentXmlDriverSettingsMessage(ConvertToModel()));
        }

        /// <summary>
        /// The model answers with its current settings, which refill the panel.
        /// </summary>
        public override void RevertChanges()
        {
            FactoryMessageService.Instance.Publish(new RevertXmlDriverSettingsMessage());
        }

        #endregion

        #region Em24 variables

        /// <summary>
        /// Inserts a manually added copy of the row just below it; a null row does nothing.
        /// </summary>
        public void AddEm24VariableCopy(Em24VariableViewModel item)
        {
            if (item == null) return;

            var copy = item.CreateClone();
            copy.IsManuallyAdded = true;
            m_em24Variables.Insert(m_em24Variables.IndexOf(item) + 1, copy);
        }

        public void RemoveEm24Variable(Em24VariableViewModel item)
        {
            if (item == null) return;

            m_em24Variables.Remove(item);
        }

        public void TryAddEm24Name(string name)
        {
            if (string.IsNullOrEmpty(name) || Em24Names.Contains(name)) return;

            Em24Names.Add(name);
        }

        #endregion

        #region Formula variables

        /// <summary>
        /// Inserts a manually added copy of the row just below it; a null row does nothing.
        /// </summary>
        public void AddFormulaVariableCopy(FormulaVariableViewModel item)
        {
            if (item == null) return;

            var copy = item.CreateClone();
            copy.IsManuallyAdded = true;
            m_formulaVariables.Insert(m_formulaVariables.IndexOf(item) + 1, copy);
        }

        public void RemoveFormulaVariable(FormulaVariableViewModel item)
        {
            if (item == null) return;

            m_formulaVariables.Remove(item);
        }

        public void TryAddFormulaMeasureUnit(string measureUnit)
        {
            if (string.IsNullOrEmpty(measureUnit) || FormulaMeasureUnits.Contains(measureUnit)) return;

            FormulaMeasureUnits.Add(measureUnit);
        }

        #endregion

        #region GUIDs

        /// <summary>
        /// Creates a new driver GUID, which is added to the history and selected.
        /// </summary>
        public void AddAnotherGuid()
        {
            m_driverSettings.CreateNewGuid();
            UpdateGuids();
        }

        /// <summary>
        /// Removes the selected GUID from the history; when it was the driver's GUID, the newest
        /// one left takes its place.
        /// </summary>
        public void DeleteCurrentGuid()
        {
            if (!SelectedGuid.HasValue) return;

            m_driverSettings.DeleteGuidFromHistory(SelectedGuid.Value);
            UpdateGuids();
        }

        public void UpdateCurrentGuid()
        {
            if (!SelectedGuid.HasValue) return;

            m_driverSettings.DriverGuid = SelectedGuid.Value;
        }

        /// <summary>
        /// Refills the GUID box from the history and selects the driver's GUID. The GUID is read
        /// first: clearing the box empties its selection, and refilling it selects nothing.
        /// </summary>
        private void UpdateGuids()
        {
            var driverGuid = m_driverSettings.DriverGuid;

            Guids.Clear();
            foreach (var item in m_driverSettings.DriverGuidHistory ?? Enumerable.Empty<IGuidHistoryItem>())
                Guids.Add(item.Guid);

            SelectedGuid = driverGuid;
        }

        #endregion

        #region Model conversion

        /// <summary>
        /// Builds new driver settings from the panel; the realtime lists hold only the published
        /// bits and word pairs.
        /// </summary>
        public IXmlDriverSettings ConvertToModel()
        {
            var settings = new XmlDriverSettings
            {
                DriverConfigName = m_driverSettings.DriverConfigName,
                DriverVersion = m_driverSettings.DriverVersion,
                DriverGuid = m_driverSettings.DriverGuid,
                DriverGuidHistory = new List<IGuidHistoryItem>(m_driverSettings.DriverGuidHistory ?? Enumerable.Empty<IGuidHistoryItem>()),
                LastCfgGuid = m_driverSettings.LastCfgGuid,
            };

            settings.Em24Vars = m_em24Variables.Select(x => x.ConvertToModel()).ToList();
            settings.FormulaVars = m_formulaVariables.Select(x => x.ConvertToModel()).ToList();
            settings.RealtimeBitVars = RealtimeBitInputs.SelectMany(x => x.ConvertToModel(IoType.Input))
                .Concat(RealtimeBitOutputs.SelectMany(x => x.ConvertToModel(IoType.Output))).ToList();
            settings.RealtimeWordVars = RealtimeWordInputs.Select(x => x.ConvertToModel(IoType.Input))
                .Concat(RealtimeWordOutputs.Select(x => x.ConvertToModel(IoType.Output)))
                .Where(x => x != null).ToList();

            return settings;
        }

        /// <summary>
        /// Fills the panel from the model's settings; the GUID history is copied, so GUIDs added or
        /// deleted here reach the model only on save.
        /// </summary>
        private void ConvertFromModel(IXmlDriverSettings settings)
        {
            m_driverSettings.DriverConfigName = settings.DriverConfigName;
            m_driverSettings.DriverVersion = settings.DriverVersion;
            m_driverSettings.DriverGuid = settings.DriverGuid;
            m_driverSettings.DriverGuidHistory = new List<IGuidHistoryItem>(settings.DriverGuidHistory ?? Enumerable.Empty<IGuidHistoryItem>());
            m_driverSettings.LastCfgGuid = settings.LastCfgGuid;

            m_em24Variables.Clear();
            foreach (var variable in settings.Em24Vars)
            {
                var row = new Em24VariableViewModel(this);
                row.ConvertFromModel(variable);
                m_em24Variables.Add(row);
                TryAddEm24Name(row.Em24Name);
            }

            m_formulaVariables.Clear();
            foreach (var variable in settings.FormulaVars)
            {
                var row = new FormulaVariableViewModel(this);
                row.ConvertFromModel(variable);
                m_formulaVariables.Add(row);
                TryAddFormulaMeasureUnit(row.MeasureUnit);
            }

            foreach (var group in RealtimeBitInputs)
                group.Value = PublishedBits(settings.RealtimeBitVars, group.Group, IoType.Input);
            foreach (var group in RealtimeBitOutputs)
                group.Value = PublishedBits(settings.RealtimeBitVars, group.Group, IoType.Output);

            foreach (var pair in RealtimeWordInputs)
                CopyWordPair(pair, settings.RealtimeWordVars, IoType.Input);
            foreach (var pair in RealtimeWordOutputs)
                CopyWordPair(pair, settings.RealtimeWordVars, IoType.Output);

            UpdateGuids();
            OnPropertyChanged(nameof(DriverConfigName));
            OnPropertyChanged(nameof(DriverVersion));
        }

        /// <summary>
        /// Bit i of the result is set when channel i + 1 of the group is published, the reverse of
        /// IGroupBitSelectorExtensions.ConvertToModel.
        /// </summary>
        private static int PublishedBits(IEnumerable<IRealtimeBitVariable> variables, char group, IoType channelType)
        {
            var value = 0;
            foreach (var variable in variables.Where(x => x.IsPublished && x.Identifier != null
                                                          && x.Identifier.ChannelType == channelType
                                                          && x.Identifier.GroupName == group))
                value |= 1 << (variable.Identifier.GroupIndex - 1);

            return value;
        }

        /// <summary>
        /// A word pair is keyed by its first group; a pair the model does not list is unchecked.
        /// </summary>
        private static void CopyWordPair(IGroupPairSelector pair, IEnumerable<IRealtimeWordVariable> variables, IoType channelType)
        {
            var variable = variables.FirstOrDefault(x => x.Identifier != null
                                                         && x.Identifier.ChannelType == channelType
                                                         && x.Identifier.GroupName == pair.Group);

            pair.IsChecked = variable?.IsPublished ?? false;
            pair.GroupName = variable?.VarName;
        }

        #endregion

        #region Messages

        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnCurrentXmlDriverSettingsMsg, SystemNames.Messages.Model.XmlDriver.Current);
        }

        private void OnCurrentXmlDriverSettingsMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is CurrentXmlDriverSettingsMessage driverMsg) || driverMsg.DriverSettings == null) return;

            // The rows and selectors are bound to the view, so they are refilled on the UI thread.
            Application.Current.Dispatcher.Invoke(() => ConvertFromModel(driverMsg.DriverSettings));
        }

        #endregion
    }
}
