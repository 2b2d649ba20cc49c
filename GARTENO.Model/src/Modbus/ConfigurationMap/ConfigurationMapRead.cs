/*
 * Decodes a Modbus register map, given as a dictionary from 16-bit register address to value, into
 * the configuration model: channel protocols, formulas and options, user settings, RS-485 port
 * settings, custom formula coefficients, and also version, firmware and diagnostic values.
 * FromConfigurationMap is the entry point. It resets the configuration, sets the active channel
 * count, collects the option channel lists once, applies protocol, formula and options to every
 * output and then every input, reads user and port settings, and finally builds the seven custom
 * formula settings. Every register read goes through GetEntry, which returns InvalidEntry for an
 * absent register, and each caller substitutes its own default for that marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Channels;
using GARTENO.Model.Channels.Options;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.Version;
using GARTENO.Model.Version;
using ChannelIdentifier = GARTENO.Model.Channels.ChannelIdentifier;
using ChannelRange = GARTENO.Model.Channels.ChannelRange;
using ProtocolFactory = GARTENO.Model.Channels.ProtocolFactory;
using OptionFactory = GARTENO.Model.Channels.OptionFactory;
using ChannelStateExtensions = GARTENO.Model.Channels.ChannelStateExtensions;

namespace GARTENO.Model.Modbus.ConfigurationMap
{

    internal static class ConfigurationMapRead
    {

        /// <summary>
        /// Marker returned by GetEntry when the map is null or the register is absent, so callers
        /// can tell "missing" from a stored zero.
        /// </summary>
        private const int InvalidEntry = int.MinValue;

        #region configuration

        /// <summary>
        /// Returns without touching the configuration when it is null or when the map holds fewer
        /// than 286 entries. The check counts entries, not an address range.
        /// </summary>
        internal static void FromConfigurationMap(this IConfiguration configuration, IDictionary<ushort, ushort> cfgData)
        {
            if (configuration == null)
                return;

            if (cfgData == null || cfgData.Count < 286)
                return;

            // Runs only after both guards pass, so a rejected map leaves the configuration as it
            // was.
            configuration.Reset();

            // Sets the channel manager's active channel count from register 2562 before any
            // channel state is fetched below.
            configuration.FromModbusMapEntries(cfgData);

            // The option lists are decoded once here and shared by every channel in both loops.
            var activeOptions = FromOptionEntries(cfgData);

            // ToList materialises the states so ForEach can run, and so the same list can be
            // reused in allChannels.
            var outputs = configuration.ChannelManager.GetChannelStates(ChannelRange.AllOutputs()).Select(x => x.Value).ToList();
            outputs.ForEach(x => x.FromModbusMapEntries(cfgData, activeOptions, configuration.ChannelManager));

            var inputs = configuration.ChannelManager.GetChannelStates(ChannelRange.AllInputs()).Select(x => x.Value).ToList();
            inputs.ForEach(x => x.FromModbusMapEntries(cfgData, activeOptions, configuration.ChannelManager));

            configuration.UserSettings.FromModbusMapEntries(cfgData);

            configuration.PortSettings.FromModbusMapEntries(cfgData);

            // Concat is lazy and is enumerated again on each of the seven loop passes, after every
            // channel has had its formula applied.
            var allChannels = inputs.Concat(outputs);
            // Replaces any earlier dictionary, so only CustomFormula1 to CustomFormula7 are
            // present as keys afterwards.
            configuration.CustomFormula = new Dictionary<FormulaType, IFormulaSettings>();
            // Relies on CustomFormula1 to CustomFormula7 being consecutive enum values, matching
            // formula codes 9 to 15 in FromFormulaEntry.
            for (var typeValue = (int)FormulaType.CustomFormula1; typeValue <= (int)FormulaType.CustomFormula7; ++typeValue)
            {
                var type = (FormulaType)typeValue;
                var settings = new FormulaSettings();
                settings.FromModbusMapEntries(cfgData, type);
                configuration.CustomFormula[type] = settings;

                // A custom formula counts as active when at least one input or output reports that
                // formula type. IsNotUsed and Active are always set as opposites.
                var isActive = allChannels.Where(x => x.ExtractFormulaType() == type).Any();
                settings.IsNotUsed = !isActive;
                settings.Active = isActive;
            }

            // UserSettings.FromModbusMapEntries also wrote this count from register 2562; when the
            // two differ, the channel manager's value wins.
            if (configuration.UserSettings.NumActiveChannels != configuration.ChannelManager.NumActiveChannels)
                configuration.UserSettings.NumActiveChannels = configuration.ChannelManager.NumActiveChannels;
        }

        /// <summary>
        /// Sets only the active channel count. A null map needs no guard here because GetEntry
        /// turns it into InvalidEntry, which gives the default of 128.
        /// </summary>
        internal static void FromModbusMapEntries(this IConfiguration configuration, IDictionary<ushort, ushort> cfgData)
        {
            if (configuration == null)
                return;

            configuration.ChannelManager.NumActiveChannels = cfgData.FromNumActiveChannelsEntry();
        }

        /// <summary>
        /// Uses the low 8 bits of register 2562; the top 4 bits of the same register hold the
        /// bus-fault clear flag read in the user settings. An absent register gives 128.
        /// </summary>
        internal static int FromNumActiveChannelsEntry(this IDictionary<ushort, ushort> cfgData)
        {
            var numActiveChannels = cfgData.GetEntry(2562, rightShift: 0, bitWidth: 8);
            if (numActiveChannels == InvalidEntry)
                return 128;
            return numActiveChannels;
        }

        #endregion
        #region version

        /// <summary>
        /// Registers 2835 and 2836 each pack two bytes, the high byte first. For example, 0x0203
        /// gives major 2 and minor 3. Absent parts become 0, which is Internal for the target.
        /// </summary>
        internal static void FromFileVersionInfoEntries(this AppVersion versionInfo, IDictionary<ushort, ushort> cfgData)
        {
            var appMajor = cfgData.GetEntry(2835, rightShift: 8, bitWidth: 8);
            var appMinor = cfgData.GetEntry(2835, rightShift: 0, bitWidth: 8);
            var appUpdate = cfgData.GetEntry(2836, rightShift: 8, bitWidth: 8);
            var appTarget = cfgData.GetEntry(2836, rightShift: 0, bitWidth: 8);

            versionInfo.AppMajor = appMajor != InvalidEntry ? appMajor : 0;
            versionInfo.AppMinor = appMinor != InvalidEntry ? appMinor : 0;
            versionInfo.AppUpdate = appUpdate != InvalidEntry ? appUpdate : 0;
            versionInfo.AppTarget = (TargetValues)(appTarget != InvalidEntry ? appTarget : (int)TargetValues.Internal);
        }

        #endregion
        #region channels

        /// <summary>
        /// Applies the protocol first, then the formula, and then every option whose decoded list
        /// contains this channel's Identifier.
        /// </summary>
        internal static void FromModbusMapEntries(this IChannelState channel, IDictionary<ushort, ushort> cfgData, IDictionary<string, IEnumerable<IChannelIdentifier>> activeOptions, IChannelManager manager)
        {
            if (channel == null)
                return;

            channel.FromProtocolEntry(cfgData, manager);

            channel.FromFormulaEntry(cfgData, manager);

            foreach (var optionActiveInfo in activeOptions)
            {
                var option = optionActiveInfo.Key;

                // Matching compares only the Identifier value of each listed channel with this
                // channel's Identifier value.
                var isActive = optionActiveInfo.Value.Any(x => x.Identifier == channel.Identifier.Identifier);
                if (!isActive)
                    continue;

                // An output whose ExtractOptionStatus already returns true for this option is
                // skipped. Inputs are applied without that check.
                if (channel.Identifier.ChannelType == IoType.Output && channel.ExtractOptionStatus(option))
                    continue;

                // The dictionary key is the option's SystemName, as stored by FromOptionEntries,
                // so the factory looks up the same option.
                var optionAsset = OptionFactory.Instance.GetOption(option);

                optionAsset.ApplyOn(channel, manager);
            }
        }

        /// <summary>
        /// Protocol codes are 4-bit nibbles, packed several channels per register starting at 2774
        /// for outputs and 2710 for inputs. The channel index picks the register and the nibble
        /// shift.
        /// </summary>
        internal static void FromProtocolEntry(this IChannelState channel, IDictionary<ushort, ushort> cfgData, IChannelManager manager)
        {
            // A null channel or a null identifier makes the method return without changes.
            var identifier = channel?.Identifier;
            if (identifier == null)
                return;

            var configurationAddress = identifier.ChannelType == IoType.Output
                ? 2774
                : 2710;

            var cfgAddress = identifier.Index.To4BitOffsetFrom(configurationAddress);
            var shift = identifier.To4BitChannelShift();
            // Reads one 4-bit code, so protocolValue is 0 to 15 or InvalidEntry.
            var protocolValue = cfgData.GetEntry(cfgAddress, shift, 4);

            // An absent register or a code that maps to null applies no protocol.
            var protocol = protocolValue != InvalidEntry ? protocolValue.FromProtocolEntry(identifier) : null;
            if (protocol != null)
                protocol.ApplyOn(channel, manager);
        }

        /// <summary>
        /// Output codes 5 and 6 are first tested against the system ranges. An output outside those
        /// ranges falls through to the shared table, where 5 is Bcd.WithMux and 6 is an Em24
        /// protocol. For example, an output with code 6 inside Em24MuxRange gets CounterMux; that
        /// range is tested before SyncRange, so it wins when both contain the channel. Code 0 and
        /// codes 9 to 15 give null.
        /// </summary>
        internal static IChannelProtocol FromProtocolEntry(this int protocolValue, IChannelIdentifier identifier)
        {
            if (identifier.ChannelType == IoType.Output)
            {
                switch (protocolValue)
                {
                    case 5:
                        if (identifier.IsInsideRange(ChannelRange.DefaultMuxRange))
                            return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Mux");
                        break;
                    case 6:
                        if (identifier.IsInsideRange(ChannelRange.Em24MuxRange))
                            return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.CounterMux");
                        if (identifier.IsInsideRange(ChannelRange.SyncRange))
                            return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Sync");
                        break;
                }
            }

            switch (protocolValue)
            {
                case 0:
                    return null;
                case 1:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.Analink.Standard");
                case 2:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.EightBits.Standard");
                case 3:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.EightBits.WithMux");
                case 4:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.Bcd.Standard");
                case 5:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.Bcd.WithMux");
                case 6:
                    // special case for Em24
                    var isCounterInput = identifier.IsInsideRange(ChannelRange.GroupRangeCustom('C', 'F', IoType.Input));
                    return ProtocolFactory.Instance.GetProtocol(isCounterInput ? "GARTENO.Model.Protocols.Em24.Counter" : "GARTENO.Model.Protocols.Em24.Analog");
                case 7:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.Analink.NoPresence");
                case 8:
                    return ProtocolFactory.Instance.GetProtocol("GARTENO.Model.Protocols.Em24.Alarm");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps each implemented option's SystemName to the channels stored for it. Options whose
        /// reader returns null are left out, while an empty list is kept.
        /// </summary>
        internal static IDictionary<string, IEnumerable<IChannelIdentifier>> FromOptionEntries(IDictionary<ushort, ushort> cfgData)
        {
            var result = new Dictionary<string, IEnumerable<IChannelIdentifier>>();
            foreach (var option in OptionFactory.Instance.GetImplementedOptions())
            {
                var channelIdentifiers = option.FromModbusMapEntries(cfgData);
                if (channelIdentifiers != null)
                {
                    result[option.SystemName] = channelIdentifiers;
                }
            }
            return result;
        }

        /// <summary>
        /// Only these three option types have register data; any other option type returns null and
        /// so never reaches the per-channel loop.
        /// </summary>
        internal static IEnumerable<IChannelIdentifier> FromModbusMapEntries(this IChannelOption option, IDictionary<ushort, ushort> cfgData)
        {
            if (option is SetOutputOption)
                return FromClearValueEntries(cfgData);

            if (option is SplitIO_Option)
                return FromSplitIoEntries(cfgData);

            if (option is DoubleScanOption)
                return FromDoubleScanEntries(cfgData);

            return null;
        }

        /// <summary>
        /// Eight bitmask registers from 2811 cover 128 outputs, with bit i of the k-th register
        /// naming index 16k + i. For example, 2811 = 0x0005 and 2812 = 0x0002 give outputs 0, 2 and
        /// 17.
        /// </summary>
        internal static IEnumerable<IChannelIdentifier> FromClearValueEntries(IDictionary<ushort, ushort> cfgData)
        {
            return cfgData.From16BitMappingLsb(2811, 8).Select(x => new ChannelIdentifier(x, IoType.Output));
        }

        /// <summary>
        /// The same 8-register bitmask layout, starting at 2563 and naming inputs.
        /// </summary>
        internal static IEnumerable<IChannelIdentifier> FromSplitIoEntries(IDictionary<ushort, ushort> cfgData)
        {
            return cfgData.From16BitMappingLsb(2563, 8).Select(x => new ChannelIdentifier(x, IoType.Input));
        }

        /// <summary>
        /// The same 8-register bitmask layout, starting at 2839 and naming inputs.
        /// </summary>
        internal static IEnumerable<IChannelIdentifier> FromDoubleScanEntries(IDictionary<ushort, ushort> cfgData)
        {
            return cfgData.From16BitMappingLsb(2839, 8).Select(x => new ChannelIdentifier(x, IoType.Input));
        }

        /// <summary>
        /// Same nibble layout as the protocol codes, with bases 2742 for outputs and 2678 for
        /// inputs.
        /// </summary>
        internal static void FromFormulaEntry(this IChannelState channel, IDictionary<ushort, ushort> cfgData, IChannelManager manager)
        {
            var identifier = channel?.Identifier;
            if (identifier == null)
                return;

            var configurationAddress = identifier.ChannelType == IoType.Output
                ? 2742
                : 2678;

            var cfgAddress = identifier.Index.To4BitOffsetFrom(configurationAddress);
            var shift = identifier.To4BitChannelShift();
            var formulaValue = cfgData.GetEntry(cfgAddress, shift, 4);

            // An absent register yields NoFormula, and so do code 0 and codes with no mapping. In
            // those cases nothing is applied.
            var formulaType = formulaValue != InvalidEntry ? (FormulaType)formulaValue.FromFormulaEntry() : FormulaType.NoFormula;
            if (formulaType != FormulaType.NoFormula)
            {
                // Every formula type goes through the single generic formula option, with the
                // decoded type passed in its settings.
                OptionFactory.Instance.GetOption("GARTENO.Model.Formulas.Generic").ApplyOn(channel, manager, new FormulaOptionSettings(formulaType));
            }
        }

        /// <summary>
        /// The 4-bit codes map in order: 1 to 8 are fixed formulas and 9 to 15 are CustomFormula1
        /// to CustomFormula7. Code 0 and any other value give NoFormula.
        /// </summary>
        internal static FormulaType FromFormulaEntry(this int formulaValue)
        {
            switch (formulaValue)
            {
                case 0:
                    return FormulaType.NoFormula;
                case 1:
                    return FormulaType.LuxA;
                case 2:
                    return FormulaType.LuxB;
                case 3:
                    return FormulaType.Anemometer;
                case 4:
                    return FormulaType.Humidity;
                case 5:
                    return FormulaType.Degrees10To35;
                case 6:
                    return FormulaType.Degrees0To50;
                case 7:
                    return FormulaType.G43111120;
                case 8:
                    return FormulaType.BsiTemana;
                case 9:
                    return FormulaType.CustomFormula1;
                case 10:
                    return FormulaType.CustomFormula2;
                case 11:
                    return FormulaType.CustomFormula3;
                case 12:
                    return FormulaType.CustomFormula4;
                case 13:
                    return FormulaType.CustomFormula5;
                case 14:
                    return FormulaType.CustomFormula6;
                case 15:
                    return FormulaType.CustomFormula7;
                default:
                    return FormulaType.NoFormula;
            }
        }

        #endregion
        #region userSettings

        internal static void FromModbusMapEntries(this IUserSettings settings, IDictionary<ushort, ushort> cfgData)
        {
            if (settings == null)
                return;

            // Each string takes up to 8 registers, so the password uses 2819 to 2826 and the name
            // uses 2827 to 2834, ending just before the version registers at 2835.
            settings.ConfigurationName = cfgData.GetStringEntry(2827);
            settings.ConfigurationPassword = cfgData.GetStringEntry(2819);

            settings.PasswordFlags.FromPasswordFlagsEntries(cfgData);

            settings.NumActiveChannels = cfgData.FromNumActiveChannelsEntry();

            // Each byte of register 2810 counts as true when it equals 1 or when the register is
            // absent. The flag is set if either byte is true. For example, 0x0100 gives true and
            // 0x0000 gives false.
            var cfgResetOutputs1 = cfgData.GetEntry(2810, rightShift: 8, bitWidth: 8);
            var cfgResetOutputs1Result = cfgResetOutputs1 != InvalidEntry ? cfgResetOutputs1 == 1 : true;

            var cfgResetOutputs2 = cfgData.GetEntry(2810, rightShift: 0, bitWidth: 8);
            var cfgResetOutputs2Result = cfgResetOutputs2 != InvalidEntry ? cfgResetOutputs2 == 1 : true;

            var resetModbusAndOutputsAfterCfgPhase = cfgResetOutputs1Result || cfgResetOutputs2Result;

            settings.ResetModbusAndOutputsAfterCfgPhase = resetModbusAndOutputsAfterCfgPhase;

            // Only a top nibble of all ones (15) in register 2562 sets the flag. An absent
            // register gives InvalidEntry, which is not 15, so the flag is false.
            var fixedResetOutputFlag = cfgData.GetEntry(2562, rightShift: 12, bitWidth: 4);
            var clearOutputsWhenBusFaulty = fixedResetOutputFlag == 15;
            settings.ClearOutputsWhenBusFaulty = clearOutputsWhenBusFaulty;

            var busFaultyTimeout = cfgData.GetEntry(2809);
            // Uses the full 16-bit register and defaults to 30 when it is absent.
            settings.BusFaultyTimeout = busFaultyTimeout != InvalidEntry ? busFaultyTimeout : 30;

            // The default mux cycle uses the single bitmask register 2669. The Em24 cycle below
            // uses 8 registers, 2670 to 2677, which end where the input formula codes start at
            // 2678.
            settings.MuxCycleValues.FromMuxCycleValueEntries<GARTENO.Model.MuxCycleEntry.DefaultMuxCycleEntry>(cfgData, 2669);

            var muxValueDelay = cfgData.GetEntry(2807);
            settings.MuxValueDelay = muxValueDelay != InvalidEntry ? muxValueDelay : 0;

            settings.Em24MuxCycleValues.FromMuxCycleValueEntries<GARTENO.Model.MuxCycleEntry.Em24MuxCycleEntry>(cfgData, 2670, 8);

            var em24MuxValueDelay = cfgData.GetEntry(2808);
            settings.Em24MuxValueDelay = em24MuxValueDelay != InvalidEntry ? em24MuxValueDelay : 0;

            settings.FromChannelRemapEntry(cfgData);
        }

        /// <summary>
        /// Does nothing when the flag object is null.
        /// </summary>
        internal static void FromPasswordFlagsEntries(this IPasswordProtectionFlags passwordFlags, IDictionary<ushort, ushort> cfgData)
        {
            if (passwordFlags == null)
                return;

            // Only the low 11 bits of register 2838 are flags; the top 5 bits hold the download
            // day. An absent register gives int.MinValue, which has none of bits 0 to 2 set, so
            // all three flags become false.
            var passwordFlagsValue = cfgData.GetEntry(2838, bitWidth: 11);

            var readCfgFromFile = (passwordFlagsValue & 1 << 0) != 0;
            var readCfgFromController = (passwordFlagsValue & 1 << 1) != 0;
            var overwriteCfgInController = (passwordFlagsValue & 1 << 2) != 0;

            passwordFlags.ReadCfgFromFile = readCfgFromFile;
            passwordFlags.ReadCfgFromController = readCfgFromController;
            passwordFlags.OverwriteCfgInController = overwriteCfgInController;
        }

        /// <summary>
        /// Register 2837 packs the year in its upper 12 bits and the month in its lower 4 bits. An
        /// absent register gives InvalidEntry, which fails the range checks, so the date falls back
        /// to day 1 of month 1 of year 1.
        /// </summary>
        internal static DateTime FromDownloadDateEntries(this IDictionary<ushort, ushort> cfgData)
        {
            var year = cfgData.GetEntry(2837, rightShift: 4, bitWidth: 12);
            var month = cfgData.GetEntry(2837, rightShift: 0, bitWidth: 4);
            var day = cfgData.GetEntry(2838, rightShift: 11, bitWidth: 5);

            // enough to defend against invalid values
            if (year < 1 || year > 3000)
                year = 1;
            if (month < 1 || month > 12)
                month = 1;
            if (day < 1 || day > 31)
                day = 1;

            DateTime dt;
            // The range checks still allow an invalid day for a month, such as day 30 in month 2.
            // The constructor then throws, and the default DateTime is returned instead.
            try
            {
                dt = new DateTime(year, month, day);
            }
            catch (Exception)
            {
                dt = new DateTime();
            }
            return dt;
        }

        /// <summary>
        /// Reads set bits as channel indices from numEntries bitmask registers and sorts them. It
        /// then merges consecutive indices into runs: a run of one becomes a SpotValue entry and a
        /// longer run becomes a Range entry. For example, bits 1, 2, 3 and 7 give Range 1 to 3 and
        /// Spot 7. The list is cleared and refilled, so an absent register leaves it empty.
        /// </summary>
        internal static void FromMuxCycleValueEntries<T>(this IList<IMuxCycleEntry> cycleEntries, IDictionary<ushort, ushort> cfgData, ushort baseAddress, int numEntries = 1) where T : GARTENO.Model.MuxCycleEntry.MuxCycleEntry, new()
        {
            var values = cfgData.From16BitMappingLsb(baseAddress, numEntries).OrderBy(x => x).ToList();
            var ranges = new Dictionary<int, int>();

            // Starting at -1000 makes the first index, which is never negative, always open a new
            // run.
            var key = -1000;
            var value = -1000;

            foreach (var cur in values)
            {
                // A gap larger than 1 opens a new run keyed by its first index. Otherwise the
                // current run's end moves to cur.
                if (cur - value > 1)
                {
                    key = value = cur;
                    ranges[key] = value;
                }
                else
                {
                    //Expand
                    value = cur;
                    ranges[key] = value;
                }
            }

            cycleEntries.Clear();

            foreach (var entry in ranges)
            {
                IMuxCycleEntry cycleEntry;
                if (entry.Key == entry.Value)
                {
                    cycleEntry = new T { Type = GARTENO.Model.MuxCycleEntry.MuxCycleType.SpotValue, SpotValue = entry.Key };
                }
                else
                {
                    cycleEntry = new T { Type = GARTENO.Model.MuxCycleEntry.MuxCycleType.Range, RangeFrom = entry.Key, RangeTo = entry.Value };
                }
                cycleEntries.Add(cycleEntry);
            }
        }

        /// <summary>
        /// A byte value n above 0 names the input with Index n - 1, as the writer stores Index + 1.
        /// A value of 0 or an absent register gives null, meaning no remap.
        /// </summary>
        internal static void FromChannelRemapEntry(this IUserSettings settings, IDictionary<ushort, ushort> cfgData)
        {
            var em24DmdChannelMapping = cfgData.GetEntry(2806, rightShift: 8, bitWidth: 8);

            var em24DmdChannelRemap = em24DmdChannelMapping != InvalidEntry && em24DmdChannelMapping > 0
                ? new ChannelIdentifier(em24DmdChannelMapping - 1, IoType.Input).Name
                : null;
            settings.Em24DmdSyncChannel = em24DmdChannelRemap;

            var em24ResetCounterChannelMapping = cfgData.GetEntry(2806, rightShift: 0, bitWidth: 8);

            var em24ResetCounterChannelRemap = em24ResetCounterChannelMapping != InvalidEntry && em24ResetCounterChannelMapping > 0
                ? new ChannelIdentifier(em24ResetCounterChannelMapping - 1, IoType.Input).Name
                : null;
            settings.Em24CounterResetChannel = em24ResetCounterChannelRemap;
        }

        #endregion
        #region port settings

        /// <summary>
        /// Does nothing when the settings object is null.
        /// </summary>
        internal static void FromModbusMapEntries(this IRs485Settings settings, IDictionary<ushort, ushort> cfgData)
        {
            if (settings == null)
                return;

            // Register 2561 layout: bits 0–7 address, bits 8–11 baud, bits 12–13 parity, bit 14
            // stop bits, bit 15 data length.
            var modbusAddress = cfgData.GetEntry(2561, bitWidth: 8);
            settings.ModbusAddress = modbusAddress != InvalidEntry ? modbusAddress : 1;

            // An absent register passes InvalidEntry into each converter below. Their default
            // cases then give 9600 baud, no parity, one stop bit and eight data bits.
            var baudRate = cfgData.GetEntry(2561, rightShift: 8, bitWidth: 4);
            settings.BaudRate = baudRate.FromModbusBaudRateEntry();

            var parity = cfgData.GetEntry(2561, rightShift: 12, bitWidth: 2);
            settings.Parity = parity.FromModbusParityEntry();

            var stopBits = cfgData.GetEntry(2561, rightShift: 14, bitWidth: 1);
            settings.StopBit = stopBits.FromModbusStopBitEntry();

            var dataLength = cfgData.GetEntry(2561, rightShift: 15, bitWidth: 1);
            settings.DataLength = dataLength.FromModbusDataLengthEntry();
        }

        /// <summary>
        /// Codes 0 to 6 map in rising order. Codes 7 to 15 and InvalidEntry fall back to 9600.
        /// </summary>
        internal static GARTENO.Model.Rs485.BaudRates FromModbusBaudRateEntry(this int baudRate)
        {
            switch (baudRate)
            {
                case 0:
                    return GARTENO.Model.Rs485.BaudRates._2400;
                case 1:
                    return GARTENO.Model.Rs485.BaudRates._4800;
                case 2:
                    return GARTENO.Model.Rs485.BaudRates._9600;
                case 3:
                    return GARTENO.Model.Rs485.BaudRates._19200;
                case 4:
                    return GARTENO.Model.Rs485.BaudRates._38400;
                case 5:
                    return GARTENO.Model.Rs485.BaudRates._57600;
                case 6:
                    return GARTENO.Model.Rs485.BaudRates._115200;
                default:
                    return GARTENO.Model.Rs485.BaudRates._9600;
            }
        }

        internal static GARTENO.Model.Rs485.Parities FromModbusParityEntry(this int parity)
        {
            switch (parity)
            {
                case 0:
                    return GARTENO.Model.Rs485.Parities.None;
                case 1:
                    return GARTENO.Model.Rs485.Parities.Odd;
                case 2:
                    return GARTENO.Model.Rs485.Parities.Even;
                default:
                    return GARTENO.Model.Rs485.Parities.None;
            }
        }

        internal static GARTENO.Model.Rs485.StopBits FromModbusStopBitEntry(this int stopBits)
        {
            switch (stopBits)
            {
                case 0:
                    return GARTENO.Model.Rs485.StopBits.One;
                case 1:
                    return GARTENO.Model.Rs485.StopBits.Two;
                default:
                    return GARTENO.Model.Rs485.StopBits.One;
            }
        }

        internal static GARTENO.Model.Rs485.DataLengths FromModbusDataLengthEntry(this int dataLength)
        {
            switch (dataLength)
            {
                case 0:
                    return GARTENO.Model.Rs485.DataLengths.EightBits;
                case 1:
                    return GARTENO.Model.Rs485.DataLengths.SevenBits;
                default:
                    return GARTENO.Model.Rs485.DataLengths.EightBits;
            }
        }

        #endregion
        #region formulaSettings

        /// <summary>
        /// Reads a block of 14 consecutive registers from the formula's start address. The linear
        /// values take 7 registers, including Base; the exponential values take 6; the variable
        /// type comes last. The address is passed by ref, so each read continues where the previous
        /// one stopped.
        /// </summary>
        internal static void FromModbusMapEntries(this IFormulaSettings settings, IDictionary<ushort, ushort> cfgData, FormulaType formulaType)
        {
            if (settings == null)
                return;

            var formulaStartAddress = (ushort)formulaType.ToModbusStartAddress();

            var readValue = settings.LinearValues.FromModbusMapEntries(cfgData, ref formulaStartAddress, readBaseValue: true);
            // Base is read only within the linear block and defaults to 1 when absent.
            settings.Base = readValue != InvalidEntry ? readValue : 1;

            settings.ExponentialValues.FromModbusMapEntries(cfgData, ref formulaStartAddress);

            var varType = cfgData.GetEntry(formulaStartAddress);
            // A variable type of 256, or an absent register, means Linear. Any other value means
            // Exponential.
            settings.VarType = ((varType == InvalidEntry || varType == 256)) ? FormulaVarType.Linear : FormulaVarType.Exponential;
        }

        /// <summary>
        /// Reads Offset1, M1, M2, D1 and D2, then Base when requested, then Offset2. It advances
        /// startAddress past each register it reads. Absent offsets default to 0 and absent
        /// multipliers and divisors default to 1. When values is null, it returns InvalidEntry
        /// without moving startAddress.
        /// </summary>
        internal static int FromModbusMapEntries(this IFormulaValues values, IDictionary<ushort, ushort> cfgData, ref ushort startAddress, bool readBaseValue = false)
        {
            if (values == null)
                return InvalidEntry;
            var valOffset1 = cfgData.GetEntry(startAddress++);
            values.Offset1 = valOffset1 != InvalidEntry ? valOffset1 : 0;

            var valM1 = cfgData.GetEntry(startAddress++);
            values.M1 = valM1 != InvalidEntry ? valM1 : 1;

            var valM2 = cfgData.GetEntry(startAddress++);
            values.M2 = valM2 != InvalidEntry ? valM2 : 1;

            var valD1 = cfgData.GetEntry(startAddress++);
            values.D1 = valD1 != InvalidEntry ? valD1 : 1;

            var valD2 = cfgData.GetEntry(startAddress++);
            values.D2 = valD2 != InvalidEntry ? valD2 : 1;

            // int.MinValue equals InvalidEntry, so a call that skips the base, or an absent base
            // register, returns the absent marker.
            var valBase = int.MinValue;
            if (readBaseValue)
            {
                valBase = cfgData.GetEntry(startAddress++);

            }
            var valOffset2 = cfgData.GetEntry(startAddress++);
            values.Offset2 = valOffset2 != InvalidEntry ? valOffset2 : 0;

            return valBase;
        }

        #endregion
        #region root

        /// <summary>
        /// Register 2864 holds the major version in bits 12 to 15, the minor version in bits 8 to
        /// 11 and the build in bits 0 to 7. Values are stored as read, so an absent register stores
        /// InvalidEntry.
        /// </summary>
        internal static void FromFirmwareVersionEntry(this IFirmwareVersionInfo firmwareInfo, IDictionary<ushort, ushort> cfgData)
        {
            if (firmwareInfo == null)
                return;

            var versionMajor = cfgData.GetEntry(2864, rightShift: 12, bitWidth: 4);
            var versionMinor = cfgData.GetEntry(2864, rightShift: 8, bitWidth: 4);
            var versionBuild = cfgData.GetEntry(2864, rightShift: 0, bitWidth: 8);

            // 18 characters take 9 registers, from 2865 to 2873.
            var serialNumber = cfgData.GetStringEntry(2865, numChars: 18);

            // Swaps each pair of characters read from the registers; for example, "ABCD" becomes
            // "BADC".
            serialNumber = serialNumber.SwapChars();

            firmwareInfo.Major = versionMajor;
            firmwareInfo.Minor = versionMinor;
            firmwareInfo.Build = versionBuild;
            firmwareInfo.SerialNumber = serialNumber;
        }

        internal static void FromRs485DiagnosticsEntries(this IRs485DiagnosticsInfo diagnostics, IDictionary<ushort, ushort> cfgData)
        {
            if (diagnostics == null)
                return;

            // Both counts are stored as read, so an absent register stores InvalidEntry.
            var numReceivedFrames = cfgData.GetEntry(1522);
            var numErrorFrames = cfgData.GetEntry(1523);

            diagnostics.NumReceivedFrames = numReceivedFrames;
            diagnostics.NumErrorFrames = numErrorFrames;
        }

        /// <summary>
        /// Returns the raw 16-bit flag word from register 1524, or 0 when it is absent.
        /// </summary>
        internal static int FromGartenoDiagnosticsEntry(this IDictionary<ushort, ushort> cfgData)
        {
            var diagnosticFlags = cfgData.GetEntry(1524);
            if (diagnosticFlags == InvalidEntry)
                return 0;
            return diagnosticFlags;
        }

        #endregion

        #region helper

        /// <summary>
        /// The registers are unsigned 16-bit values, so the input here is never negative and the
        /// shift brings in zero bits.
        /// </summary>
        private static int RightShiftCustom(this int value, int shift)
        {
            return value >> shift;
        }

        /// <summary>
        /// For each register from baseAddress onward, collects the indices of bits equal to
        /// valueToExtract and adds 16 times the register's position. Reading stops at the first
        /// absent register, and the indices gathered so far are returned. For example, base =
        /// 0x8001 and base+1 = 0x0001 give 0, 15 and 16.
        /// </summary>
        private static IEnumerable<int> From16BitMappingLsb(this IDictionary<ushort, ushort> data, ushort baseAddress, int numEntries, bool valueToExtract = true)
        {
            var result = new List<int>(16);

            var endAddress = (ushort)(baseAddress + numEntries);
            for (var address = baseAddress; address < endAddress; address++)
            {
                if (!data.ContainsKey(address))
                    return result;

                var extractor = From16BitLsb(data.GetEntry(address), valueToExtract);

                var blockValueIndex = address - baseAddress;
                var offset = blockValueIndex * 16;

                var sectionValues = extractor.Select(x => x + offset).ToList();

                result.AddRange(sectionValues);
            }

            return result;
        }

        /// <summary>
        /// Returns bit positions in ascending order, from 0 to 15. Because != and == have equal
        /// precedence and group from the left, the test is (bit is set) == valueToExtract, so
        /// passing false collects the clear bits.
        /// </summary>
        private static IEnumerable<int> From16BitLsb(this int value, bool valueToExtract = true)
        {
            var result = new List<int>(16);
            for (var i = 0; i <= 15; i++)
            {
                if ((value & (1 << i)) != 0 == valueToExtract)
                    result.Add(i);
            }

            return result;
        }

        /// <summary>
        /// Returns InvalidEntry for a null map or an absent address. Otherwise it shifts right
        /// first and then cuts to bitWidth bits when the width is between 1 and 15; a width of 0 or
        /// 16 keeps the whole shifted value. For example, 0xABCD with shift 8 and width 8 gives
        /// 0xAB.
        /// </summary>
        internal static int GetEntry(this IDictionary<ushort, ushort> data, ushort address, int rightShift = 0, int bitWidth = 16)
        {
            if (data == null)
                return InvalidEntry;

            if (!data.ContainsKey(address))
                return InvalidEntry;

            int retValue = data[address];

            if (rightShift > 0)
                retValue = retValue.RightShiftCustom(rightShift);

            if (bitWidth > 0 && bitWidth < 16)
                retValue = retValue.ForceBitWidth(bitWidth);

            return retValue;
        }

        /// <summary>
        /// Each register holds two characters, high byte first. Reading stops at the first zero
        /// byte or absent register, and at most max(numChars, 16) characters are read.
        /// </summary>
        internal static string GetStringEntry(this IDictionary<ushort, ushort> data, ushort baseAddress, int numChars = 16)
        {
            if (data == null)
                return null;

            // Reads (max(numChars, 16) + 1) / 2 registers: the default of 16 gives 8 registers and
            // 18 gives 9. A numChars below 16 still reads 8 registers.
            var smallestResult = (Math.Max(numChars, 16) + 1) / 2;
            var endAddress = (ushort)(baseAddress + smallestResult);

            var result = string.Empty;
            for (var address = baseAddress; address < endAddress; address++)
            {
                if (!data.ContainsKey(address))
                    return result;

                var v1 = data.GetEntry(address, 8, 8);
                var v2 = data.GetEntry(address, 0, 8);

                var highChar = Convert.ToChar(v1);
                var lowChar = Convert.ToChar(v2);

                // A zero byte is not appended and ends reading after this register. So 0x0041
                // still appends its low character before stopping.
                if (v1 != 0)
                    result += highChar;
                if (v2 != 0)
                    result += lowChar;

                if (v1 == 0 || v2 == 0)
                    break;
            }
            return result;
        }

        /// <summary>
        /// For an odd length, the text is padded with a space before swapping. The last two
        /// characters of the result are then replaced by the original last character. For example,
        /// "ABC" becomes "BA C" and then "BAC".
        /// </summary>
        public static string SwapChars(this string text)
        {
            var isOdd = text.Length.IsOdd();

            var swap = new string(text?.PadToEvenLength()?.SwapOddEvenChars()?.ToArray());

            if (isOdd)
                swap = swap.Substring(0, swap.Length - 2) + text.Substring(text.Length - 1);

            return swap;
        }

        private static string PadToEvenLength(this string text)
        {
            return text.Length.IsOdd() ? text + " " : text;
        }

        /// <summary>
        /// Each even position takes the next character and each odd position takes the previous
        /// one. This needs an even length, which PadToEvenLength provides.
        /// </summary>
        private static IEnumerable<char> SwapOddEvenChars(this string text)
        {
            return text.Select((c, i) => i.IsOdd() ? text[i - 1] : text[i + 1]);
        }

        /// <summary>
        /// Only used with string lengths, which are never negative, so the remainder test is
        /// enough.
        /// </summary>
        private static bool IsOdd(this int number)
        {
            return number % 2 == 1;
        }

        #endregion
    }
}
