/*
 * Builds the Modbus configuration report, a list of register entries that says where each value
 * sits in the PLC map. ToConfigurationReport begins with sixteen fixed real-time status entries.
 * It then resolves each channel's active protocol through ProtocolFactory and asks it for raw and
 * converted entries, passing the multiplexer cycle values from user settings. Per-protocol
 * overloads decide which channel of a group emits entries, and they compute each address and byte
 * mask from base constants, the channel index, the group letter and the mux value. Entries that
 * share an address are folded into the first one, and the result is sorted by address.
 */
using GARTENO.Localization.Keys;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management;
using GARTENO.Model.Management.Protocols;
using GARTENO.Model.Management.Settings;
using GARTENO.Model.Modbus.ConfigurationMap;
using System;
using System.Collections.Generic;
using System.Linq;
using RealTime = GARTENO.Localization.Keys.Windows.ReportsPanel.RealTime;
using Analink = GARTENO.Localization.Keys.Windows.ReportsPanel.Protocols.Analink;
using Bcd = GARTENO.Localization.Keys.Windows.ReportsPanel.Protocols.Bcd;
using EightBit = GARTENO.Localization.Keys.Windows.ReportsPanel.Protocols.EightBit;
using Em24 = GARTENO.Localization.Keys.Windows.ReportsPanel.Protocols.Em24;

namespace GARTENO.Model.Modbus.Report
{
    /// <summary>
    /// Maintains the configuration report for the PLC based only on the channel states.
    /// </summary>
    internal static class ConfigurationReport
    {
        /// <summary>
        /// Returns every report entry for the configuration. Real-time entries come first, then the
        /// entries of each channel in the order GetChannelStates yields them. Because the first
        /// entry seen at an address is the one kept, this order decides which entry survives a
        /// shared address.
        /// </summary>
        internal static IEnumerable<ReportEntry> ToConfigurationReport(this IConfiguration configuration)
        {
            // Without a channel manager there is nothing to report, so the caller gets null rather
            // than a list holding only the real-time entries.
            if (configuration?.ChannelManager == null)
            {
                return null;
            }
            var allEntries = new List<ReportEntry>();
            // Input status words occupy 0x0000 to 0x0007 and output status words occupy 0x0100 to
            // 0x0107, one per pair of letters.
            var rtInputs = RealtimeEntriesList(IoType.Input, 0x0000, RealTime.InputStatus);
            var rtOutputs = RealtimeEntriesList(IoType.Output, 0x0100, RealTime.OutputStatus);
            allEntries.AddRange(rtInputs);
            allEntries.AddRange(rtOutputs);

            // When UserSettings is null, the ?. operator makes both lists null. They are passed on
            // unchanged, and only the mux-based protocols read them.
            var muxValues = configuration.UserSettings?.MuxCycleValues.ToIntValues();
            var em24muxValues = configuration.UserSettings?.Em24MuxCycleValues.ToIntValues();
            // Each element's Value is the channel state. ToList materialises the states before
            // ForEach runs over them.
            configuration.ChannelManager.GetChannelStates(ChannelRange.AllChannels()).Select(x => x.Value).ToList().ForEach(x =>
            {
                var entries = x.ToReportMapEntries(muxValues, em24muxValues);
                // ToReportMapEntries returns null for a null channel, for protocols that emit
                // nothing, and when neither the raw nor the converted start condition holds. These
                // cases are skipped here.
                if (entries != null)
                {
                    allEntries.AddRange(entries);
                }
            });

            // Several channels can map to one register, for example two Analink channels that
            // share a word through different byte masks. Keying by Address keeps one entry per
            // register and appends the Data of each later duplicate to it.
            var filteredDictionary = new Dictionary<int, ReportEntry>();
            foreach (var entry in allEntries)
            {
                // Only entries carried in a list can be null here; the lists themselves were
                // already filtered.
                if (entry == null) { continue; }
                if (filteredDictionary.ContainsKey(entry.Address))
                {
                    filteredDictionary[entry.Address].MergeDataWith(entry);
                    continue;
                }
                filteredDictionary[entry.Address] = entry;
            }
            // Select and OrderBy are deferred, so the sort runs when the caller enumerates the
            // result. The dictionary is captured by that query.
            return filteredDictionary.Select(x => x.Value).OrderBy(x => x.Address);
        }
        
        /// <summary>
        /// Builds eight status entries at consecutive addresses from startAddress. Each entry is
        /// labelled with a pair of letters through descriptionKey.
        /// </summary>
        internal static ICollection<ReportEntry> RealtimeEntriesList(IoType tableType, int startAddress, BaseKey descriptionKey)
        {
            var rtEntries = new List<ReportEntry>(8);
            // Each iteration advances the letter twice, so the labels run A-B, C-D, E-F, through
            // to O-P on the eighth entry.
            var inputRange = 'A';
            for (var index = 0; index < 8; index++)
            {
                // The two increments are evaluated left to right. On the first pass, for example,
                // inputRange is 'A' then 'B', which gives "A-B", and it ends the pass at 'C'.
                var inputName = string.Format("{0}-{1}", inputRange++, inputRange++);
                // The cast to ushort follows from startAddress + index. With 0x0100 and index 7
                // this gives 0x0107.
                var address = (ushort)(startAddress + index);
                var descriptionWithInput = descriptionKey.LocalizeWithParam(inputName);
                var entry = new ReportEntry(address, descriptionWithInput) { TableType = tableType };
                rtEntries.Add(entry);
            }
            return rtEntries;
        }
        
        /// <summary>
        /// Looks up the channel's formula setting and active protocol, then forwards to the
        /// protocol dispatcher below. Null from the dispatcher means the channel contributes no
        /// entries.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportMapEntries(this IChannelState channel,
            IEnumerable<int> muxValues, IEnumerable<int> em24muxValues)
        {
            if (channel == null)
            {
                return null;
            }

            var identifier = channel.Identifier;
            // The cast yields null when the asset setting is missing or is not a
            // FormulaOptionSettings. In that case the formula type falls back to the enum value 0.
            var optionSetting = channel.GetAssetSettings("GARTENO.Model.Formulas.Generic", false) as FormulaOptionSettings;
            var formulaType = (Model.FormulaType)(optionSetting == null ? 0 : optionSetting.Value);
            // GetProtocol's result becomes the receiver of an extension method. A null protocol
            // therefore reaches the dispatcher's null check instead of throwing here.
            return ProtocolFactory.Instance.GetProtocol(channel.ActiveProtocol)
                .ToReportEntries(identifier, formulaType, muxValues, em24muxValues);
        }

        /// <summary>
        /// Picks the overload for the runtime protocol type. The order of the is checks decides the
        /// match only if one of these types derives from another, because the first check that
        /// matches wins. Em24CounterProtocol is the only one given the EM24 mux cycle values.
        /// BcdMux, EightBitMux and Em24Analog receive the general mux values.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this IChannelProtocol protocol,
            IChannelIdentifier identifier, FormulaType formulaType,
            IEnumerable<int> muxValues, IEnumerable<int> em24muxValues)
        {
            if (protocol == null || identifier == null)
            {
                return null;
            }
            if (protocol is AnalinkProtocol)
            {
                return (protocol as AnalinkProtocol).ToReportEntries(identifier, formulaType);
            }
            if (protocol is AnalinkNoPresenceProtocol)
            {
                return (protocol as AnalinkNoPresenceProtocol).ToReportEntries(identifier, formulaType);
            }
            if (protocol is BcdProtocol)
            {
                return (protocol as BcdProtocol).ToReportEntries(identifier, formulaType);
            }
            if (protocol is BcdMuxProtocol)
            {
                return (protocol as BcdMuxProtocol).ToReportEntries(identifier, formulaType, muxValues);
            }
            if (protocol is EightBitProtocol)
            {
                return (protocol as EightBitProtocol).ToReportEntries(identifier, formulaType);
            }
            if (protocol is EightBitMuxProtocol)
            {
                return (protocol as EightBitMuxProtocol).ToReportEntries(identifier, formulaType, muxValues);
            }
            if (protocol is Em24AlarmProtocol)
            {
                return (protocol as Em24AlarmProtocol).ToReportEntries(identifier, formulaType);
            }
            if (protocol is Em24AnalogProtocol)
            {
                return (protocol as Em24AnalogProtocol).ToReportEntries(identifier, formulaType, muxValues);
            }
            if (protocol is Em24CounterProtocol)
            {
                return (protocol as Em24CounterProtocol).ToReportEntries(identifier, formulaType, em24muxValues);
            }
            // Any protocol type not listed falls through to NoProtocol, whose overload returns
            // null, so such channels add nothing to the report.
            return new NoProtocol().ToReportEntries(identifier, formulaType);
        }

        /// <summary>
        /// Every Analink channel emits a raw entry, and it also emits a converted entry unless its
        /// formula type is NoFormula. The list is created lazily, so the method returns null only
        /// when neither entry is added.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this AnalinkProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                fromAddress = protocol.ToRawEntryFrom(identifier);
                rawEntryMask = protocol.ToRawEntryMask(identifier);
                description = Analink.RawValue.LocalizeWithParam(identifier.Name);
                reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                fromAddress = protocol.ToConvertedEntryFrom(identifier);
                rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                description = Analink.ConvertedValue.LocalizeWithParam(identifier.Name);
                reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
            }
            return reportEntries;
        }

        /// <summary>
        /// The no-presence variant produces exactly the same addresses, masks and descriptions as
        /// plain Analink, so it builds a fresh AnalinkProtocol and delegates to it.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
        {
            return new AnalinkProtocol().ToReportEntries(identifier, formulaType);
        }
        
        /// <summary>
        /// Only the group channel that passes the start test emits entries, which gives one raw and
        /// at most one converted entry per group. The description names the group pair, for example
        /// C-D.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this BcdProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                fromAddress = protocol.ToRawEntryFrom(identifier);
                rawEntryMask = protocol.ToRawEntryMask(identifier);
                description = Bcd.RawValue.LocalizeWithParam(identifier.GroupPairString());
                reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                fromAddress = protocol.ToConvertedEntryFrom(identifier);
                rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                description = Bcd.ConvertedValue.LocalizeWithParam(identifier.GroupPairString());
                reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
            }
            return reportEntries;
        }

        /// <summary>
        /// For each mux value, a start channel adds one raw entry and, if it has a formula, one
        /// converted entry. Each description gets the multiplexer text appended. An empty mux list
        /// still returns a non-null empty list once a start condition holds, because the list is
        /// created before the loop.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this BcdMuxProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToRawEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToRawEntryMask(identifier);
                    description = Bcd.RawValue.LocalizeWithParam(identifier.GroupPairString());
                    description += Bcd.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
                }
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToConvertedEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                    description = Bcd.ConvertedValue.LocalizeWithParam(identifier.GroupPairString());
                    description += Bcd.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
                }
            }
            return reportEntries;
        }

        /// <summary>
        /// Entries are labelled with the single group letter rather than a pair. Only the channel
        /// with GroupIndex 1 emits them.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this EightBitProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                fromAddress = protocol.ToRawEntryFrom(identifier);
                rawEntryMask = protocol.ToRawEntryMask(identifier);
                description = EightBit.RawValue.LocalizeWithParam(identifier.GroupName);
                reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                fromAddress = protocol.ToConvertedEntryFrom(identifier);
                rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                description = EightBit.ConvertedValue.LocalizeWithParam(identifier.GroupName);
                reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
            }
            return reportEntries;
        }

        /// <summary>
        /// Same per-mux loop as BcdMux, but the raw and converted start tests differ. Group A emits
        /// converted entries but never raw ones.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this EightBitMuxProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToRawEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToRawEntryMask(identifier);
                    description = EightBit.RawValue.LocalizeWithParam(identifier.GroupName);
                    description += EightBit.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
                }
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToConvertedEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                    description = EightBit.ConvertedValue.LocalizeWithParam(identifier.GroupName);
                    description += EightBit.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
                }
            }
            return reportEntries;
        }

        /// <summary>
        /// Alarm channels contribute no registers to the report.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this Em24AlarmProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
        {
            return null;
        }

        /// <summary>
        /// Same shape as BcdMux, using the Em24 analog text keys. Its address helpers use the same
        /// base constants as BcdMux, so entries from both protocols at one address are merged by
        /// ToConfigurationReport.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this Em24AnalogProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToRawEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToRawEntryMask(identifier);
                    description = Em24.Analog.RawValue.LocalizeWithParam(identifier.GroupPairString());
                    description += Em24.Analog.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
                }
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToConvertedEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                    description = Em24.Analog.ConvertedValue.LocalizeWithParam(identifier.GroupPairString());
                    description += Em24.Analog.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType });
                }
            }
            return reportEntries;
        }

        /// <summary>
        /// The address depends only on the mux value, and only group C's first channel passes the
        /// start test. The EM24 counter therefore yields one entry set no matter how many counter
        /// channels exist. NumWords is 2 because each value spans two registers, matching the
        /// address stride of 2.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this Em24CounterProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
        {
            ICollection<ReportEntry> reportEntries = null;
            string description;
            ushort fromAddress, rawEntryMask;

            if (protocol.IsRawEntryStartChannel(identifier))
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToRawEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToRawEntryMask(identifier);
                    description = Em24.Counter.RawValue.LocalizeWithParam("C-D-E-F"); // Counter has fixed channel pairs
                    description += Em24.Counter.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType, NumWords = 2 });
                }
            }
            if (protocol.IsConvertedEntryStartChannel(identifier) && formulaType != FormulaType.NoFormula)
            {
                reportEntries = reportEntries ?? new List<ReportEntry>();
                foreach (var muxValue in muxValues)
                {
                    fromAddress = protocol.ToConvertedEntryFrom(identifier, muxValue);
                    rawEntryMask = protocol.ToConvertedEntryMask(identifier);
                    description = Em24.Counter.ConvertedValue.LocalizeWithParam("C-D-E-F"); // Counter has fixed channel pairs
                    description += Em24.Counter.Multiplexer.LocalizeWithParam(muxValue);
                    reportEntries.Add(new ReportEntry(fromAddress, rawEntryMask, description) { TableType = identifier.ChannelType, NumWords = 2 });
                }
            }
            return reportEntries;
        }

        /// <summary>
        /// Channels with no protocol contribute nothing.
        /// </summary>
        internal static ICollection<ReportEntry> ToReportEntries(this NoProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
        {
            return null;
        }

        /// <summary>
        /// Appends only the other entry's Data to this entry. The other entry's address, mask,
        /// description and table type are not read, so the first entry's values stand.
        /// </summary>
        private static void MergeDataWith(this ReportEntry thisValue, ReportEntry otherValue)
        {
            if (thisValue == null || otherValue == null)
            {
                return;
            }
            thisValue.Data.AddRange(otherValue.Data);
        }

        // Analink Protocol Values
        private static bool IsRawEntryStartChannel(this AnalinkProtocol protocol, IChannelIdentifier identifier)
        {
            return true; // Entry point for every channel
        }

        /// <summary>
        /// Two channels share each register. For example, input Index 5 gives 0x08 + 5 / 2 = 0x0A,
        /// the same word as Index 4. Any channel type other than Input uses the 0x108 base.
        /// </summary>
        private static ushort ToRawEntryFrom(this AnalinkProtocol protocol, IChannelIdentifier identifier)
        {
            const int AI_BASE_ADDRESS = 0x08;
            const int DI_BASE_ADDRESS = 0x108;
            int baseAddress = identifier.ChannelType == IoType.Input ? AI_BASE_ADDRESS : DI_BASE_ADDRESS;
            int index = identifier?.Index ?? 0;
            return (ushort)(baseAddress + (index / 2));
        }

        private static ushort ToRawEntryMask(this AnalinkProtocol protocol, IChannelIdentifier identifier)
        { // Even index uses lower byte, Odd index uses upper byte.
            // For example, Index 4 gives mask 0x00FF and Index 5 gives 0xFF00. Both land at 0x0A
            // and are merged into one entry that carries both channels' Data.
            return (ushort)(((identifier?.Index ?? 0) % 2 == 0) ? 0xFF : 0xFF00);
        }

        private static bool IsConvertedEntryStartChannel(this AnalinkProtocol protocol, IChannelIdentifier identifier)
        {
            return true; // Entry point for every channel
        }

        /// <summary>
        /// Converted values get one full register per channel. For example, input Index 5 gives
        /// 0x01E0 + 5 = 0x01E5.
        /// </summary>
        private static ushort ToConvertedEntryFrom(this AnalinkProtocol protocol, IChannelIdentifier identifier)
        {
            if (identifier == null) { return 0; }
            const int AI_CONVERTED_BASE_ADDRESS = 0x01E0;
            const int DI_CONVERTED_BASE_ADDRESS = 0x0260;
            var baseAddress = identifier.ChannelType == IoType.Input ? AI_CONVERTED_BASE_ADDRESS : DI_CONVERTED_BASE_ADDRESS;
            var index = identifier.Index;
            return (ushort)(baseAddress + index);
        }

        private static ushort ToConvertedEntryMask(this AnalinkProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        // EightBit Protocol Values
        private static bool IsRawEntryStartChannel(this EightBitProtocol protocol, IChannelIdentifier identifier)
        {
            // GroupIndex 1 marks the channel that carries the entries for its whole group.
            return identifier.GroupIndex == 1;
        }

        private static ushort ToRawEntryFrom(this EightBitProtocol protocol, IChannelIdentifier identifier)
        {
            const int AI_BASE_ADDRESS = 0x0080;
            const int DI_BASE_ADDRESS = 0x180;
            int baseAddress = identifier.ChannelType == IoType.Input ? AI_BASE_ADDRESS : DI_BASE_ADDRESS;
            int index = identifier?.Index ?? 0;
            // One register per eight channels. For example, an input with Index 17 gives 0x80 + 17
            // / 8 = 0x82.
            return (ushort)(baseAddress + (index / 8));
        }

        private static ushort ToRawEntryMask(this EightBitProtocol protocol, IChannelIdentifier identifier)
        { // Each EightBit channel has its own register
            return 0xFF;
        }
        
        private static bool IsConvertedEntryStartChannel(this EightBitProtocol protocol, IChannelIdentifier identifier)
        {
            return identifier.GroupIndex == 1;
        }

        private static ushort ToConvertedEntryFrom(this EightBitProtocol protocol, IChannelIdentifier identifier)
        {
            const int AI_CONVERTED_BASE_ADDRESS = 0x00B0;
            const int DI_CONVERTED_BASE_ADDRESS = 0x01B0;
            var baseAddress = identifier.ChannelType == IoType.Input ? AI_CONVERTED_BASE_ADDRESS : DI_CONVERTED_BASE_ADDRESS;
            var index = identifier?.Index ?? 0;
            // Converted entries use the same index / 8 step from their own base. For example,
            // input Index 17 gives 0xB0 + 2 = 0xB2.
            return (ushort)(baseAddress + (index / 8));
        }

        private static ushort ToConvertedEntryMask(this EightBitProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        // EightBitMux Protocol Values
        private static bool IsRawEntryStartChannel(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
        {
            // Group A emits no raw entry. Every other group's first channel does.
            return identifier.GroupIndex == 1 && identifier.GroupName != 'A';
        }

        private static ushort ToRawEntryFrom(this EightBitMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
        {
            const int AI_BASE_ADDRESS = 0x02F0;
            const int DI_BASE_ADDRESS = 0x03F0;
            int numMuxWords = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
            int pairOffset = identifier.GroupPairOffset();
            // Each pair block holds 0x10 mux words, and the block is Index / 16. For example, an
            // input with Index 32 and mux 3 gives 0x02F0 + 2 * 16 + 3 = 0x0313. Both branches of
            // the numMuxWords ternary give 0x10.
            return (ushort)((identifier.ChannelType == IoType.Input ? AI_BASE_ADDRESS : DI_BASE_ADDRESS) + (pairOffset * numMuxWords) + muxValue);
        }

        private static ushort ToRawEntryMask(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
        {
            // A, C and E groups read the upper byte (0xFF00), and B, D and F groups read the lower
            // byte (0x00FF), of the shared pair register.
            return (ushort)(identifier.IsGroup_ACE() ? 0xFF00 : 0xFF);
        }
        
        private static bool IsConvertedEntryStartChannel(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
        {
            return identifier.GroupIndex == 1;
        }

        private static ushort ToConvertedEntryFrom(this EightBitMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
        {
            const int AI_CONVERTED_BASE_ADDRESS = 0x0600;
            const int DI_CONVERTED_BASE_ADDRESS = 0x0700;
            int numMuxWords = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
            int groupOffset = identifier.GroupOffset();
            // Converted values use a block per group rather than per pair. For example, an input
            // with Index 8 and mux 3 gives 0x0600 + 1 * 16 + 3 = 0x0613.
            return (ushort)((identifier.ChannelType == IoType.Input ? AI_CONVERTED_BASE_ADDRESS : DI_CONVERTED_BASE_ADDRESS) + (groupOffset * numMuxWords) + muxValue);
        }

        private static ushort ToConvertedEntryMask(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        // Bcd Protocol Values
        private static bool IsRawEntryStartChannel(this BcdProtocol protocol, IChannelIdentifier identifier)
        {
            // Only the first channel of an A, C or E group emits entries, which gives one set per
            // group pair. This matches the pair label from GroupPairString.
            return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
        }

        private static ushort ToRawEntryFrom(this BcdProtocol protocol, IChannelIdentifier identifier)
        {
            const int AI_BASE_ADDRESS = 0x00C0;
            const int DI_BASE_ADDRESS = 0x01C0;
            int baseAddress = identifier.ChannelType == IoType.Input ? AI_BASE_ADDRESS : DI_BASE_ADDRESS;
            int index = identifier?.Index ?? 0;
            // One register per sixteen channels. For example, input Index 32 gives 0xC0 + 2 =
            // 0xC2.
            return (ushort)(baseAddress + (index / 0x10));
        }

        private static ushort ToRawEntryMask(this BcdProtocol protocol, IChannelIdentifier identifier)
        { // Each BCD channel has its own register
            return 0xFFFF;
        }
        
        private static bool IsConvertedEntryStartChannel(this BcdProtocol protocol, IChannelIdentifier identifier)
        {
            return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
        }

        private static ushort ToConvertedEntryFrom(this BcdProtocol protocol, IChannelIdentifier identifier)
        {
            const int AI_CONVERTED_BASE_ADDRESS = 0x00C8;
            const int DI_CONVERTED_BASE_ADDRESS = 0x01C8;
            int baseAddress = identifier.ChannelType == IoType.Input ? AI_CONVERTED_BASE_ADDRESS : DI_CONVERTED_BASE_ADDRESS;
            int index = identifier?.Index ?? 0;
            // For example, input Index 32 gives 0xC8 + 2 = 0xCA.
            return (ushort)(baseAddress + (index / 0x10));
        }

        private static ushort ToConvertedEntryMask(this BcdProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        // BcdMux Protocol Values
        private static bool IsRawEntryStartChannel(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
        {
            // Start test for BcdMux: the first channel of an A, C or E group.
            return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
        }

        private static ushort ToRawEntryFrom(this BcdMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
        {
            const int AI_BASE_ADDRESS = 0x0370;
            const int DI_BASE_ADDRESS = 0x0470;
            int numMuxWords = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
            int pairOffset = identifier.GroupPairOffset();
            // Same layout as EightBitMux raw values, with 0x10 words per pair and the mux value as
            // the offset inside the block. For example, input Index 32 and mux 3 give 0x0370 + 32
            // + 3 = 0x0393.
            return (ushort)((identifier.ChannelType == IoType.Input ? AI_BASE_ADDRESS : DI_BASE_ADDRESS) + (pairOffset * numMuxWords) + muxValue);
        }

        private static ushort ToRawEntryMask(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        private static bool IsConvertedEntryStartChannel(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
        {
            return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
        }

        private static ushort ToConvertedEntryFrom(this BcdMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
        {
            const int AI_CONVERTED_BASE_ADDRESS = 0x0800;
            const int DI_CONVERTED_BASE_ADDRESS = 0x0880;
            int numMuxWords = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
            int pairOffset = identifier.GroupPairOffset();
            // The block is chosen by pair (Index / 16). For example, a non-input channel with
            // Index 16 and mux 0 gives 0x0880 + 16 = 0x0890.
            return (ushort)((identifier.ChannelType == IoType.Input ? AI_CONVERTED_BASE_ADDRESS : DI_CONVERTED_BASE_ADDRESS) + (pairOffset * numMuxWords) + muxValue);
        }

        private static ushort ToConvertedEntryMask(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        // Em24Analog Protocol Values
        private static bool IsRawEntryStartChannel(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
        {
            // Start test for Em24Analog: the first channel of an A, C or E group.
            return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
        }

        private static ushort ToRawEntryFrom(this Em24AnalogProtocol protocol, IChannelIdentifier identifier, int muxValue)
        {
            const int AI_BASE_ADDRESS = 0x0370;
            const int DI_BASE_ADDRESS = 0x0470;
            int numMuxWords = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
            int pairOffset = identifier.GroupPairOffset();
            // Same bases and arithmetic as BcdMux raw values, so for example input Index 32 and
            // mux 3 also give 0x0393.
            return (ushort)((identifier.ChannelType == IoType.Input ? AI_BASE_ADDRESS : DI_BASE_ADDRESS) + (pairOffset * numMuxWords) + muxValue);
        }

        private static ushort ToRawEntryMask(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        private static bool IsConvertedEntryStartChannel(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
        {
            return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
        }

        private static ushort ToConvertedEntryFrom(this Em24AnalogProtocol protocol, IChannelIdentifier identifier, int muxValue)
        {
            const int AI_CONVERTED_BASE_ADDRESS = 0x0800;
            const int DI_CONVERTED_BASE_ADDRESS = 0x0880;
            int numMuxWords = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
            int pairOffset = identifier.GroupPairOffset();
            // Same bases and arithmetic as BcdMux converted values.
            return (ushort)((identifier.ChannelType == IoType.Input ? AI_CONVERTED_BASE_ADDRESS : DI_CONVERTED_BASE_ADDRESS) + (pairOffset * numMuxWords) + muxValue);
        }

        private static ushort ToConvertedEntryMask(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }
        
        // Em24Counter Protocol Values
        private static bool IsRawEntryStartChannel(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
        {
            // Only group C's first channel emits counter entries.
            return identifier.GroupName == 'C' && identifier.GroupIndex == 1;
        }

        private static ushort ToRawEntryFrom(this Em24CounterProtocol protocol, IChannelIdentifier identifier, int muxValue)
        { // Counters are in a hard-coded pair ['C', 'D', 'E', 'F']
            const int BASE_ADDRESS = 0x04F0;
            // Each counter value takes two registers, so mux 3 gives 0x04F0 + 6 = 0x04F6. The
            // identifier does not affect the address.
            int adjustedIndex = muxValue * 2;
            return (ushort)(BASE_ADDRESS + adjustedIndex);
        }

        private static ushort ToRawEntryMask(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
        { // Entire 2-byte register is used for this value
            return 0xFFFF;
        }

        private static bool IsConvertedEntryStartChannel(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
        {
            return identifier.GroupName == 'C' && identifier.GroupIndex == 1;
        }

        private static ushort ToConvertedEntryFrom(this Em24CounterProtocol protocol, IChannelIdentifier identifier, int muxValue)
        { // Counters are in a hard-coded pair ['C', 'D', 'E', 'F']
            const int BASE_ADDRESS = 0x0900;
            int adjustedIndex = muxValue * 2;
            // For example, mux 3 gives 0x0900 + 6 = 0x0906.
            return (ushort)(BASE_ADDRESS + adjustedIndex);
        }

        private static ushort ToConvertedEntryMask(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
        { // Entire 4-byte (float) is used for this value
            return 0xFFFF;
        }

        private static bool IsGroup_ACE(this IChannelIdentifier identifier)
        { // ACE are 'even' groups ('odd' values are BDF, even are ACE)
            if (identifier == null) { return false; }
            // The letter's distance from 'A' decides the parity. 'C' gives 2, which is true, and
            // 'D' gives 3, which is false. A null identifier counts as not A, C or E.
            return (identifier.GroupName - 'A') % 2 == 0;
        }

        /// <summary>
        /// Returns the letter pair a group belongs to. 'C' and 'D' both give "C-D". A null
        /// identifier gives an empty string.
        /// </summary>
        private static string GroupPairString(this IChannelIdentifier identifier)
        {
            if (identifier == null) { return string.Empty; }
            char leftGroup, rightGroup;
            if (identifier.IsGroup_ACE())
            {
                leftGroup = identifier.GroupName;
                rightGroup = (char)(identifier.GroupName + 1);
            }
            else
            {
                leftGroup = (char)(identifier.GroupName - 1);
                rightGroup = identifier.GroupName;
            }
            // The outer Format receives a string with no placeholders, so the result is just the
            // pair text built by the inner Format.
            return string.Format(string.Format("{0}-{1}", leftGroup, rightGroup));
        }

        private static int GroupPairOffset(this IChannelIdentifier identifier)
        { // Every two groups (IChannelIdentifier) share a complete (8-BIT) register, Bcd Groups have 16 channels each.
            // Even channel indices belong to group A, C, etc and uses the upper byte, odd channel indices belong to B, D, etc and use the lower byte
            int offset = (identifier?.Index ?? 0) / 0x10;
            // A null identifier gives offset 0. For example, Index 47 gives 47 / 16 = 2.
            return offset;
        }

        private static int GroupOffset(this IChannelIdentifier identifier)
        { // Each channel has its own entry in the config-report map, Eight-bit channels have 8 channels each.
            // A null identifier gives offset 0. For example, Index 17 gives 2.
            int offset = (identifier?.Index ?? 0) / 8;
            return offset;
        }
    }
}
