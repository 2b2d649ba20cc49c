/*
 * Backs the channels panel buttons that apply or remove protocols, options and formulas on the
 * selected channels. The constructor subscribes to message bus topics, and the handlers turn
 * incoming messages into bound maps: whether each asset or formula can be applied, its tooltip,
 * and a highlight brush for formulas in use. The commands call back into ToggleProtocol,
 * RemoveProtocol, ToggleOrReplaceFormula or RemoveFormula. Each of these wraps the cached
 * selection into a request message and publishes it, or publishes a user feedback message instead
 * when nothing is selected. The update methods change their maps in place and then raise a change
 * notification for the whole map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IXRITOR.Messages;
using static GARTENO.Localization.Keys.Application.UserMessages;
using static GARTENO.Localization.Keys.Windows;
using static GARTENO.Localization.Keys.Windows.ChannelsPanel;
using static GARTENO.Localization.Keys.Windows.FormulaEditorPanel;
using GARTENO.Model;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Messages;
using GARTENO.Model.Messages.CustomFormula;
using GARTENO.Model.Messages.Dupline;
using GARTENO.Model.Messages.Settings;
using GARTENO.Model.Messages.UserFeedback;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.ChannelsPanel.Commands;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel
{
    internal class ChannelsPanelViewModel : ViewModelBase
    {
        // Available protocols presets
        public string AllProtocols { get; } = "GARTENO.Model.Protocols.";
        /// <summary>
        /// These full identifiers are what the buttons pass as a command parameter and what
        /// AssetCanBeAppliedMap is keyed by. AssetTooltips uses the short names instead, and the
        /// map in UpdateAssetTooltips translates between the two forms.
        /// </summary>
        public string AnalinkStandard { get; } = "GARTENO.Model.Protocols.Analink.Standard";
        public string AnalinkNoPresence { get; } = "GARTENO.Model.Protocols.Analink.NoPresence";
        public string EightBitStandard { get; } = "GARTENO.Model.Protocols.EightBits.Standard";
        public string EightBitWithMux { get; } = "GARTENO.Model.Protocols.EightBits.WithMux";
        public string BcdStandard { get; } = "GARTENO.Model.Protocols.Bcd.Standard";
        public string BcdWithMux { get; } = "GARTENO.Model.Protocols.Bcd.WithMux";
        public string Em24Alarm { get; } = "GARTENO.Model.Protocols.Em24.Alarm";
        public string Em24Analog { get; } = "GARTENO.Model.Protocols.Em24.Analog";
        public string Em24Counter { get; } = "GARTENO.Model.Protocols.Em24.Counter";

        // Available options presets
        public string AllOptions { get; } = "GARTENO.Model.Options.";
        public string SplitIO { get; } = "GARTENO.Model.Options.SplitIO";
        public string DoubleScan { get; } = "GARTENO.Model.Options.DoubleScan";
        public string SetOutput { get; } = "GARTENO.Model.Options.SetOutput";

        // Available formulas presets
        public string AllFormulas { get; } = "GARTENO.Model.Formulas.";


        // Current selected channels
        private List<string> _selectedChannels;

        // Current selected channels type
        private IoType _channelsType;

        // Current setting for the bus faulty behavior
        private bool _clearOutputsWhenBusFaulty;
        /// <summary>
        /// ToggleProtocolCommand links this property, so changing it re-evaluates CanExecute; the
        /// SetOutput option can only be applied while it is true.
        /// </summary>
        public bool ClearOutputsWhenBusFaulty
        {
            get => _clearOutputsWhenBusFaulty;
            set
            {
                if (_clearOutputsWhenBusFaulty == value) return;
                SetProperty(ref _clearOutputsWhenBusFaulty, value, nameof(ClearOutputsWhenBusFaulty));
            }
        }


        // Toggle a protocol
        private ToggleProtocolCommand _toggleProtocolCmd;
        public ToggleProtocolCommand ToggleProtocolCmd
        {
            get => _toggleProtocolCmd;
            set
            {
                if (Equals(_toggleProtocolCmd, value)) return;
                _toggleProtocolCmd = value;
                OnPropertyChanged();
            }
        }

        // Remove a protocol
        private DeleteProtocolCommand _deleteProtocolCmd;
        public DeleteProtocolCommand DeleteProtocolCmd
        {
            get => _deleteProtocolCmd;
            set
            {
                if (Equals(_deleteProtocolCmd, value)) return;
                _deleteProtocolCmd = value;
                OnPropertyChanged();
            }
        }

        // Protocols and options apply buttons
        private IDictionary<string, bool> _assetCanBeAppliedMap;
        /// <summary>
        /// A null map makes ToggleProtocolCommand allow every asset. Once the map is non-null, the
        /// command indexes it directly, so it must contain every identifier a bound button passes.
        /// </summary>
        public IDictionary<string, bool> AssetCanBeAppliedMap
        {
            get => _assetCanBeAppliedMap;
            protected set
            {
                // Equals compares dictionary references here, so mutating the same instance never
                // reaches OnPropertyChanged through this setter.
                if (Equals(_assetCanBeAppliedMap, value)) return;
                _assetCanBeAppliedMap = value;
                OnPropertyChanged();
            }
        }

        // Protocols and options apply buttons tooltips
        private IDictionary<string, string> _assetTooltips;
        /// <summary>
        /// Keyed by the short names such as "SplitIO", not the full identifiers; a null value means
        /// the button shows no tooltip.
        /// </summary>
        public IDictionary<string, string> AssetTooltips
        {
            get => _assetTooltips;
            protected set
            {
                if (Equals(_assetTooltips, value)) return;
                _assetTooltips = value;
                OnPropertyChanged();
            }
        }

        // Toggle or replace a formula (depending on the formula on the dup)
        private ToggleOrReplaceFormulaCommand _toggleOrReplaceFormulaCmd;
        public ToggleOrReplaceFormulaCommand ToggleOrReplaceFormulaCmd
        {
            get => _toggleOrReplaceFormulaCmd;
            set
            {
                if (Equals(_toggleOrReplaceFormulaCmd, value)) return;
                _toggleOrReplaceFormulaCmd = value;
                OnPropertyChanged();
            }
        }

        // Remove a formula
        private DeleteFormulaCommand _deleteFormulaCmd;
        public DeleteFormulaCommand DeleteFormulaCmd
        {
            get => _deleteFormulaCmd;
            set
            {
                if (Equals(_deleteFormulaCmd, value)) return;
                _deleteFormulaCmd = value;
                OnPropertyChanged();
            }
        }

        // Formulas apply buttons (custom formulas can be disabled)
        private IDictionary<FormulaType, bool> _formulaCanBeAppliedMap;
        /// <summary>
        /// Linked by ToggleOrReplaceFormulaCommand, so every notification on this property
        /// re-evaluates which formula buttons are enabled.
        /// </summary>
        public IDictionary<FormulaType, bool> FormulaCanBeAppliedMap 
        {
            get => _formulaCanBeAppliedMap;
            protected set
            {
                if (Equals(_formulaCanBeAppliedMap, value)) return;
                _formulaCanBeAppliedMap = value;
                OnPropertyChanged();
            }
        }

        // Highlight formula apply buttons (depends on the currently used formulas)
        private IDictionary<FormulaType, Brush> _formulaBackgroundMap;
        /// <summary>
        /// Formulas in use get DarkOrange and all others get Transparent, as set by
        /// UpdateFormulaBackgroundMap.
        /// </summary>
        public IDictionary<FormulaType, Brush> FormulaBackgroundMap
        {
            get => _formulaBackgroundMap;
            protected set
            {
                if (Equals(_formulaBackgroundMap, value)) return;
                _formulaBackgroundMap = value;
                OnPropertyChanged();
            }
        }

        // Formulas apply buttons tooltips
        private IDictionary<FormulaType, string> _formulaTooltips;
        public IDictionary<FormulaType, string> FormulaTooltips
        {
            get => _formulaTooltips;
            protected set
            {
                if (Equals(_formulaTooltips, value)) return;
                _formulaTooltips = value;
                OnPropertyChanged();
            }
        }


        public ChannelsPanelViewModel()
        {
            SetupProtocolCommands();
            SetupFormulaCommands();
            // Subscribing before the two publish calls at the end of the constructor means any
            // reply to those requests finds a handler.
            SubscribeMessages();

            // No information received yet, so setup defaults for formulas
            UpdateFormulaCanBeAppliedMap();
            // Called with no arguments, these produce defaults: every formula applicable, no
            // highlight, and plain tooltips.
            UpdateFormulaBackgroundMap();
            
            // Update Tooltips based on status and errors
            UpdateAssetTooltips();
            UpdateFormulaTooltips();

            // Get current selected channels
            FactoryMessageService.Instance.Publish(new SelectionChangedMessage(null, default(IoType)));

            // Get current formulas
            FactoryMessageService.Instance.Publish(new GetCurrentFormulasMessage());
        }


        private void TryApplyOnSelection(IMessageModel msg)
        {
            // A null or empty selection swaps the request for a three-second feedback message, so
            // no request reaches the model without channels.
            if (_selectedChannels == null || _selectedChannels.Count == 0)
            {
                msg = new NewUserFeedbackMessage(Channels.PleaseSelectOneChannel.Localize()) { Timeout = 3 };
            }

            FactoryMessageService.Instance.Publish(msg);
        }

        

        #region Protocols and options

        // Setup the protocol commands
        private void SetupProtocolCommands()
        {
            ToggleProtocolCmd = new ToggleProtocolCommand(this);
            DeleteProtocolCmd = new DeleteProtocolCommand(this);
        }

        // Toggle (apply / remove) a protocol
        public void ToggleProtocol(string protocolName)         // Protocol name can be an Option.
        {
            // The message carries the cached selection list, which OnSelectionChangedMsg replaces
            // on each selection change rather than modifying.
            var toggleMsg = new ToggleAssetMessage(protocolName, _selectedChannels, _channelsType);

            TryApplyOnSelection(toggleMsg);
        }

        public void RemoveProtocol(string protocolName)
        {
            var removeMsg = new RemoveAssetMessage(protocolName, _selectedChannels, _channelsType);

            TryApplyOnSelection(removeMsg);
        }


        // UpdateAssetTooltips of analink / microswitches / protocols / options usage 
        private void UpdateAssetTooltips(IDictionary<string, IEnumerable<string>> assetErrorsMap = null)
        {
            // Init with default
            if (AssetTooltips == null)
            {
                AssetTooltips = new Dictionary<string, string>();
            }


            // Defaults are rewritten on every call, so an error tooltip from an earlier message
            // disappears when a later message no longer reports that asset.
            AssetTooltips["AnalinkStandard"] = Protocols.Tooltips.Standard.Localize();
            AssetTooltips["AnalinkNoPresence"] = Protocols.Tooltips.NoPresence.Localize();

            AssetTooltips["EightBitStandard"] = Protocols.Tooltips.Standard.Localize();
            AssetTooltips["EightBitWithMux"] = Protocols.Tooltips.WithMux.Localize();

            AssetTooltips["BcdStandard"] = Protocols.Tooltips.Standard.Localize();
            AssetTooltips["BcdWithMux"] = Protocols.Tooltips.WithMux.Localize();

            AssetTooltips["Em24Alarm"] = Protocols.Tooltips.Em24Alarm.Localize();
            AssetTooltips["Em24Analog"] = Protocols.Tooltips.Em24Analog.Localize();
            AssetTooltips["Em24Counter"] = Protocols.Tooltips.Em24Counter.Localize();

            AssetTooltips["SplitIO"] = Options.Tooltips.SplitIo.Localize();
            AssetTooltips["DoubleScan"] = Options.Tooltips.DoubleScan.Localize();
            AssetTooltips["SetOutput"] = Options.Tooltips.SetWhenBusFaulty.Localize();


            // Overwrite tooltips it some assets are in error
            if (assetErrorsMap != null)
            {
                // Asset usage message to local identifier map (used for properties in AssetCanBeApplier / Tooltips)
                Dictionary<string, string> messageAssetIdMap = new Dictionary<string, string>
                {
                    ["GARTENO.Model.Protocols.Analink.Standard"] = "AnalinkStandard",
                    ["GARTENO.Model.Protocols.Analink.NoPresence"] = "AnalinkNoPresence",
                    ["GARTENO.Model.Protocols.EightBits.Standard"] = "EightBitStandard",
                    ["GARTENO.Model.Protocols.EightBits.WithMux"] = "EightBitWithMux",
                    ["GARTENO.Model.Protocols.Bcd.Standard"] = "BcdStandard",
                    ["GARTENO.Model.Protocols.Bcd.WithMux"] = "BcdWithMux",
                    ["GARTENO.Model.Protocols.Em24.Alarm"] = "Em24Alarm",
                    ["GARTENO.Model.Protocols.Em24.Analog"] = "Em24Analog",
                    ["GARTENO.Model.Protocols.Em24.Counter"] = "Em24Counter",
                    ["GARTENO.Model.Options.SplitIO"] = "SplitIO",
                    ["GARTENO.Model.Options.DoubleScan"] = "DoubleScan",
                    ["GARTENO.Model.Options.SetOutput"] = "SetOutput"
                };


                // Keys missing from messageAssetIdMap are skipped, as are assets whose error list
                // is empty after blank entries are filtered out.
                foreach (var kvp in assetErrorsMap)
                {
                    string assetKey = kvp.Key;
                    var errors = kvp.Value.Where(x => !string.IsNullOrEmpty(x) && !string.IsNullOrWhiteSpace(x)).ToList();

                    if (errors.Count <= 0) continue;

                    if (messageAssetIdMap.ContainsKey(assetKey))
                    {
                        string assetId = messageAssetIdMap[assetKey];

                        // For example, errors "A" and "B" give the localized title, a newline, "-
                        // A", a newline, then "- B".
                        AssetTooltips[assetId] = CantApplySettingBecause.Title.Localize() + Environment.NewLine +
                                                 string.Join(Environment.NewLine, errors.Select(x => "- " + x));
                    }
                }
            }


            // Remove the "empty" ones, leaving null instead would avoid creating new tooltips
            foreach (var keyTmp in AssetTooltips.Keys.ToList())
            {
                if (string.IsNullOrWhiteSpace(AssetTooltips[keyTmp]))
                {
                    AssetTooltips[keyTmp] = null;
                }
            }

            // Needed because the dictionary is the same instance, so the setter would not notify.
            OnPropertyChanged(nameof(AssetTooltips));   // Force refresh
        }

        #endregion

        #region Formulas

        // Setup the formula commands
        private void SetupFormulaCommands()
        {
            ToggleOrReplaceFormulaCmd = new ToggleOrReplaceFormulaCommand(this);
            DeleteFormulaCmd = new DeleteFormulaCommand(this);
        }

        // Toggle a formula
        public void ToggleOrReplaceFormula(FormulaType formulaType)
        {
            // Which formula the model toggles or replaces is decided by the receiver; this method
            // only packages the type with the selection.
            var toggleMsg = new ToggleOrReplaceFormulaMessage(_selectedChannels, _channelsType)
            {
                FormulaType = formulaType
            };
            TryApplyOnSelection(toggleMsg);
        }

        // Send a message to the UI Service to remove formula 
        public void RemoveFormula(string formulaName)
        {
            // Formulas are removed through the same RemoveAssetMessage as protocols and options,
            // identified by the string the button passes.
            var removeMsg = new RemoveAssetMessage(formulaName, _selectedChannels, _channelsType);

            TryApplyOnSelection(removeMsg);
        }


        // Update FormulaCanBeAppliedMap
        // Called once all formulas are known or when one or more formulas have been updated
        private void UpdateFormulaCanBeAppliedMap(IDictionary<FormulaType, IFormulaSettings> formulas = null)
        {
            // initialize with default for custom formulas
            if (FormulaCanBeAppliedMap == null)
            {
                // On the first call every FormulaType value starts as applicable, including those
                // that are not custom; later calls keep existing entries.
                FormulaCanBeAppliedMap = new Dictionary<FormulaType, bool>();

                foreach (FormulaType formulaTypeTmp in Enum.GetValues(typeof(FormulaType)))
                {
                    FormulaCanBeAppliedMap[formulaTypeTmp] = true;
                }
            }

            // Update ones that actually send update
            if (formulas != null)
            {
                foreach (var formula in formulas)
                {
                    // Only formulas present in the message are overwritten, with their Active
                    // flag; entries for all other formulas keep their previous value.
                    FormulaCanBeAppliedMap[formula.Key] = formula.Value.Active;
                }
            }
            
            OnPropertyChanged(nameof(FormulaCanBeAppliedMap));   // Force refresh
        }


        // Set all formula background back to Transparent and set formulas to Orange if used
        // Update FormulaBackgroundMap
        private void UpdateFormulaBackgroundMap(IEnumerable<FormulaType> usedFormulas = null)
        {
            // Initialize
            if (FormulaBackgroundMap == null)
            {
                FormulaBackgroundMap = new Dictionary<FormulaType, Brush>();
            }

            // Set all formulas to Transparent
            foreach (FormulaType formulaTypeTmp in Enum.GetValues(typeof(FormulaType)))
            {
                // Every formula is reset on each call, so a formula that is no longer in use loses
                // its orange highlight. A null list therefore clears all highlights.
                FormulaBackgroundMap[formulaTypeTmp] = Brushes.Transparent;
            }


            // Color used formulas in Orange
            if (usedFormulas != null)
            {
                foreach (var usedFormulaTmp in usedFormulas)
                {
                    FormulaBackgroundMap[usedFormulaTmp] = Brushes.DarkOrange;  
                }
            }


            OnPropertyChanged(nameof(FormulaBackgroundMap));   // Force refresh
        }


        // Update FormulaTooltips
        // Called once all formulas are known or when one or more formulas have been updated
        private void UpdateFormulaTooltips(IDictionary<FormulaType, IFormulaSettings> formulas = null)
        {
            // initialize with default for custom formulas
            if (FormulaTooltips == null)
            {
                // Only the fixed formulas are set here, once; the custom entries are rewritten by
                // the loop below on every call.
                FormulaTooltips = new Dictionary<FormulaType, string>
                {
                    [FormulaType.LuxA] = Formulas.Tooltips.LuxA.Localize(),
                    [FormulaType.LuxB] = Formulas.Tooltips.LuxB.Localize(),
                    [FormulaType.Anemometer] = Formulas.Tooltips.Anemometer.Localize(),
                    [FormulaType.Humidity] = Formulas.Tooltips.Humidity.Localize(),
                    [FormulaType.Degrees10To35] = Formulas.Tooltips.Degrees10To35.Localize(),
                    [FormulaType.Degrees0To50] = Formulas.Tooltips.Degrees0To50.Localize(),
                    [FormulaType.G43111120] = Formulas.Tooltips.G43111120.Localize(),
                    [FormulaType.BsiTemana] = Formulas.Tooltips.BsiTemana.Localize()
                };
            }

            // Update ones that actually send update
            for (FormulaType formulaTmp = FormulaType.CustomFormula1; formulaTmp <= FormulaType.CustomFormula7; formulaTmp += 1)
            {
                // This gives a 1-based number, so CustomFormula1 becomes 1 and CustomFormula7 becomes 7. The
                // loop relies on CustomFormula1 through CustomFormula7 being consecutive enum values.
                int indexTmp = formulaTmp - FormulaType.CustomFormula1 + 1;

                string formulaName = null;
                // A custom formula absent from this call's dictionary gets formulaName null and
                // falls back to the default name, even if an earlier message had named it.
                if (formulas != null && formulas.ContainsKey(formulaTmp))
                {
                    formulaName = formulas[formulaTmp].CustomName;
                }


                string computedName = null;
                try
                {
                    if (formulaName != null)
                    {
                        // CustomName is used as a format string with the index. For example, "Pump
                        // {0}" on CustomFormula3 gives "Pump 3". A name with unbalanced braces
                        // throws FormatException, which is caught, leaving the default name.
                        computedName = string.Format(formulaName, indexTmp);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }


                // The default is the localized custom formula text with the 1-based index as
                // parameter.
                FormulaTooltips[formulaTmp] = computedName ?? CustomFormula.LocalizeWithParam(indexTmp);
            }

            OnPropertyChanged(nameof(FormulaTooltips));   // Force refresh
        }

        #endregion


        #region Main UI controls
        
        // Subscribe all messages
        private void SubscribeMessages()
        {
            // Each handler checks the message type itself, so a topic carrying another message
            // type is ignored.
            FactoryMessageService.Instance.Subscribe(OnSelectionChangedMsg, "GARTENO.Model.Messages.SelectionChanged");
            FactoryMessageService.Instance.Subscribe(OnAssetCanBeAppliedMsg, "GARTENO.Model.Messages.AssetCanBeApplied");
            FactoryMessageService.Instance.Subscribe(OnCurrentFormulasMsg, "GARTENO.Model.Messages.Formula.Current");
            FactoryMessageService.Instance.Subscribe(OnUpdateCurrentFormulasMsg, "GARTENO.Model.Messages.Formula.UpdateCurrent");
            FactoryMessageService.Instance.Subscribe(OnNewChannelStatus, "GARTENO.Model.Messages.Dupline.NewChannelStatus");
            FactoryMessageService.Instance.Subscribe(OnCurrentSettingsMsg, "GARTENO.Model.Messages.UserSettings.Current");
        }

        // Receive a message and get the list of the current selected channels
        private void OnSelectionChangedMsg(IMessageArgs msgArgs)
        {
            // Null args, a null message or a different message type all end here without changing
            // the cached selection.
            if (!(msgArgs?.Message is SelectionChangedMessage selectionMsg)) return;

            // ToList makes a private copy of the selection; a null selection stays null, which
            // TryApplyOnSelection treats as empty.
            _selectedChannels = selectionMsg.SelectedChannels?.ToList();
            _channelsType = selectionMsg.ChannelsType;
        }

        // Receive a message and show any protocol / option error
        private void OnAssetCanBeAppliedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is AssetCanBeAppliedMessage applyMsg)) return;

            // Need to do this synchronously or user has time to click in between
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The message's dictionary becomes the map itself, and the setter notifies only if
                // it is a different instance.
                AssetCanBeAppliedMap = applyMsg.AssetCanBeAppliedMap;

                // Update Tooltips based on errors
                UpdateAssetTooltips(applyMsg.AssetErrorsMap);


                // Recolor FormulaBackgroundMap, only needs to be done here in this scenario
                UpdateFormulaBackgroundMap(applyMsg.UsedFormulas);
            });
        }

        // All current formulas known, setup everything (Status / Apply buttons / Tooltips)
        private void OnCurrentFormulasMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is CurrentFormulasMessage formulasMsg)) return;

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Availability and tooltips are refreshed together from the same custom formula
                // dictionary; the full and partial formula messages are handled identically.
                UpdateFormulaCanBeAppliedMap(formulasMsg.CustomFormulas);
                UpdateFormulaTooltips(formulasMsg.CustomFormulas);
            });
        }

        // One or more formulas have been updated, update status / apply buttons / Tooltips
        private void OnUpdateCurrentFormulasMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is UpdateCurrentFormulasMessage formulasMsg)) return;

            Application.Current.Dispatcher.Invoke(() =>
            {
                UpdateFormulaCanBeAppliedMap(formulasMsg.CustomFormulas);
                UpdateFormulaTooltips(formulasMsg.CustomFormulas);
            });
        }


        // Receive a message and retrieve all currently used formulas
        private void OnNewChannelStatus(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is NewChannelStatusMessage statusMsg)) return;

            // The query is lazy: it is enumerated inside UpdateFormulaBackgroundMap on the
            // dispatcher thread. Each formula appears once, and channels with NoFormula are left
            // out.
            var usedFormulas = statusMsg.NewChannelStates?.Where(x => x.FormulaType != FormulaType.NoFormula).Select(x => x.FormulaType).Distinct();

            // A message without channel states yields null, which clears all highlights.
            Application.Current.Dispatcher.Invoke(() => UpdateFormulaBackgroundMap(usedFormulas));
        }


        // Protocols / options / formulas settings
        private void OnCurrentSettingsMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is CurrentSettingsMessage settingsMsg)) return;


            // Get current status
            FactoryMessageService.Instance.Publish(new SelectionChangedMessage(_selectedChannels, _channelsType));


            // Settings
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Assigning through the property notifies the bindings, and ToggleProtocolCommand
                // re-evaluates whether SetOutput can be applied.
                ClearOutputsWhenBusFaulty = settingsMsg.UserSettings.ClearOutputsWhenBusFaulty;
            });
        }

        #endregion
    }
}
