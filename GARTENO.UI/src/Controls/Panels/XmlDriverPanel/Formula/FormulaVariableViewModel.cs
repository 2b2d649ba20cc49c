/*
 * Wraps a formula variable for editing in the XML driver panel and converts it to and from the
 * model IFormulaVariable. ConvertFromModel copies a model in through the interface CopyFrom, then
 * derives ChannelsString and the two original-width flags; ConvertToModel builds a new
 * FormulaVariable from this instance. Many setters also raise notifications for derived properties
 * such as IsPublished, CanBePublished and RequiresMux, whose getters recompute from current state
 * on every read. The signed/unsigned toggles rewrite the measure-range fields in place and keep 8
 * or 16 bits according to the stored width flag or the current range.
 */
namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Formula
{
    using GARTENO.Model;
    using GARTENO.Model.Channels.Protocols;
    using GARTENO.Model.Interfaces.Channels;
    using GARTENO.Model.Interfaces.XmlDriver;
    using GARTENO.Model.Utils;
    using GARTENO.Model.XmlDriver.Variables;
    using GARTENO.Model.XmlDriver.Variables.Formula;

    using GARTENO.UI.Controls.FilterGrid;
    using GARTENO.UI.Interfaces.XmlDriver;
    using System;
    using System.Collections.Generic;
    using GARTENO.Localization;

    internal class FormulaVariableViewModel
        : BindableBase
        , IFormulaVariableUI
    {
        #region Fields

        /// <summary>
        /// Panel that owns this item; the first constructor sets it, and CopyFrom passes the same
        /// reference on to copies and clones.
        /// </summary>
        private XmlDriverPanelViewModel m_panelViewModel;
        private bool m_isManuallyAdded;
        private FormulaType m_formula;
        private string? m_channelsString;
        private IChannelRange? m_channelsRange;
        /// <summary>
        /// Follows m_channelsRange each time ChannelsRange accepts a new value, but it can also be
        /// assigned on its own through OriginalChannelsRange.
        /// </summary>
        private IChannelRange? m_originalChannelsRange;
        private int m_muxValue;
        private VarModes m_publishMode;
        private string? m_measureUnit;
        /// <summary>
        /// Set only by ConvertFromModel and CopyFrom; only the raw flag drives
        /// PublishRawAsUnsigned, while the converted toggle reads the width of the current
        /// converted range instead.
        /// </summary>
        private bool m_originalRawVarWas16Bit;
        private bool m_originalConvertedVarWas16Bit;
        private bool m_shouldBePublished = true;
        private string m_varName = string.Empty;
        private string m_protocol = string.Empty;
        private FormulaVariableRange m_rawMeasureRange = FormulaVariableRange.Signed8;
        private FormulaVariableRange m_convertedMeasureRange = FormulaVariableRange.Signed16;

        #endregion Fields

        #region Surrogated IFormulaVariable Properties

        public bool CanBePublished
        {
            // Recomputed from this instance on each read; the VarName, ChannelsRange and
            // PublishMode setters raise a notification for it.
            get => FormulaVariableExtensions.CanBePublished(this);
        }

        public bool ShouldBePublished
        {
            get => m_shouldBePublished;
            set
            {
                if (m_shouldBePublished == value)
                    return;

                SetProperty(ref m_shouldBePublished, value);
                // IsPublished is announced too, because its getter reads this flag.
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public bool IsPublished
        {
            // Both conditions must hold: with ShouldBePublished true and CanBePublished false,
            // this reads false.
            get => ShouldBePublished && FormulaVariableExtensions.CanBePublished(this);
            set
            {
                // Compares against the computed value, so setting false while CanBePublished is
                // false returns here and leaves ShouldBePublished unchanged.
                if (IsPublished == value)
                    return;

                // Only the stored intent changes: if CanBePublished is false, setting true leaves
                // IsPublished reading false while ShouldBePublished stays true.
                ShouldBePublished = value;
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public bool IsManuallyAdded
        {
            get => m_isManuallyAdded;
            set
            {
                if (m_isManuallyAdded == value)
                    return;

                m_isManuallyAdded = value;
                OnPropertyChanged(nameof(IsManuallyAdded));
            }
        }

        public bool HasBeenInvalidated
        {
            // Computed by the shared base-variable extension on each read; no setter in this class
            // raises a notification for it.
            get => BaseVariableExtensions.HasBeenInvalidated(this);
        }

        public string VarName
        {
            get => m_varName;
            set
            {
                // Ordinal comparison, so a change of letter case alone counts as a change and is
                // stored and notified.
                if (string.Equals(m_varName, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref m_varName, value);

                // these 2 properties are based on the VarName and should therefore be updated when it changes
                OnPropertyChanged(nameof(CanBePublished));
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public FormulaType Formula
        {
            get => m_formula;
            set
            {
                if (m_formula == value)
                    return;

                m_formula = value;
                OnPropertyChanged(nameof(Formula));
            }
        }

        public string Protocol
        {
            get => m_protocol;
            set
            {
                if (string.Equals(m_protocol, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref m_protocol, value);
                // RequiresMux is computed from Protocol, so its bindings are refreshed whenever
                // the protocol text changes.
                OnPropertyChanged(nameof(RequiresMux));
            }
        }

        public string? ChannelsString
        {
            get => m_channelsString;
            set
            {
                if (string.Equals(m_channelsString, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref m_channelsString, value);
            }
        }

        public string? ChannelsType
        {
            // Null when no range is set; otherwise the text form of the range's channel type.
            get => ChannelsRange?.ChannelType.ToString();
        }

        public IChannelRange? ChannelsRange
        {
            get => m_channelsRange;
            set
            {
                if (Equals(m_channelsRange, value))
                    return;

                SetProperty(ref m_channelsRange, value);
                // Each accepted new range also becomes the original range, replacing any value
                // assigned to OriginalChannelsRange before.
                OriginalChannelsRange = m_channelsRange;

                // These notifications come after both fields are updated, so listeners read the
                // new range in ChannelsType and in the publish properties.
                OnPropertyChanged(nameof(ChannelsType));
                OnPropertyChanged(nameof(CanBePublished));
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public IChannelRange? OriginalChannelsRange
        {
            get => m_originalChannelsRange;
            set
            {
                if (Equals(m_originalChannelsRange, value))
                    return;

                m_originalChannelsRange = value;
                OnPropertyChanged(nameof(OriginalChannelsRange));
            }
        }

        public int MuxValue
        {
            get => m_muxValue;
            set
            {
                if (m_muxValue == value)
                    return;

                SetProperty(ref m_muxValue, value);
            }
        }

        public bool RequiresMux
        {
            // Decided only by the protocol string, evaluated on every read.
            get => GARTENO.Model.Channels.Protocols.ProtocolExtensions.IsMuxProtocol(Protocol);
        }

        public VarModes PublishMode
        {
            get => m_publishMode;
            set
            {
                if (m_publishMode == value)
                    return;

                // The field is stored before any notification, so every listener reads the new
                // flags; PublishMode itself is announced last.
                m_publishMode = value;
                OnPropertyChanged(nameof(PublishRawValue));
                OnPropertyChanged(nameof(PublishConvertedValue));

                OnPropertyChanged(nameof(CanBePublished));
                OnPropertyChanged(nameof(IsPublished));

                OnPropertyChanged(nameof(PublishMode));
            }
        }

        public bool PublishRawValue
        {
            // Example: with PublishMode set to Raw | Converted, both PublishRawValue and
            // PublishConvertedValue read true.
            get => (PublishMode & VarModes.Raw) != 0;
            set
            {
                if (PublishRawValue == value)
                    return;

                // Toggles only the Raw flag and leaves every other mode bit as it is.
                if (value)
                    PublishMode |= VarModes.Raw;
                else
                    PublishMode &= ~VarModes.Raw;

                OnPropertyChanged(nameof(PublishRawValue));
            }
        }

        public bool PublishConvertedValue
        {
            get => (PublishMode & VarModes.Converted) != 0;
            set
            {
                if (PublishConvertedValue == value)
                    return;

                // Toggles only the Converted flag and leaves every other mode bit as it is.
                if (value)
                    PublishMode |= VarModes.Converted;
                else
                    PublishMode &= ~VarModes.Converted;

                OnPropertyChanged(nameof(PublishConvertedValue));
            }
        }

        public VarModes AllowedPublishModes
        {
            // Recomputed from this instance on each read; the two Allowed flags below each test
            // one bit of it, so a result of Raw alone gives AllowedRawValue true and
            // AllowedConvertedValue false.
            get => BaseVariableExtensions.AllowedPublishModes(this);
        }

        public bool AllowedRawValue
        {
            get => (AllowedPublishModes & VarModes.Raw) != 0;
        }

        public bool AllowedConvertedValue
        {
            get => (AllowedPublishModes & VarModes.Converted) != 0;
        }

        public string? MeasureUnit
        {
            get => m_measureUnit;
            set
            {
                if (string.Equals(m_measureUnit, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref m_measureUnit, value);
            }
        }

        public FormulaVariableRange RawMeasureRange
        {
            get => m_rawMeasureRange;
            set
            {
                if (m_rawMeasureRange == value)
                    return;

                SetProperty(ref m_rawMeasureRange, value);
                // PublishRawAsUnsigned reads its answer from this field, so its binding is
                // refreshed whenever the raw range changes.
                OnPropertyChanged(nameof(PublishRawAsUnsigned));
            }
        }

        public FormulaVariableRange ConvertedMeasureRange
        {
            get => m_convertedMeasureRange;
            set
            {
                if (m_convertedMeasureRange == value)
                    return;

                SetProperty(ref m_convertedMeasureRange, value);
                OnPropertyChanged(nameof(PublishConvertedAsUnsigned));
            }
        }

        /// <summary>
        /// Indicates whether the original raw measure value was derived from a 16-bit source.
        /// Used to preserve the 16-bit range type when toggling between signed/unsigned.
        /// </summary>
        public bool OriginalRawVarWas16Bit
        {
            get => m_originalRawVarWas16Bit;
            private set
            {
                if (m_originalRawVarWas16Bit == value)
                    return;

                m_originalRawVarWas16Bit = value;
                OnPropertyChanged(nameof(OriginalRawVarWas16Bit));
            }
        }

        /// <summary>
        /// Indicates whether the original converted measure value was derived from a 16-bit source.
        /// Used to preserve the 16-bit range type when toggling between signed/unsigned.
        /// </summary>
        public bool OriginalConvertedVarWas16Bit
        {
            get => m_originalConvertedVarWas16Bit;
            private set
            {
                if (m_originalConvertedVarWas16Bit == value)
                    return;

                m_originalConvertedVarWas16Bit = value;
                OnPropertyChanged(nameof(OriginalConvertedVarWas16Bit));
            }
        }

        public bool PublishRawAsUnsigned
        {
            // Reads signedness only: Unsigned8 and Unsigned16 give true, Signed8 and Signed16 give
            // false.
            get => IsUnsignedFormulaRange(m_rawMeasureRange);
            set
            {
                if (PublishRawAsUnsigned == value)
                    return;

                // Writes the field directly, so RawMeasureRange raises no change notification when
                // signedness flips; the bit width comes from the original, for example a Signed16
                // original with unsigned set gives Unsigned16.
                m_rawMeasureRange = ToFormulaRange(value, OriginalRawVarWas16Bit);
                OnPropertyChanged(nameof(PublishRawAsUnsigned));
            }
        }

        public bool PublishConvertedAsUnsigned
        {
            get => IsUnsignedFormulaRange(m_convertedMeasureRange);
            set
            {
                if (PublishConvertedAsUnsigned == value)
                    return;

                // Same as the raw case: the field is written directly, but the width is taken from
                // the current converted range.
                m_convertedMeasureRange = ToFormulaRange(value, Is16BitRange(m_convertedMeasureRange));
                OnPropertyChanged(nameof(PublishConvertedAsUnsigned));
            }
        }

        /// <summary>
        /// Returns true if the range represents an unsigned variant (Unsigned8 or Unsigned16).
        /// This only indicates signedness; it does not imply 8-bit vs 16-bit sizing.
        /// </summary>
        private static bool IsUnsignedFormulaRange(FormulaVariableRange range)
        {
            return range == FormulaVariableRange.Unsigned8 || range == FormulaVariableRange.Unsigned16;
        }

        private static bool Is16BitRange(FormulaVariableRange range)
        {
            // Only Signed16 and Unsigned16 count as 16-bit; any other range value leads
            // ToFormulaRange to pick an 8-bit range.
            return range == FormulaVariableRange.Signed16 || range == FormulaVariableRange.Unsigned16;
        }

        /// <summary>
        /// Maps the original 16-bit info and requested signedness to the correct FormulaVariableRange.
        /// For 16-bit originals: Signed16 (signed) or Unsigned16 (unsigned).
        /// For non-16-bit originals (e.g. Signed8): Signed8 (signed) or Unsigned8 (unsigned).
        /// </summary>
        private static FormulaVariableRange ToFormulaRange(bool asUnsigned, bool originalWas16Bit)
        {
            if (originalWas16Bit)
                return asUnsigned ? FormulaVariableRange.Unsigned16 : FormulaVariableRange.Signed16;
            else
                return asUnsigned ? FormulaVariableRange.Unsigned8 : FormulaVariableRange.Signed8;
        }
        #endregion // Surrogated IFormulaVariable Properties

        #region Constructors

        /// <summary>
        /// Runs the interface Reset before storing the panel reference.
        /// </summary>
        public FormulaVariableViewModel(XmlDriverPanelViewModel panelViewModel)
        {
            ((IFormulaVariable)this).Reset();

            m_panelViewModel = panelViewModel;
        }

        /// <summary>
        /// Copy constructor: no Reset runs here, and every value comes from CopyFrom; a null item
        /// leaves the declared field defaults and no panel.
        /// </summary>
        public FormulaVariableViewModel(FormulaVariableViewModel item)
        {
            CopyFrom(item);
        }

        public XmlDriverPanelViewModel PanelViewModel => m_panelViewModel;

        #endregion // Constructors

        #region Methods

        public FormulaVariableViewModel CreateClone()
        {
            // The clone shares this item's panel reference rather than getting a panel of its own.
            return new FormulaVariableViewModel(this);
        }

        public void CopyFrom(FormulaVariableViewModel variable)
        {
            // A null source leaves this instance unchanged.
            if (variable == null)
                return;
            ((IFormulaVariable)this).CopyFrom(variable);
            
            // After the interface copy, the panel reference and the properties below are taken
            // directly from the source view model.
            m_panelViewModel = variable.m_panelViewModel;

            // These go through the setters, so each value that differs from the current one raises
            // its change notification.
            ChannelsString = variable.ChannelsString;
            MuxValue = variable.MuxValue;
            MeasureUnit = variable.MeasureUnit;
            OriginalRawVarWas16Bit = variable.OriginalRawVarWas16Bit;
            OriginalConvertedVarWas16Bit = variable.OriginalConvertedVarWas16Bit;
        }

        public bool MatchesFilter(FilterSettings? filterSettings)
        {
            // With no filter, every item matches.
            if (FilterHelper.IsNullFilter(filterSettings))
                return true;

            // The filter sees five named text values; MuxValue is passed as null when the protocol
            // needs no mux, so for non-mux protocols the filter gets no mux text.
            return
                FilterHelper.MatchesFilter(new Dictionary<string, string?>()
                {
                    {nameof(VarName), VarName },
                    {nameof(Protocol), Protocol },
                    {nameof(ChannelsString), ChannelsString },
                    {nameof(MuxValue), RequiresMux ? MuxValue.ToString() : null },
                    {nameof(MeasureUnit), MeasureUnit },
                }, filterSettings!);
        }

        public void ConvertFromModel(IFormulaVariable? variable)
        {
            ((IFormulaVariable)this).CopyFrom(variable);

            // Derived from the range that was just copied in; it becomes null when that range is
            // null.
            ChannelsString = ChannelsRange?.ToString();

            // Records each original width so that later signed/unsigned toggles keep 16-bit ranges
            // 16-bit; for example, a loaded Unsigned16 stays within Signed16/Unsigned16.
            OriginalRawVarWas16Bit = Is16BitRange(RawMeasureRange);
            OriginalConvertedVarWas16Bit = Is16BitRange(ConvertedMeasureRange);
        }

        public IFormulaVariable ConvertToModel()
        {
            // Each call returns a new FormulaVariable, filled by its own CopyFrom from this view
            // model.
            var variable = new FormulaVariable();
            variable.CopyFrom(this);

            return variable;
        }

        #endregion Methods
    }
}
