/*
 * Turns a configuration into a flat list of Modbus registers, each an address with 16 bits of
 * data. ToConfigurationMap collects entries from the global settings, every channel state, the
 * user settings, the port settings and the custom formulas. It then keeps one entry per address,
 * fills each gap from 0xA01 to 0xB1E with a zero register, and sorts the result by address. The
 * many ToModbusMapEntries and ToModbusMapEntry overloads pack values by masking them to a bit
 * width and shifting them into place. Per-channel values use either a 4-bit nibble per channel,
 * four channels to a register, or a single bit per channel, sixteen channels to a register.
 */
using GARTENO.Model.Channels;
using GARTENO.Model.Channels.Options;
using GARTENO.Model.Channels.Protocols;
using GARTENO.Model.Channels.Protocols.System;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.MuxCycleEntry;
using GARTENO.Model.Passwords;
using GARTENO.Model.Rs485;
using GARTENO.Model.Utils;
using GARTENO.Model.Version;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Modbus.ConfigurationMap
{
    internal static class ConfigurationMapWrite
    {
        // Indicates a value 5, which corresponds to the System MUX protocol
        public const int SystemMuxValue = 5;
        // Indicates a value 6, which corresponds to the System (EM24) MUX protocol (when using counter option as active protocol)
        public const int SystemCounterMuxValue = 6;
        // Indicates a value 6, which corresponds to the System (EM24) MUX protocol (when using sync option as active protocol)
        public const int SystemSyncValue = 6;

        #region Main

        /// <summary>
        /// Returns null when the configuration or its channel manager is missing. The order in
        /// which the entry groups are merged below matters, because the first entry at an address
        /// is the one that is kept.
        /// </summary>
        internal static IEnumerable<MapEntry> ToConfigurationMap(this IConfiguration configuration)
        {
            // A configuration requires a channel manager (?)
            if (configuration?.ChannelManager == null) return null;

            // Create a list to hold all the configuration entries we'll find
            var allEntries = new List<MapEntry>();

            // Compute settings (setup) values
            allEntries.MergeWith(configuration.ToModbusMapEntries());

            // Compute configured channels
            configuration.ChannelManager.GetChannelStates(ChannelRange.AllChannels())
                .Select(x => x.Value).ToList()
                .ForEach(x =>
                {
                    // Each channel state adds its protocol nibble and any option bits. Several
                    // channels share a register, so their entries collide at one address and are
                    // OR-ed together further down.
                    allEntries.MergeWith(x.ToModbusMapEntries());
                });

            // Compute user settings
            allEntries.MergeWith(configuration.UserSettings?.ToModbusMapEntries());

            // Compute COM port configuration
            allEntries.MergeWith(configuration.PortSettings?.ToModbusMapEntries());

            // Compute custom formulas
            if (configuration.CustomFormula != null)
            {
                // The loop steps through the enum values from CustomFormula1 to CustomFormula7,
                // and only formula types present in the dictionary produce entries.
                for (var type = FormulaType.CustomFormula1; type <= FormulaType.CustomFormula7; type++)
                {
                    if (configuration.CustomFormula.ContainsKey(type))
                    {
                        var entries = configuration.CustomFormula[type].ToModbusMapEntries(type);
                        allEntries.MergeWith(entries);
                    }
                }
            }

            // Remove extra entries, just in case. To this point there shouldn't be any, but who knows...
            var uniqueEntries = new Dictionary<int, MapEntry>();
            foreach (var entry in allEntries)
            {
                if (entry != null)
                {
                    // The first entry seen at an address is kept. A later BitFlagEntry at the same
                    // address is OR-ed into it, and a later plain MapEntry is dropped. For
                    // example, 0xA02 gets the channel count in bits 0–7 from the settings, and the
                    // user settings then OR in the clear-outputs nibble at bits 12–15.
                    if (uniqueEntries.ContainsKey(entry.Address))
                    {
                        // Merge channel entry if a second entry is found
                        // e.g. a single ChannelState has a 'Protocol' and a 'SetOutput' option
                        if (entry is BitFlagEntry)
                        {
                            // MergeDataWith changes the stored entry in place, so nothing needs to
                            // be written back to the dictionary.
                            uniqueEntries[entry.Address].MergeDataWith(entry);
                        }
                    }
                    else
                    {
                        uniqueEntries[entry.Address] = entry;
                    }
                }
            }

            // Complete all trailing required values
            const ushort lastAddress = 0xB1E;
            // Every address from 0xA01 to 0xB1E inclusive, 286 registers in all, ends up present,
            // with unset ones holding data 0. Entries outside this range are kept as well.
            for (var i = 0xA01; i <= lastAddress; i++)
            {
                if (!uniqueEntries.ContainsKey(i))
                {
                    uniqueEntries[i] = new MapEntry(i);
                }
            }

            // Return all entries sorted by address
            return uniqueEntries.Select(x => x.Value)
                .OrderBy(x => x.Address);
        }

        #endregion

        #region Settings

        /// <summary>
        /// Convert the configuration in the specified object into the corresponding Modbus map values.
        /// </summary>
        /// <param name="configuration">The object containing the information</param>
        /// <returns>A list of Modbus configuration map values (actual data)</returns>
        internal static ICollection<MapEntry> ToModbusMapEntries(this IConfiguration configuration)
        {
            // A null configuration gives null, and MergeWith in the caller skips a null list.
            if (configuration == null)
                return null;

            var allEntries = new List<MapEntry>();
            MapEntry entry;

            // Global number of channels
            entry = configuration.ToNumChannelsGlobalEntry();
            if (entry != null)
            {
                allEntries.Add(entry);
            }

            // App version
            ICollection<MapEntry> versionEntries = configuration.VersionInfo.ToModbusMapEntries();
            // When VersionInfo is null, versionEntries is null and nothing is added.
            allEntries.MergeWith(versionEntries);

            return allEntries;
        }

        internal static MapEntry ToNumChannelsGlobalEntry(this IConfiguration configuration)
        {
            // This needs a non-null ChannelManager. The count is masked to its low 8 bits, so for
            // example 300 becomes 300 & 0xFF = 44.
            var numChannels = configuration.ChannelManager.NumActiveChannels;
            return new BitFlagEntry()
            {
                Address = 0xA02,
                Data = numChannels.ForceBitWidth(8).LeftShiftCustom(shift: 0),
            };
        }

        internal static ICollection<MapEntry> ToModbusMapEntries(this AppVersion versionInfo)
        {
            if (versionInfo == null)
                return null;

            var allEntries = new List<MapEntry>();
            MapEntry entry;

            // Register 0xB13 gets major in the high byte and minor in the low byte, and 0xB14 gets
            // update high and target low. For example, major 2 and minor 5 give 0x0205.
            var versionMajorBits = versionInfo.AppMajor.ForceBitWidth(8).LeftShiftCustom(shift: 8);
            var versionMinorBits = versionInfo.AppMinor.ForceBitWidth(8).LeftShiftCustom(shift: 0);
            var versionUpdateBits = versionInfo.AppUpdate.ForceBitWidth(8).LeftShiftCustom(shift: 8);
            var versionTargetBits = ((int)versionInfo.AppTarget).ForceBitWidth(8).LeftShiftCustom(shift: 0);

            entry = new BitFlagEntry()
            {
                Address = 0xB13,
                Data = (ushort)(versionMinorBits | versionMajorBits),
            };
            allEntries.Add(entry);

            entry = new BitFlagEntry()
            {
                Address = 0xB14,
                Data = (ushort)(versionUpdateBits | versionTargetBits),
            };
            allEntries.Add(entry);

            return allEntries;
        }

        #endregion

        #region Channels

        internal static ICollection<MapEntry> ToModbusMapEntries(this IChannelState channel)
        {
            // A ChannelState requires an identifier
            if (channel == null) return null;

            // Create a list to hold all the configuration entries we'll find
            var allEntries = new List<MapEntry>();
            MapEntry entry;

            // Protocol --> only if a protocol has been set
            if (channel.HasProtocolSet())
            {
                // The protocol's numeric code becomes a 4-bit nibble in the channel's protocol
                // register. An unknown protocol, or a null from the factory, adds no entry.
                entry = ProtocolFactory.Instance.GetProtocol(channel.ActiveProtocol)?.ToModbusMapEntry(channel.Identifier);
                if (entry != null) allEntries.Add(entry);
            }

            // Set Output
            // Split Input/Output
            // Double Scan
            // Formula
            var options = OptionFactory.Instance.GetImplementedOptions();
            // Each implemented option is asked for an entry, and options that do not apply to this
            // channel return null and are skipped.
            foreach (var option in options)
            {
                entry = option?.ToModbusMapEntry(channel);
                if (entry != null) allEntries.Add(entry);
            }

            // Return all found entries (if any)
            return allEntries;
        }

        internal static MapEntry ToModbusMapEntry(this IChannelProtocol protocol, IChannelIdentifier identifier)
        {
            if (protocol == null || identifier == null)
                return null;

            var protocolValue = protocol.ToModbusMapValue();
            // Inputs start at 0xA96 and outputs at 0xAD6. For example, input index 5 lands at
            // 0xA96 + 5/4 = 0xA97, and because 5 % 4 = 1 its shift is 8, so its nibble fills bits
            // 8–11.
            var startAddress = (identifier.ChannelType == IoType.Input) ? 0xA96 : 0xAD6;
            var address = identifier.Index.To4BitOffsetFrom(startAddress);
            var shift = identifier.To4BitChannelShift();
            return new BitFlagEntry()
            {
                Address = address,
                Data = protocolValue.ForceBitWidth(4).LeftShiftCustom(shift),
            };
        }

        /// <summary>
        /// Checked with "is" from top to bottom, so a derived protocol type must come before its
        /// base (AnalinkNoPresence before Analink). Both Em24 analog and counter map to 6, and an
        /// unknown protocol maps to 0.
        /// </summary>
        internal static int ToModbusMapValue(this IChannelProtocol protocol)
        {
            if (protocol is AnalinkNoPresenceProtocol) return 0x07;
            if (protocol is AnalinkProtocol) return 0x01;
            if (protocol is BcdProtocol) return 0x04;
            if (protocol is BcdMuxProtocol) return 0x05;
            if (protocol is EightBitProtocol) return 0x02;
            if (protocol is EightBitMuxProtocol) return 0x03;
            if (protocol is Em24AlarmProtocol) return 0x08;
            if (protocol is Em24AnalogProtocol) return 0x06;
            if (protocol is Em24CounterProtocol) return 0x06;
            if (protocol is NoProtocol) return 0x00;
            if (protocol is SystemProtocolMux) return SystemMuxValue;
            if (protocol is SystemProtocolCounterMux) return SystemCounterMuxValue;
            if (protocol is SystemProtocolSync) return SystemSyncValue;

            return 0x00;
        }

        internal static MapEntry ToModbusMapEntry(this IChannelOption option, IChannelState channel)
        {
            // Each cast picks the overload for that concrete option type at compile time. Passing
            // the uncast IChannelOption would call this same dispatcher again. Any option type
            // that is not listed gives null.
            if (option is SetOutputOption) return (option as SetOutputOption).ToModbusMapEntry(channel);
            if (option is SplitIO_Option) return (option as SplitIO_Option).ToModbusMapEntry(channel);
            if (option is DoubleScanOption) return (option as DoubleScanOption).ToModbusMapEntry(channel);
            if (option is FormulaOption) return (option as FormulaOption).ToModbusMapEntry(channel);

            return null;
        }

        internal static MapEntry ToModbusMapEntry(this SetOutputOption option, IChannelState channel)
        {
            // No entry is made unless the channel reports this option, looked up by its name
            // string, as enabled.
            if (!channel.ExtractOptionStatus("GARTENO.Model.Options.SetOutput"))
                return null;

            var entry = new BitFlagEntry();
            var index = channel.Identifier.Index;
            // One bit per channel, sixteen channels per register. For example, index 18 gives
            // address 0xAFB + 18/16 = 0xAFC and data 1 << (18 % 16) = 0x0004. Only the index, not
            // the channel type, chooses the bit.
            entry.Address = index.To16BitOffsetFrom(0xAFB);
            entry.Data = index.To16BitLsb();
            return entry;
        }

        internal static MapEntry ToModbusMapEntry(this SplitIO_Option option, IChannelState channel)
        {
            if (!channel.ExtractOptionStatus("GARTENO.Model.Options.SplitIO"))
                return null;

            var entry = new BitFlagEntry();
            var index = channel.Identifier.Index;
            // The layout is the same as SetOutput's, but the bit field starts at 0xA03.
            entry.Address = index.To16BitOffsetFrom(0xA03);
            entry.Data = index.To16BitLsb();
            return entry;
        }

        internal static MapEntry ToModbusMapEntry(this DoubleScanOption option, IChannelState channel)
        {
            if (!channel.ExtractOptionStatus("GARTENO.Model.Options.DoubleScan"))
                return null;

            var entry = new BitFlagEntry();
            var index = channel.Identifier.Index;
            // The layout is the same as SetOutput's, but the bit field starts at 0xB17.
            entry.Address = index.To16BitOffsetFrom(0xB17);
            entry.Data = index.To16BitLsb();
            return entry;
        }

        internal static MapEntry ToModbusMapEntry(this FormulaOption option, IChannelState channel)
        {
            var formulaType = channel.ExtractFormulaType();
            // A channel without a formula adds nothing. Any other formula type becomes a nibble in
            // the formula area.
            if (formulaType == FormulaType.NoFormula) return null;
            else return formulaType.ToModbusMapEntry(channel.Identifier);
        }

        internal static MapEntry ToModbusMapEntry(this FormulaType formula, IChannelIdentifier identifier)
        {
            if (identifier == null)
                return null;

            var formulaValue = formula.ToModbusMapValue();
            // Inputs start at 0xA76 and outputs at 0xAB6. The nibble position follows the same
            // index/4 and index%4 rule as protocols, so index 0 takes bits 12–15.
            var startAddress = (identifier.ChannelType == IoType.Input) ? 0xA76 : 0xAB6;
            var address = identifier.Index.To4BitOffsetFrom(startAddress);
            var shift = identifier.To4BitChannelShift();
            return new BitFlagEntry()
            {
                Address = address,
                Data = formulaValue.ForceBitWidth(4).LeftShiftCustom(shift),
            };
        }

        internal static int ToModbusMapValue(this FormulaType formula)
        {
            // Every code from 0x00 to 0x0F fits the 4-bit field. An unlisted value falls through
            // to 0, the same as NoFormula, and CustomFormula1–7 take codes 9–15.
            switch (formula)
            {
                default:
                case FormulaType.NoFormula: return 0x00;
                case FormulaType.LuxA: return 0x01;
                case FormulaType.LuxB: return 0x02;
                case FormulaType.Anemometer: return 0x03;
                case FormulaType.Humidity: return 0x04;
                case FormulaType.Degrees10To35: return 0x05;
                case FormulaType.Degrees0To50: return 0x06;
                case FormulaType.G43111120: return 0x07;
                case FormulaType.BsiTemana: return 0x08;
                case FormulaType.CustomFormula1: return 0x09;
                case FormulaType.CustomFormula2: return 0x0A;
                case FormulaType.CustomFormula3: return 0x0B;
                case FormulaType.CustomFormula4: return 0x0C;
                case FormulaType.CustomFormula5: return 0x0D;
                case FormulaType.CustomFormula6: return 0x0E;
                case FormulaType.CustomFormula7: return 0x0F;
            }
        }

        #endregion

        #region User settings

        internal static ICollection<MapEntry> ToModbusMapEntries(this IUserSettings settings)
        {
            if (settings == null)
                return null;

            var allEntries = new List<MapEntry>();
            MapEntry entry;
            ICollection<MapEntry> moreEntries;

            // Configuration name string
            moreEntries = settings.ConfigurationName.To16CharsMapEntries(startAddress: 0xB0B);
            // The name uses 0xB0B–0xB12 and the password uses 0xB03–0xB0A, two characters per
            // register, so at most 16 characters each fill eight adjacent registers.
            allEntries.MergeWith(moreEntries);

            // Configuration password string
            moreEntries = settings.ConfigurationPassword.To16CharsMapEntries(startAddress: 0xB03);
            allEntries.MergeWith(moreEntries);

            // Password flags
            moreEntries = settings.PasswordFlags.ToModbusMapEntries();
            allEntries.MergeWith(moreEntries);

            // Reset modbus and outputs after configuration phase
            var resetOutputsBits = settings.ResetModbusAndOutputsAfterCfgPhase ? 0b00000001 : 0b00000000;
            // Both bytes are set from ResetModbusAndOutputsAfterCfgPhase, so register 0xAFA is
            // either 0x0101 or 0x0000.
            resetOutputsBits = resetOutputsBits.ForceBitWidth(8).LeftShiftCustom(shift: 8);

            var clearOutputsBits = settings.ResetModbusAndOutputsAfterCfgPhase ? 0b00000001 : 0b00000000;
            clearOutputsBits = clearOutputsBits.ForceBitWidth(8).LeftShiftCustom(shift: 0);

            entry = new BitFlagEntry()
            {
                Address = 0xAFA,
                Data = (ushort)(resetOutputsBits | clearOutputsBits),
            };
            allEntries.Add(entry);

            // Clear all outputs when modbus is faulty
            var allOutputsBits = settings.ClearOutputsWhenBusFaulty ? 0b00001111 : 0b00000000;
            // When the flag is set, 0b1111 << 12 gives 0xF000. This shares 0xA02 with the channel
            // count in the low byte, and the two are OR-ed together in ToConfigurationMap.
            allOutputsBits = allOutputsBits.ForceBitWidth(4).LeftShiftCustom(shift: 12);

            entry = new BitFlagEntry()
            {
                Address = 0xA02,
                Data = (ushort)allOutputsBits,
            };
            allEntries.Add(entry);

            // Bus faulty timeout
            var busFaultyTimeoutBits = settings.BusFaultyTimeout;
            // Only the low 16 bits of the timeout are kept.
            busFaultyTimeoutBits = busFaultyTimeoutBits.ForceBitWidth(16).LeftShiftCustom(shift: 0);

            entry = new BitFlagEntry()
            {
                Address = 0xAF9,
                Data = (ushort)busFaultyTimeoutBits,
            };
            allEntries.Add(entry);

            // Mux / Sync protocol cycle values
            moreEntries = settings.MuxCycleValues.ToMuxCycleValueEntries(startAddress: 0xA6D);
            // Each listed cycle value sets one bit, sixteen values per register, counted from
            // 0xA6D.
            allEntries.MergeWith(moreEntries);

            // Mux / Sync protocol time before next value
            var muxValueDelayBits = settings.MuxValueDelay.ForceBitWidth(16);

            // This is a plain MapEntry, not a BitFlagEntry, so a later BitFlagEntry at 0xAF7 would
            // be OR-ed into it, while a later plain entry would be dropped.
            entry = new MapEntry()
            {
                Address = 0xAF7,
                Data = (ushort)muxValueDelayBits,
            };
            allEntries.Add(entry);

            // Em24 protocol cycle values
            moreEntries = settings.Em24MuxCycleValues.ToMuxCycleValueEntries(startAddress: 0xA6E);
            allEntries.MergeWith(moreEntries);

            // Em24 protocol time before next value
            var em24MuxValueDelayBits = settings.Em24MuxValueDelay.ForceBitWidth(16);

            entry = new MapEntry()
            {
                Address = 0xAF8,
                Data = (ushort)em24MuxValueDelayBits,
            };
            allEntries.Add(entry);

            // Em24 protocol channel mapping to system (SDMxD9) functions
            allEntries.Add(settings.ToChannelRemapEntry());

            // We also add the current date to force an update with theses values
            moreEntries = DateTime.Now.ToModbusMapEntries();
            // The date is read at call time, so two calls on different days give different
            // 0xB15/0xB16 values for the same configuration.
            allEntries.MergeWith(moreEntries);

            return allEntries;
        }

        internal static ICollection<MapEntry> To16CharsMapEntries(this string str, ushort startAddress)
        {
            // Null, empty or whitespace-only text gives null, which leaves its registers to be
            // zero-filled later.
            if (string.IsNullOrEmpty(str) || string.IsNullOrWhiteSpace(str))
                return null;

            var allEntries = new List<MapEntry>();
            BitFlagEntry bitFlagEntry = null;

            const int maxLength = 16;
            // Text is cut to 16 characters. A character at an even position opens a new register
            // in its high byte, and the next character fills the low byte, so "ABC" gives 0x4142
            // followed by 0x4300.
            for (int i = 0, length = Math.Min(str.Length, maxLength); i < length; i++)
            {
                if (i % 2 == 0)
                {
                    bitFlagEntry = new BitFlagEntry()
                    {
                        Address = (ushort)(startAddress + allEntries.Count),
                        Data = str[i].LeftShift8Bit(),
                    };
                    allEntries.Add(bitFlagEntry);
                }
                else
                {
                    // This ORs into the register opened at the previous even position. Position 0
                    // is even, so bitFlagEntry is always set before this line runs.
                    bitFlagEntry.MergeDataWith(new BitFlagEntry { Data = str[i].LeftShift0Bit() });
                }
            }

            return allEntries;
        }

        internal static ICollection<MapEntry> ToModbusMapEntries(this IPasswordProtectionFlags flags)
        {
            if (flags == null)
                return null;

            var allEntries = new List<MapEntry>();
            MapEntry entry;

            var readFileBits = flags.ReadCfgFromFile ? 0b00000001 : 0b00000000;
            var readContdrBits = flags.ReadCfgFromController ? 0b00000010 : 0b00000000;
            var overwriteContrBits = flags.OverwriteCfgInController ? 0b00000100 : 0b00000000;
            // The flags take bits 0–2, and the mask to 11 bits leaves bits 11–15 of 0xB16 free for
            // the day written by the date entry at the same address.
            var passwordFlagBits = (readFileBits | readContdrBits | overwriteContrBits).ForceBitWidth(11).LeftShiftCustom(shift: 0);

            entry = new BitFlagEntry()
            {
                Address = 0xB16,
                Data = passwordFlagBits,
            };
            allEntries.Add(entry);

            return allEntries;
        }

        internal static ICollection<MapEntry> ToModbusMapEntries(this DateTime dateTime)
        {
            var allEntries = new List<MapEntry>();
            MapEntry entry;

            // 0xB15 holds the month in bits 0–3 and the year in bits 4–15, with the year masked to
            // 12 bits so only values up to 4095 keep their full value.
            var monthBits = dateTime.Month.ForceBitWidth(4).LeftShiftCustom(shift: 0);
            var yearBits = dateTime.Year.ForceBitWidth(12).LeftShiftCustom(shift: 4);
            // The day goes in bits 11–15 of 0xB16, beside the password flags in the lower bits.
            var dateBits = dateTime.Day.ForceBitWidth(5).LeftShiftCustom(shift: 11);

            entry = new BitFlagEntry()
            {
                Address = 0xB15,
                Data = (ushort)(yearBits | monthBits),
            };
            allEntries.Add(entry);

            entry = new BitFlagEntry()
            {
                Address = 0xB16,
                Data = dateBits,
            };
            allEntries.Add(entry);

            return allEntries;
        }

        /// <summary>
        /// Returns an empty set for a null list. Duplicates from overlapping ranges and spot values
        /// collapse into one.
        /// </summary>
        public static IEnumerable<int> ToIntValues(this IList<IMuxCycleEntry> cycleEntries)
        {
            var valuesHashSet = new HashSet<int>();
            if (cycleEntries == null)
                return valuesHashSet;

            foreach (var cycleEntry in cycleEntries)
            {
                if (cycleEntry.Type == MuxCycleType.Range)
                {
                    // Ranges include both ends, so 3–5 gives three values. RangeTo equal to
                    // RangeFrom − 1 gives none, and anything lower makes Enumerable.Range throw
                    // ArgumentOutOfRangeException.
                    var numValues = cycleEntry.RangeTo - cycleEntry.RangeFrom + 1;
                    var integers = Enumerable.Range(cycleEntry.RangeFrom, numValues).ToList();
                    valuesHashSet.UnionWith(integers);
                }
                else
                {
                    valuesHashSet.Add(cycleEntry.SpotValue);
                }
            }
            return valuesHashSet;
        }

        internal static ICollection<MapEntry> ToMuxCycleValueEntries(this IList<IMuxCycleEntry> cycleEntries, int startAddress)
        {
            var allEntries = new List<MapEntry>();
            BitFlagEntry entry = null;

            var mergedEntries = new Dictionary<int, int>();
            foreach (var value in ToIntValues(cycleEntries))
            {
                // value / 16 picks the register and value % 16 picks the bit. For example, values
                // {3, 17} from 0xA6D give 0xA6D = 0x0008 and 0xA6E = 0x0002.
                var relativeAddress = value.To16BitOffsetFrom(startAddress);
                var value16bit = value.To16BitLsb();
                var formerBitValues = mergedEntries.ContainsKey(relativeAddress) ? mergedEntries[relativeAddress] : 0;
                mergedEntries[relativeAddress] = formerBitValues | value16bit;
            }

            // One entry is made per register that has at least one bit set. Their order follows
            // the dictionary, and ToConfigurationMap sorts them later.
            foreach (var kv in mergedEntries)
            {
                entry = new BitFlagEntry()
                {
                    Address = (ushort)kv.Key,
                    Data = (ushort)kv.Value,
                };
                allEntries.Add(entry);
            }

            return allEntries;
        }

        internal static MapEntry ToChannelRemapEntry(this IUserSettings settings)
        {
            var remapBits = 0;

            const int resetBitShift = 0; // LSB
            var resetChannel = settings.Em24CounterResetChannel;
            if (resetChannel != null)
            {
                // The stored value is index + 1, so 0 in a byte means no channel is set. For
                // example, input index 2 gives 3 in the low byte.
                var index = ChannelIdentifier.FromString(resetChannel, IoType.Input).Index + 1;
                remapBits |= index.ForceBitWidth(8).LeftShiftCustom(shift: resetBitShift);
            }

            const int dmdSyncBitShift = 8; // MSB
            var resetDmdChannel = settings.Em24DmdSyncChannel;
            if (resetDmdChannel != null)
            {
                var index = ChannelIdentifier.FromString(resetDmdChannel, IoType.Input).Index + 1;
                // The sync channel uses the high byte and the reset channel the low byte of 0xAF6.
                remapBits |= index.ForceBitWidth(8).LeftShiftCustom(shift: dmdSyncBitShift);
            }

            return new BitFlagEntry()
            {
                Address = 0xAF6,
                Data = (ushort)remapBits,
            };
        }

        #endregion

        #region Rs 485 settings

        /// <summary>
        /// Register 0xA01 layout: bits 0–7 hold the Modbus address, 8–11 the baud code, 12–13
        /// parity, 14 the stop bits and 15 the data length. For example, address 1 at 9600 baud
        /// with even parity, one stop bit and eight data bits gives 0x0001 | 0x0200 | 0x2000 =
        /// 0x2201.
        /// </summary>
        internal static ICollection<MapEntry> ToModbusMapEntries(this IRs485Settings settings)
        {
            if (settings == null)
                return null;

            // Modbus address
            var modbusAddressBits = settings.ModbusAddress.ForceBitWidth(8).LeftShiftCustom(shift: 0);

            // Baud rate
            var baudRateBits = settings.BaudRate.ToModbusMapValue().ForceBitWidth(4).LeftShiftCustom(shift: 8);

            // Parity
            var parityBits = settings.Parity.ToModbusMapValue().ForceBitWidth(2).LeftShiftCustom(shift: 12);

            // Stop bits
            var stopBitBits = settings.StopBit.ToModbusMapValue().ForceBitWidth(1).LeftShiftCustom(shift: 14);

            // Data length
            var dataLengthBits = settings.DataLength.ToModbusMapValue().ForceBitWidth(1).LeftShiftCustom(shift: 15);

            var commPortSettingsEntry = new BitFlagEntry()
            {
                Address = 0xA01,
                Data = (ushort)(baudRateBits | parityBits | stopBitBits | dataLengthBits | modbusAddressBits),
            };
            return new List<MapEntry>() { commPortSettingsEntry };
        }

        internal static int ToModbusMapValue(this BaudRates baudRate)
        {
            switch (baudRate)
            {
                // An unlisted baud rate falls back to code 6, the same as 115200.
                case BaudRates._2400: return 0x0;
                case BaudRates._4800: return 0x1;
                case BaudRates._9600: return 0x2;
                case BaudRates._19200: return 0x3;
                case BaudRates._38400: return 0x4;
                case BaudRates._57600: return 0x5;
                default:
                case BaudRates._115200: return 0x6;
            }
        }

        internal static int ToModbusMapValue(this Parities parity)
        {
            switch (parity)
            {
                // An unlisted parity is written as None, code 0.
                default:
                case Parities.None: return 0;
                case Parities.Odd: return 1;
                case Parities.Even: return 2;
            }
        }

        internal static int ToModbusMapValue(this StopBits stopBits)
        {
            switch (stopBits)
            {
                // An unlisted stop-bit value is written as One, code 0.
                default:
                case StopBits.One: return 0;
                case StopBits.Two: return 1;
            }
        }

        internal static int ToModbusMapValue(this DataLengths dataLength)
        {
            switch (dataLength)
            {
                // An unlisted data length is written as EightBits, code 0.
                default:
                case DataLengths.EightBits: return 0;
                case DataLengths.SevenBits: return 1;
            }
        }

        #endregion

        #region Custom formulas

        internal static ICollection<MapEntry> ToModbusMapEntries(this IFormulaSettings settings, FormulaType formulaType)
        {
            if (settings == null)
                return null;

            // Each formula fills a block in this order: linear values, exponential values, then
            // the variable type. startAddress moves forward by ref through both helpers.
            var allEntries = new List<MapEntry>();

            // From the start address we compute the height and error values
            var startAddress = formulaType.ToModbusStartAddress();

            // With a base set, this takes 7 registers; otherwise 6. LinearValues must be non-null,
            // because a null list from the helper makes AddRange throw ArgumentNullException.
            var linearEntries = settings.LinearValues.ToModbusMapEntries(ref startAddress, settings.Base);
            allEntries.AddRange(linearEntries);

            // No base is passed here, so this always takes 6 registers when ExponentialValues is
            // present. For CustomFormula1 with a base, linear uses 0xA0B–0xA11 and exponential
            // uses 0xA12–0xA17.
            var exponentialEntries = settings.ExponentialValues.ToModbusMapEntries(ref startAddress);
            allEntries.AddRange(exponentialEntries);

            // The variable type is the last register of the block. With a base, CustomFormula1's
            // block ends at 0xA18, just before CustomFormula2 starts at 0xA19.
            allEntries.Add(new MapEntry()
            {
                Address = (ushort)startAddress,
                Data = settings.VarType.ToModbusMapValue(),
            });

            return allEntries;
        }

        internal static int ToModbusStartAddress(this FormulaType formulaType)
        {
            switch (formulaType)
            {
                // Non-custom formula types get -1; ToConfigurationMap only calls with
                // CustomFormula1–7.
                default: return -1;
                case FormulaType.CustomFormula1: return 0xA0B;
                case FormulaType.CustomFormula2: return 0xA19;
                case FormulaType.CustomFormula3: return 0xA27;
                case FormulaType.CustomFormula4: return 0xA35;
                case FormulaType.CustomFormula5: return 0xA43;
                case FormulaType.CustomFormula6: return 0xA51;
                case FormulaType.CustomFormula7: return 0xA5F;
            }
        }

        internal static ICollection<MapEntry> ToModbusMapEntries(this IFormulaValues values, ref int startAddress, int? baseValue = null)
        {
            if (values == null) return null;

            var allEntries = new List<MapEntry>()
            {
                new MapEntry(address: startAddress++, data: values.Offset1),
                new MapEntry(address: startAddress++, data: values.M1),
                new MapEntry(address: startAddress++, data: values.M2),
                new MapEntry(address: startAddress++, data: values.D1),
                new MapEntry(address: startAddress++, data: values.D2),
            };
            if (baseValue != null && baseValue.HasValue)
            {
                // The optional base sits between D2 and Offset2 and moves Offset2 one register
                // later.
                allEntries.Add(new MapEntry(address: startAddress++, data: baseValue.Value));
            }
            allEntries.Add(new MapEntry(address: startAddress++, data: values.Offset2));

            return allEntries;
        }

        internal static ushort ToModbusMapValue(this FormulaVarType varType)
        {
            switch (varType)
            {
                default:
                // An unlisted type is treated as Linear.
                case FormulaVarType.Linear: return 0x0100;
                case FormulaVarType.Exponential: return 0x0001;
            }
        }

        #endregion

        #region Helpers

        internal static int ForceBitWidth(this int value, int numBits)
        {
            // For numBits = 4 the mask is 0xF, so 0x1A becomes 0xA. For 16 it is 0xFFFF. A
            // negative value such as -1 keeps only its low numBits bits set.
            var mask = (1 << numBits) - 1;
            return value & mask;
        }

        private static ushort LeftShiftCustom(this int value, int shift)
        {
            // The ushort cast drops any bits shifted above bit 15.
            return (ushort)(value << shift);
        }

        internal static ushort To4BitOffsetFrom(this int index, int startAddress)
        {
            // Four channels share each register, so indices 0–3 map to startAddress and 4–7 to
            // startAddress + 1.
            return (ushort)(startAddress + index / 4);
        }

        internal static int To4BitChannelShift(this IChannelIdentifier identifier)
        {
            // Index 0 takes the top nibble (shift 12) and index 3 the bottom nibble (shift 0)
            // within its register.
            switch (identifier.Index % 4)
            {
                case 0: return 12;
                case 1: return 8;
                case 2: return 4;
                case 3: return 0;
                default: return 0;
            }
        }

        private static ushort LeftShift8Bit(this char c)
        {
            return (ushort)(c << 8);
        }

        private static ushort LeftShift0Bit(this char c)
        {
            return c;
        }

        private static ushort To16BitOffsetFrom(this int index, int startAddress)
        {
            // Sixteen values share each register, so index 16 begins the next one.
            return (ushort)(startAddress + index / 16);
        }

        private static ushort To16BitLsb(this int index)
        {
            // Paired with To16BitOffsetFrom, this sets the one bit for the index inside its
            // register.
            var bit = index % 16;
            return (ushort)(1 << bit);
        }

        private static void MergeWith(this ICollection<MapEntry> thisList, ICollection<MapEntry> otherList)
        {
            // A null list on either side makes this a no-op, which lets callers pass null results
            // without checking.
            if (thisList == null || otherList == null)
                return;

            // Entries are appended as references, so later changes through MergeDataWith also show
            // in the source list.
            otherList.ToList().ForEach(x => thisList.Add(x));
        }

        private static MapEntry MergeDataWith(this MapEntry thisValue, MapEntry otherValue)
        {
            // With one side null, the other is returned unchanged. Otherwise the data are OR-ed
            // into thisValue, which is changed and returned.
            if (thisValue == null) return otherValue;
            if (otherValue == null) return thisValue;

            thisValue.Data |= otherValue.Data;
            return thisValue;
        }

        #endregion
    }
}
