/*
 * Builds the register and coil tables of a configuration report from the channel states of an
 * IConfiguration. ToReportRegisterEntries first adds the realtime status words, one per group
 * pair. It then asks each channel's active protocol for raw and converted value entries, through
 * the ToReportEntries dispatcher and its per-protocol overloads. Last, it merges entries that land
 * on the same address. The protocol overloads rely on private helpers that turn a channel
 * identifier, and for multiplexed protocols a mux value, into a word address, a bit mask and a
 * read/write type. The coil side yields 128 per-channel entries and folds them into one bit mask
 * per group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Protocols;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.Channels;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Report;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Modbus.ConfigurationMap;
using GARTENO.Model.MuxCycleEntry;
using GARTENO.Model.Report.Entries;
using GARTENO.Model.Utils;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using ResourceLoader.Interfaces;

namespace GARTENO.Model.Report
{
  /// <summary>
  /// Holds extension methods only and keeps no instance state; its one static field is the fixed
  /// Analink inverted-bits channel range.
  /// </summary>
  internal static class ConfigurationReport
  {
    #region Register Entries


    /// <summary>
    /// Returns null when there is no configuration or channel manager; otherwise returns one entry
    /// per distinct address, sorted ascending. Input realtime words take addresses 0x00 to 0x07 and
    /// output ones take 0x100 to 0x107, before any protocol entry is added.
    /// </summary>
    internal static IEnumerable<IReportRegisterEntry> ToReportRegisterEntries(this IConfiguration configuration)
    {
      if (configuration?.ChannelManager == null)
      {
        return null;
      }

      var allEntries = new List<ReportRegisterEntry>();
      // Input status words carry WriteRemapped on top of ReadWrite, while output status words are
      // plain ReadWrite. RealtimeEntriesList may then add WriteNotAllowed or WritePartiallyAllowed
      // to either, depending on how many channels of the pair have a protocol.
      var realtimeInputEntries = configuration.RealtimeEntriesList(IoType.Input, 0x00, Keys.Windows.ReportsPanel.RealTime.InputStatus, ReadWriteTypes.ReadWrite | ReadWriteTypes.WriteRemapped);
      var realtimeOutputEntries = configuration.RealtimeEntriesList(IoType.Output, 0x100, Keys.Windows.ReportsPanel.RealTime.OutputStatus, ReadWriteTypes.ReadWrite);

      allEntries.AddRange(realtimeInputEntries);
      allEntries.AddRange(realtimeOutputEntries);

      // The standard mux-cycle list feeds BcdMux, EightBitMux and Em24Analog, and the Em24 list
      // feeds only Em24Counter. Both are null when UserSettings is null.
      var muxValues = configuration.UserSettings?.MuxCycleValues.ToIntValues();
      var em24muxValues = configuration.UserSettings?.Em24MuxCycleValues.ToIntValues();

      // Every channel state is visited, and a channel whose conversion yields null adds nothing.
      // Several channels may produce entries at one address: two Analink channels share a word,
      // one with mask 0x00FF and one with mask 0xFF00.
      configuration
        .ChannelManager
        .GetChannelStates(ChannelRange.AllChannels())
        .Select(x => x.Value)
        .ToList()
        .ForEach(x => { var reportMapEntries = x.ToReportMapEntries(muxValues, em24muxValues); if (reportMapEntries != null) allEntries.AddRange(reportMapEntries); });

      // Merge multiple reports to same addresses

      Dictionary<int, ReportRegisterEntry> entried = new Dictionary<int, ReportRegisterEntry>();
      // The first entry seen for an address is the one kept. Later entries only contribute their
      // Data through MergeDataWith, so the kept entry's mask, description and read/write type win.
      // With the Em24 sync entry (mask 0xFF00) and the reset entry (mask 0x00FF) both at 0x05F0,
      // whichever comes first in allEntries becomes the visible one.
      foreach (var entry in allEntries)
      {
        // A null entry is dropped rather than being keyed by address.
        if (entry == null) continue;
        if (entried.ContainsKey(entry.Address))
        {
          entried[entry.Address].MergeDataWith(entry);
        }
        else
        {
          entried[entry.Address] = entry;
        }
      }

      // OrderBy is deferred, so the sort runs each time the result is enumerated, over the
      // dictionary built above.
      return entried.Select(x => x.Value).OrderBy(x => x.Address);
    }
    #endregion
    #region Coil Entries


    /// <summary>
    /// Produces 128 coil entries, eight per group from 'A' to 'P', at addresses 0 to 127 in
    /// group-then-channel order. For example, C3 gets 2*8 + 2 = 18. Each description is just the
    /// channel name.
    /// </summary>
    internal static IEnumerable<IReportCoilEntry> ToReportCoilEntries(this IConfiguration configuration)
    {
      var reportCoilEntries = new List<IReportCoilEntry>(8);
      var wordCounter = 0;

      for (char group = 'A'; group <= 'P'; group++)
      {
        for (int index = 0; index < 8; index++)
        {
          var channelName = $@"{group}{index + 1}";
          var description = channelName;

          var readWriteType = ReadWriteTypes.ReadWrite;
          // A coil that is not writeable keeps ReadWrite but gains WriteNotAllowed, and
          // ToReportCoilEnabledBitMask later tests exactly that flag.
          if (!configuration.IsInputCoilWriteable(channelName))
          {
            readWriteType |= ReadWriteTypes.WriteNotAllowed;
          }

          var reportCoilEntry = new ReportCoilEntry((ushort)wordCounter++, description)
          {
            ReadWriteType = readWriteType
          };

          reportCoilEntries.Add(reportCoilEntry);
        }
      }

      return reportCoilEntries;
    }

    /// <summary>
    /// Returns true when the same-named channel has no protocol. There are two exceptions that also
    /// return true: B1 running the CounterMux protocol and A5 running the Sync protocol. Any other
    /// protocol on any channel returns false. The protocol test is an exact, case-sensitive
    /// comparison against the full protocol name.
    /// </summary>
    internal static bool IsInputCoilWriteable(this IConfiguration configuration, string channelName)
    {
      // The name is resolved with IoType.Output, so the output channel's protocol decides the
      // coil.
      var identifier = ChannelIdentifier.FromString(channelName, IoType.Output);
      var channelState = configuration.ChannelManager.GetChannelState(identifier);

      if (!channelState.HasProtocolSet())
      {
        return true;
      }

      if (channelName == "B1" && channelState.ActiveProtocol == "GARTENO.Model.SystemProtocols.CounterMux")
      {
        return true;
      }

      if (channelName == "A5" && channelState.ActiveProtocol == "GARTENO.Model.SystemProtocols.Sync")
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Reads the SplitIO option status of the input channel with the given name through
    /// ExtractOptionStatus.
    /// </summary>
    internal static bool SplitIoActiveOnInputCoilChannel(this IConfiguration configuration, string channelName)
    {
      var identifier = ChannelIdentifier.FromString(channelName, IoType.Input);
      var channelState = configuration.ChannelManager.GetChannelState(identifier);
      var splitIo = channelState.ExtractOptionStatus("GARTENO.Model.Options.SplitIO");

      return splitIo;
    }

    /// <summary>
    /// Folds coil entries into one int per group, walking them in order eight at a time for groups
    /// 'A' to 'P', so the list normally holds 16 masks. Bit n is set when the n-th entry of the
    /// group lacks WriteNotAllowed. For example, if only a group's third entry is not writeable,
    /// its mask is 0xFF minus 0x04, i.e. 0xFB. An empty sequence gives an empty list.
    /// </summary>
    internal static IList<int> ToReportCoilEnabledBitMask(this IEnumerable<IReportCoilEntry> coilEntries)
    {
      var intValues = new List<int>(16);
      var coilEntryEnumerator = coilEntries.GetEnumerator();

      // Primes the enumerator so Current holds the first entry; each inner step reads Current and
      // advances afterwards.
      if (!coilEntryEnumerator.MoveNext())
      {
        return intValues;
      }

      for (char reg = 'A'; reg <= 'P'; reg++)
      {
        int mask = 0;
        for (int index = 0; index < 8; index++)
        {
          var currentEntry = coilEntryEnumerator.Current;
          // A null Current ends this group early, and the mask built so far is still added.
          if (currentEntry == null)
          {
            break;
          }

          if (!currentEntry.ReadWriteType.HasFlag(ReadWriteTypes.WriteNotAllowed))
          {
            mask |= (1 << index);
          }

          // When the sequence runs out, the inner loop stops and the partial mask is added for
          // this group; the outer loop still continues through 'P'.
          if (!coilEntryEnumerator.MoveNext())
          {
            break;
          }
        }

        intValues.Add(mask);
      }

      return intValues;
    }
    #endregion

    #region Support
    /// <summary>
    /// Creates eight entries, one per group pair A-B, C-D, …, O-P, at consecutive addresses from
    /// startAddress. The write flags reflect how many of the pair's sixteen channels have a
    /// protocol set. None leaves readWriteType unchanged, all sixteen add WriteNotAllowed, and any
    /// count in between adds WritePartiallyAllowed.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> RealtimeEntriesList(this IConfiguration configuration, IoType tableType, int startAddress, IResourceKey descriptionKey, ReadWriteTypes readWriteType)
    {
      var realtimeValues = new List<ReportRegisterEntry>(8);
      var wordCounter = 0;

      // Steps two groups at a time, so group is always the first letter of a pair and nextGroup
      // its partner.
      for (char group = 'A'; group <= 'P'; group += (char)2)
      {
        // Calculate descriptor string
        var nextGroup = (char)(group + 1);
        var groupPair = $@"{group}-{nextGroup}";

        // Header for this register
        var address = (ushort)(startAddress + wordCounter++);
        // For the third pair, C-D, wordCounter is 2. An input table starting at 0x00 therefore
        // places it at 0x02, and an output table starting at 0x100 places it at 0x102.
        var description = ((ILocalizationKey)descriptionKey).LocalizeWithParam(groupPair);

        var readWriteTypeValue = readWriteType;
        // The range covers channels 1 to 8 of both groups, e.g. "C1-D8", and is resolved with
        // IoType.Output for both table types.
        var channelRange = ChannelRange.FromString($@"{group}1-{nextGroup}8", IoType.Output);
        var channelCount = configuration
          .ChannelManager
          .GetChannelStates(channelRange)
          .Count(x => x.Value.HasProtocolSet());

        // fix read/write type for channels with protocol set
        if (channelCount == 0)
        {
          // No change readWriteTypeValue is correct...
        }
        else if (channelCount == 16)
        {
          readWriteTypeValue |= ReadWriteTypes.WriteNotAllowed;
        }
        else
        {
          readWriteTypeValue |= ReadWriteTypes.WritePartiallyAllowed;
        }

        var entry = new ReportRegisterEntry(address, description)
        {
          TableType = tableType,
          ReadWriteType = readWriteTypeValue
        };

        realtimeValues.Add(entry);
      }

      return realtimeValues;
    }

    /// <summary>
    /// Returns null for a null channel. When the generic formula setting is missing or is not a
    /// FormulaOptionSettings, the value 0 is cast to FormulaType. The protocol object comes from
    /// ProtocolFactory, looked up by the channel's active protocol name.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportMapEntries(this IChannelState channel, IEnumerable<int> muxValues, IEnumerable<int> em24muxValues)
    {
      if (channel == null)
      {
        return null;
      }

      var identifier = channel.Identifier;
      var unitSetting = channel.GetAssetSettings("GARTENO.Model.Formulas.Generic", false) as FormulaOptionSettings;
      var formulaType = (FormulaType)(unitSetting?.Value ?? 0);
      var protocol = ProtocolFactory.Instance.GetProtocol(channel.ActiveProtocol);

      return protocol.ToReportEntries(identifier, formulaType, muxValues, em24muxValues);
    }

    /// <summary>
    /// Routes to the overload for the protocol's runtime type, passing mux values only to the
    /// multiplexed protocols. The first matching type test wins. A protocol matching none of the
    /// tests is handled as NoProtocol, which returns null; null arguments also return null.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this IChannelProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues, IEnumerable<int> em24muxValues)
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

      return new NoProtocol().ToReportEntries(identifier, formulaType);
    }

    /// <summary>
    /// Every Analink channel gives its own raw byte. A converted word is added only when a formula
    /// other than NoFormula is chosen. Returns null when neither entry applies.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this AnalinkProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
    {
      // The list is created only when a branch adds to it. Every Analink channel is its own start
      // channel, so this runs once per Analink channel.
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        // Two channels share a raw word. An input with Index 5 gives 0x08 + 5/2 = 0x0A with mask
        // 0xFF00, and Index 4 gives the same address with mask 0x00FF. The merge in
        // ToReportRegisterEntries folds them into one entry.
        var address = ToRawEntryFrom(protocol, identifier);
        var mask = ToRawEntryMask(protocol, identifier);
        var readWrite = ToReadWriteType(protocol, address);

        // Analink raw entries are labelled with the single channel name, whereas the other
        // protocols use pair or group labels.
        var description = Keys.Windows.ReportsPanel.Protocols.Analink.RawValue.LocalizeWithParam(identifier.Name);
        entries.Add(new ReportRegisterEntry(address, mask, description)
        {
          TableType = identifier.ChannelType,
          ReadWriteType = readWrite
        });

        // Input channels inside the A-D range also get an entry in the inverted-bits area, one
        // word per channel at 0x90 + Index, masked 0xFF. Its description is the raw label followed
        // by " [inverted bits]".
        if (identifier.ChannelType == IoType.Input && AnalinkInvertedBitsRange.Contains(identifier, true))
        {
          address = ToInvertedBitsRawEntryFrom(protocol, identifier);
          mask = ToInvertedBitsRawEntryMask(protocol, identifier);
          readWrite = ToReadWriteType(protocol, address);
          description = $@"{Keys.Windows.ReportsPanel.Protocols.Analink.RawValue.LocalizeWithParam(identifier.Name)} [inverted bits]";

          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      // The converted value takes a whole word per channel: 0x1E0 + Index for inputs and 0x260 +
      // Index for outputs. ToReadWriteType marks both of these read-only.
      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          var address = ToConvertedEntryFrom(protocol, identifier);
          var mask = ToConvertedEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.Analink.ConvertedValue.LocalizeWithParam(identifier.Name);
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      return entries;
    }

    /// <summary>
    /// Reuses the Analink layout unchanged by treating the protocol as an AnalinkProtocol.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
    {
      return (protocol as AnalinkProtocol).ToReportEntries(identifier, formulaType);
    }

    /// <summary>
    /// One BCD entry set covers a group pair. Only the first channel of an A, C, E… group produces
    /// entries, and they are described with the pair label, such as "C-D".
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this BcdProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
    {
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        // An input with Index 32 gets raw address 0xC0 + 32/16 = 0xC2. The converted word for the
        // same channel is 0xC8 + 2 = 0xCA.
        var address = ToRawEntryFrom(protocol, identifier);
        var mask = ToRawEntryMask(protocol, identifier);
        var readWrite = ToReadWriteType(protocol, address);

        var description = Keys.Windows.ReportsPanel.Protocols.Bcd.RawValue.LocalizeWithParam(identifier.GroupPairString());
        entries.Add(new ReportRegisterEntry(address, mask, description)
        {
          TableType = identifier.ChannelType,
          ReadWriteType = readWrite
        });
      }

      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          var address = ToConvertedEntryFrom(protocol, identifier);
          var mask = ToConvertedEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.Bcd.ConvertedValue.LocalizeWithParam(identifier.GroupPairString());
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      return entries;
    }

    /// <summary>
    /// Works like the BCD overload, but adds one raw entry per mux value and, with a formula, one
    /// converted entry per mux value. Each description is extended with its mux value, and raw
    /// entries come before converted ones in the returned list.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this BcdMuxProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
    {
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        // muxValues is enumerated once per block, so it is read twice when a formula is set.
        foreach (var muxValue in muxValues)
        {
          var address = ToRawEntryFrom(protocol, identifier, muxValue);
          var mask = ToRawEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.Bcd.RawValue.LocalizeWithParam(identifier.GroupPairString());
          description += Keys.Windows.ReportsPanel.Protocols.Bcd.Multiplexer.LocalizeWithParam(muxValue);
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          foreach (var muxValue in muxValues)
          {
            var address = ToConvertedEntryFrom(protocol, identifier, muxValue);
            var mask = ToConvertedEntryMask(protocol, identifier);
            var readWrite = ToReadWriteType(protocol, address);

            var description = Keys.Windows.ReportsPanel.Protocols.Bcd.ConvertedValue.LocalizeWithParam(identifier.GroupPairString());
            description += Keys.Windows.ReportsPanel.Protocols.Bcd.Multiplexer.LocalizeWithParam(muxValue);
            entries.Add(new ReportRegisterEntry(address, mask, description)
            {
              TableType = identifier.ChannelType,
              ReadWriteType = readWrite
            });
          }
        }
      }

      return entries;
    }

    /// <summary>
    /// Produces one raw byte entry per group and, with a formula, one converted word per group. The
    /// group's first channel creates them, labelled with the group letter.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this EightBitProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
    {
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        // An input with Index 24 maps to 0x80 + 24/8 = 0x83, which ToReadWriteType gives ReadWrite
        // plus WriteRemapped.
        var address = ToRawEntryFrom(protocol, identifier);
        var mask = ToRawEntryMask(protocol, identifier);
        var readWrite = ToReadWriteType(protocol, address);

        var description = Keys.Windows.ReportsPanel.Protocols.EightBit.RawValue.LocalizeWithParam(identifier.GroupName);
        entries.Add(new ReportRegisterEntry(address, mask, description)
        {
          TableType = identifier.ChannelType,
          ReadWriteType = readWrite
        });
      }

      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          var address = ToConvertedEntryFrom(protocol, identifier);
          var mask = ToConvertedEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.EightBit.ConvertedValue.LocalizeWithParam(identifier.GroupName);
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      return entries;
    }

    /// <summary>
    /// Produces per-mux entries for an eight-bit multiplexed group. Raw entries share a word
    /// between the two groups of a pair and skip group 'A'. Converted entries get one block per
    /// group, with group 'A' included.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this EightBitMuxProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
    {
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        foreach (var muxValue in muxValues)
        {
          // For an input with Index 16 and mux value 3, GroupPairOffset is 1, so the address is
          // 0x2F0 + 1*0x10 + 3 = 0x303. An A/C/E-type group takes the high byte (0xFF00) of that
          // word and its partner the low byte.
          var address = ToRawEntryFrom(protocol, identifier, muxValue);
          var mask = ToRawEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.EightBit.RawValue.LocalizeWithParam(identifier.GroupName);
          description += Keys.Windows.ReportsPanel.Protocols.EightBit.Multiplexer.LocalizeWithParam(muxValue);
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          foreach (var muxValue in muxValues)
          {
            // Converted addresses use GroupOffset, one 0x10 block per group. An input with Index
            // 16 and mux 3 gives 0x600 + 2*0x10 + 3 = 0x623.
            var address = ToConvertedEntryFrom(protocol, identifier, muxValue);
            var mask = ToConvertedEntryMask(protocol, identifier);
            var readWrite = ToReadWriteType(protocol, address);

            var description = Keys.Windows.ReportsPanel.Protocols.EightBit.ConvertedValue.LocalizeWithParam(identifier.GroupName);
            description += Keys.Windows.ReportsPanel.Protocols.EightBit.Multiplexer.LocalizeWithParam(muxValue);
            entries.Add(new ReportRegisterEntry(address, mask, description)
            {
              TableType = identifier.ChannelType,
              ReadWriteType = readWrite
            });
          }
        }
      }

      return entries;
    }

    /// <summary>
    /// Em24 alarm channels contribute no register entries.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this Em24AlarmProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
    {
      return null;
    }

    /// <summary>
    /// Uses the same start rule and addresses as BcdMux, with Em24 descriptions. When any entry was
    /// produced, the shared force-sync entry is appended as well.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this Em24AnalogProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
    {
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        foreach (var muxValue in muxValues)
        {
          var address = ToRawEntryFrom(protocol, identifier, muxValue);
          var mask = ToRawEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.Em24.Analog.RawValue.LocalizeWithParam(identifier.GroupPairString());
          description += Keys.Windows.ReportsPanel.Protocols.Em24.Analog.Multiplexer.LocalizeWithParam(muxValue);
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite
          });
        }
      }

      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          foreach (var muxValue in muxValues)
          {
            var address = ToConvertedEntryFrom(protocol, identifier, muxValue);
            var mask = ToConvertedEntryMask(protocol, identifier);
            var readWrite = ToReadWriteType(protocol, address);

            var description = Keys.Windows.ReportsPanel.Protocols.Em24.Analog.ConvertedValue.LocalizeWithParam(identifier.GroupPairString());
            description += Keys.Windows.ReportsPanel.Protocols.Em24.Analog.Multiplexer.LocalizeWithParam(muxValue);
            entries.Add(new ReportRegisterEntry(address, mask, description)
            {
              TableType = identifier.ChannelType,
              ReadWriteType = readWrite
            });
          }
        }
      }

      // Every start channel that produced entries adds its own sync entry. The several copies
      // reach ToReportRegisterEntries and collapse there into one address.
      if (entries != null)
      {
        entries.Add(Em24SyncVariablesEntry());
      }

      return entries;
    }

    /// <summary>
    /// Builds a fixed output entry at 0x05F0 covering the high byte. Em24ResetCountersEntry covers
    /// the low byte of the same word.
    /// </summary>
    internal static ReportRegisterEntry Em24SyncVariablesEntry()
    {
      var address = (ushort)0x05F0;
      var mask = (ushort)0xFF00;
      var description = Keys.Windows.ReportsPanel.Protocols.Em24.Analog.ForceSync;

      return new ReportRegisterEntry(address, mask, (string)description)
      {
        TableType = IoType.Output,
        ReadWriteType = ReadWriteTypes.ReadWrite
      };
    }

    /// <summary>
    /// Builds a fixed output entry at 0x05F0 for the low byte, appended by the Em24 counter
    /// overload.
    /// </summary>
    internal static ReportRegisterEntry Em24ResetCountersEntry()
    {
      var address = (ushort)0x05F0;
      var mask = (ushort)0x00FF;
      var description = Keys.Windows.ReportsPanel.Protocols.Em24.Counter.ForceReset;

      return new ReportRegisterEntry(address, mask, (string)description)
      {
        TableType = IoType.Output,
        ReadWriteType = ReadWriteTypes.ReadWrite
      };
    }

    /// <summary>
    /// Only the first channel of group 'C' produces counter entries. Each entry spans two words
    /// (NumWords = 2) and is labelled with the fixed group list "C-D-E-F". The dispatcher passes
    /// the Em24 mux list here, not the standard one.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this Em24CounterProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType, IEnumerable<int> muxValues)
    {
      ICollection<ReportRegisterEntry> entries = null;

      if (IsRawEntryStartChannel(protocol, identifier))
      {
        entries = entries ?? new List<ReportRegisterEntry>();

        foreach (var muxValue in muxValues)
        {
          // Addresses step two words per mux value: mux 3 gives raw 0x4F0 + 6 = 0x4F6 and
          // converted 0x900 + 6 = 0x906. Consecutive mux values therefore never overlap.
          var address = ToRawEntryFrom(protocol, identifier, muxValue);
          var mask = ToRawEntryMask(protocol, identifier);
          var readWrite = ToReadWriteType(protocol, address);

          var description = Keys.Windows.ReportsPanel.Protocols.Em24.Counter.RawValue.LocalizeWithParam("C-D-E-F");
          description += Keys.Windows.ReportsPanel.Protocols.Em24.Counter.Multiplexer.LocalizeWithParam(muxValue);
          entries.Add(new ReportRegisterEntry(address, mask, description)
          {
            TableType = identifier.ChannelType,
            ReadWriteType = readWrite,
            NumWords = 2
          });
        }
      }

      if (IsConvertedEntryStartChannel(protocol, identifier))
      {
        if (formulaType != FormulaType.NoFormula)
        {
          entries = entries ?? new List<ReportRegisterEntry>();

          foreach (var muxValue in muxValues)
          {
            var address = ToConvertedEntryFrom(protocol, identifier, muxValue);
            var mask = ToConvertedEntryMask(protocol, identifier);
            var readWrite = ToReadWriteType(protocol, address);

            var description = Keys.Windows.ReportsPanel.Protocols.Em24.Counter.ConvertedValue.LocalizeWithParam("C-D-E-F");
            description += Keys.Windows.ReportsPanel.Protocols.Em24.Counter.Multiplexer.LocalizeWithParam(muxValue);
            entries.Add(new ReportRegisterEntry(address, mask, description)
            {
              TableType = identifier.ChannelType,
              ReadWriteType = readWrite,
              NumWords = 2
            });
          }
        }
      }

      // The reset-counters entry is appended only when counter entries exist, and it is later
      // merged with any other entry at 0x05F0.
      if (entries != null)
      {
        entries.Add(Em24ResetCountersEntry());
      }

      return entries;
    }

    /// <summary>
    /// Channels without a recognised protocol contribute nothing.
    /// </summary>
    internal static ICollection<ReportRegisterEntry> ToReportEntries(this NoProtocol protocol, IChannelIdentifier identifier, FormulaType formulaType)
    {
      return null;
    }

    /// <summary>
    /// Appends the other entry's Data to this one; every other property of this entry stays as it
    /// was. A null on either side does nothing.
    /// </summary>
    private static void MergeDataWith(this ReportRegisterEntry thisValue, ReportRegisterEntry otherValue)
    {
      if (thisValue == null || otherValue == null)
      {
        return;
      }

      thisValue.Data.AddRange(otherValue.Data);
    }
    #endregion

    #region Configuration ID
    /// <summary>
    /// Serializes the mux-cycle list and hands the resulting text to the string ToGuid extension,
    /// so equal lists give equal input to that conversion.
    /// </summary>
    public static string ToGuid(this IList<IMuxCycleEntry> muxEntryList)
    {
      return muxEntryList.ToGuidString().ToGuid();
    }
    /// <summary>
    /// Writes the count first, then each entry: ranges as an f/t pair and every other type as a
    /// spot value. A range 1 to 4 followed by a spot 7 gives "n:2f:1t:4s:7". A null list gives an
    /// empty string.
    /// </summary>
    private static string ToGuidString(this IList<IMuxCycleEntry> muxEntryList)
    {
      if (muxEntryList == null)
      {
        return string.Empty;
      }

      var serialize = new StringBuilder(32768);

      serialize.Append($@"n:{muxEntryList.Count()}");

      foreach (var entry in muxEntryList)
      {
        if (entry.Type == MuxCycleType.Range)
        {
          serialize.Append($@"f:{entry.RangeFrom}");
          serialize.Append($@"t:{entry.RangeTo}");
        }
        else
        {
          serialize.Append($@"s:{entry.SpotValue}");
        }
      }

      return serialize.ToString();
    }
    #endregion

    #region Protocol Entry From-Mask

    /// <summary>
    /// Picks the private raw-address overload by runtime type. The first matching test wins, so the
    /// order of these lines decides which overload a type matching several tests gets. Types with
    /// no overload give 0, and muxValue, which defaults to 0, is ignored by non-multiplexed
    /// protocols.
    /// </summary>
    internal static ushort ToRawEntryAddress(this ProtocolBase protocol, IChannelIdentifier identifier, int muxValue = 0)
    {
      if (protocol is AnalinkNoPresenceProtocol) return (protocol as AnalinkNoPresenceProtocol).ToRawEntryFrom(identifier);
      if (protocol is AnalinkProtocol) return (protocol as AnalinkProtocol).ToRawEntryFrom(identifier);
      if (protocol is BcdMuxProtocol) return (protocol as BcdMuxProtocol).ToRawEntryFrom(identifier, muxValue);
      if (protocol is BcdProtocol) return (protocol as BcdProtocol).ToRawEntryFrom(identifier);
      if (protocol is EightBitMuxProtocol) return (protocol as EightBitMuxProtocol).ToRawEntryFrom(identifier, muxValue);
      if (protocol is EightBitProtocol) return (protocol as EightBitProtocol).ToRawEntryFrom(identifier);
      if (protocol is Em24AnalogProtocol) return (protocol as Em24AnalogProtocol).ToRawEntryFrom(identifier, muxValue);
      if (protocol is Em24CounterProtocol) return (protocol as Em24CounterProtocol).ToRawEntryFrom(identifier, muxValue);

      return 0;
    }

    /// <summary>
    /// Picks the raw mask overload by runtime type in the same order as the address version,
    /// returning 0 for unknown types.
    /// </summary>
    internal static ushort ToRawEntryMask(this ProtocolBase protocol, IChannelIdentifier identifier)
    {
      if (protocol is AnalinkNoPresenceProtocol) return (protocol as AnalinkNoPresenceProtocol).ToRawEntryMask(identifier);
      if (protocol is AnalinkProtocol) return (protocol as AnalinkProtocol).ToRawEntryMask(identifier);
      if (protocol is BcdMuxProtocol) return (protocol as BcdMuxProtocol).ToRawEntryMask(identifier);
      if (protocol is BcdProtocol) return (protocol as BcdProtocol).ToRawEntryMask(identifier);
      if (protocol is EightBitMuxProtocol) return (protocol as EightBitMuxProtocol).ToRawEntryMask(identifier);
      if (protocol is EightBitProtocol) return (protocol as EightBitProtocol).ToRawEntryMask(identifier);
      if (protocol is Em24AnalogProtocol) return (protocol as Em24AnalogProtocol).ToRawEntryMask(identifier);
      if (protocol is Em24CounterProtocol) return (protocol as Em24CounterProtocol).ToRawEntryMask(identifier);

      return 0;
    }

    /// <summary>
    /// Picks the converted-value address overload by runtime type in the same order, returning 0
    /// for unknown types.
    /// </summary>
    internal static ushort ToConvertedEntryAddress(this ProtocolBase protocol, IChannelIdentifier identifier, int muxValue = 0)
    {
      if (protocol is AnalinkNoPresenceProtocol) return (protocol as AnalinkNoPresenceProtocol).ToConvertedEntryFrom(identifier);
      if (protocol is AnalinkProtocol) return (protocol as AnalinkProtocol).ToConvertedEntryFrom(identifier);
      if (protocol is BcdMuxProtocol) return (protocol as BcdMuxProtocol).ToConvertedEntryFrom(identifier, muxValue);
      if (protocol is BcdProtocol) return (protocol as BcdProtocol).ToConvertedEntryFrom(identifier);
      if (protocol is EightBitMuxProtocol) return (protocol as EightBitMuxProtocol).ToConvertedEntryFrom(identifier, muxValue);
      if (protocol is EightBitProtocol) return (protocol as EightBitProtocol).ToConvertedEntryFrom(identifier);
      if (protocol is Em24AnalogProtocol) return (protocol as Em24AnalogProtocol).ToConvertedEntryFrom(identifier, muxValue);
      if (protocol is Em24CounterProtocol) return (protocol as Em24CounterProtocol).ToConvertedEntryFrom(identifier, muxValue);

      return 0;
    }

    /// <summary>
    /// Picks the converted-value mask overload by runtime type in the same order, returning 0 for
    /// unknown types.
    /// </summary>
    internal static ushort ToConvertedEntryMask(this ProtocolBase protocol, IChannelIdentifier identifier)
    {
      if (protocol is AnalinkNoPresenceProtocol) return (protocol as AnalinkNoPresenceProtocol).ToConvertedEntryMask(identifier);
      if (protocol is AnalinkProtocol) return (protocol as AnalinkProtocol).ToConvertedEntryMask(identifier);
      if (protocol is BcdMuxProtocol) return (protocol as BcdMuxProtocol).ToConvertedEntryMask(identifier);
      if (protocol is BcdProtocol) return (protocol as BcdProtocol).ToConvertedEntryMask(identifier);
      if (protocol is EightBitMuxProtocol) return (protocol as EightBitMuxProtocol).ToConvertedEntryMask(identifier);
      if (protocol is EightBitProtocol) return (protocol as EightBitProtocol).ToConvertedEntryMask(identifier);
      if (protocol is Em24AnalogProtocol) return (protocol as Em24AnalogProtocol).ToConvertedEntryMask(identifier);
      if (protocol is Em24CounterProtocol) return (protocol as Em24CounterProtocol).ToConvertedEntryMask(identifier);

      return 0;
    }

    #region ProtocolAnalink
    #region RawEntry
    /// <summary>
    /// Every Analink channel starts its own raw entry.
    /// </summary>
    private static bool IsRawEntryStartChannel(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      return true;
    }

    /// <summary>
    /// Inputs start at 0x08 and outputs at 0x108, with two channels per word.
    /// </summary>
    private static ushort ToRawEntryFrom(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      var registerOffset = identifier.ChannelType == IoType.Input ? 0x08 : 0x108;
      var identifierIndex = (identifier?.Index) ?? 0x00;

      return (ushort)(registerOffset + (identifierIndex / 2));
    }

    /// <summary>
    /// An even Index takes the low byte (0x00FF) and an odd Index the high byte (0xFF00); a null
    /// identifier counts as Index 0.
    /// </summary>
    private static ushort ToRawEntryMask(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      return (ushort)(((identifier?.Index) ?? 0x00) % 2 == 0 ? 0x00FF : 0xFF00);
    }
    #endregion

    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      return true;
    }

    /// <summary>
    /// A null identifier gives address 0.
    /// </summary>
    private static ushort ToConvertedEntryFrom(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      if (identifier == null)
      {
        return 0;
      }

      var registerStart = (identifier.ChannelType == IoType.Input) ? 0x1E0 : 0x260;
      var identifierIndex = identifier.Index;

      return (ushort)(registerStart + identifierIndex);
    }

    private static ushort ToConvertedEntryMask(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion
    #region InvertedBitValues
    /// <summary>
    /// Inverted-bits words start at 0x090 with one word per channel, and only input channels reach
    /// this helper.
    /// </summary>
    private static ushort ToInvertedBitsRawEntryFrom(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      var registerOffset = 0x090;
      var identifierIndex = (identifier?.Index) ?? 0x00;

      return (ushort)(registerOffset + identifierIndex);
    }

    private static ushort ToInvertedBitsRawEntryMask(this AnalinkProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFF;
    }
    #endregion

    /// <summary>
    /// Only output raw words 0x108 to 0x147 are writable. Input raw words 0x08 to 0x47 and
    /// inverted-bit words 0x90 to 0xAF are read-only, and any other address, converted words
    /// included, falls back to read-only. The range 0x08 to 0x47 spans 64 words, which at two
    /// channels each covers 128 channels.
    /// </summary>
    private static ReadWriteTypes ToReadWriteType(this AnalinkProtocol protocol, int address)
    {
      if (address >= 0x08 && address <= 0x47)      // Inputs values
      {
        return ReadWriteTypes.ReadOnly;
      }

      if (address >= 0x90 && address <= 0xAF)      // Inverted bits inputs values
      {
        return ReadWriteTypes.ReadOnly;
      }

      if (address >= 0x108 && address <= 0x147)    // Outputs values
      {
        return ReadWriteTypes.ReadWrite;
      }

      return ReadWriteTypes.ReadOnly;
    }

    #endregion

    #region ProtocolAnalinkNoPresence

    /// <summary>
    /// Each NoPresence helper casts to AnalinkProtocol and reuses the Analink helper, so both
    /// protocols share one register layout.
    /// </summary>
    private static bool IsRawEntryStartChannel(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier)
    {
      return (protocol as AnalinkProtocol).IsRawEntryStartChannel(identifier);
    }

    private static ushort ToRawEntryFrom(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier)
    {
      return (protocol as AnalinkProtocol).ToRawEntryFrom(identifier);
    }

    private static ushort ToRawEntryMask(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier)
    {
      return (protocol as AnalinkProtocol).ToRawEntryMask(identifier);
    }

    private static bool IsConvertedEntryStartChannel(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier)
    {
      return (protocol as AnalinkProtocol).IsConvertedEntryStartChannel(identifier);
    }

    private static ushort ToConvertedEntryFrom(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier)
    {
      return (protocol as AnalinkProtocol).ToConvertedEntryFrom(identifier);
    }

    private static ushort ToConvertedEntryMask(this AnalinkNoPresenceProtocol protocol, IChannelIdentifier identifier)
    {
      return (protocol as AnalinkProtocol).ToConvertedEntryMask(identifier);
    }

    private static ReadWriteTypes ToReadWriteType(this AnalinkNoPresenceProtocol protocol, int address)
    {
      return (protocol as AnalinkProtocol).ToReadWriteType(address);
    }

    #endregion
    #region Protocol8Bit
    #region RawEntry
    /// <summary>
    /// Only the channel with GroupIndex 1 starts a group's entries, so each eight-bit group is
    /// reported once.
    /// </summary>
    private static bool IsRawEntryStartChannel(this EightBitProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.GroupIndex == 1;
    }

    /// <summary>
    /// Index/8 selects the group's word, so each word covers eight channels.
    /// </summary>
    private static ushort ToRawEntryFrom(this EightBitProtocol protocol, IChannelIdentifier identifier)
    {
      var registerStart = identifier.ChannelType == IoType.Input ? 0x80 : 0x180;
      var identifierIndex = (identifier?.Index) ?? 0x00;

      return (ushort)(registerStart + (identifierIndex / 8));
    }

    private static ushort ToRawEntryMask(this EightBitProtocol protocol, IChannelIdentifier identifier)
    {
      return 0x00FF;
    }
    #endregion
    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this EightBitProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.GroupIndex == 1;
    }

    private static ushort ToConvertedEntryFrom(this EightBitProtocol protocol, IChannelIdentifier identifier)
    {
      // Converted words follow the same one-word-per-group rule from 0xB0 for inputs and 0x1B0 for
      // outputs.
      var registerStart = identifier.ChannelType == IoType.Input ? 0xB0 : 0x1B0;
      var identifierIndex = (identifier?.Index) ?? 0x00;

      return (ushort)(registerStart + (identifierIndex / 8));
    }

    private static ushort ToConvertedEntryMask(this EightBitProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion

    /// <summary>
    /// Raw input words 0x80 to 0x8F get ReadWrite plus WriteRemapped, and raw output words 0x180 to
    /// 0x18F get ReadWrite. Converted words at 0xB0 and 0x1B0 onward fall through to read-only.
    /// </summary>
    private static ReadWriteTypes ToReadWriteType(this EightBitProtocol protocol, int address)
    {
      if (address >= 0x80 && address <= 0x8F)    // Raw inputs values
      {
        return ReadWriteTypes.ReadWrite | ReadWriteTypes.WriteRemapped;
      }

      if (address >= 0x180 && address <= 0x18F)    // Raw outputs values
      {
        return ReadWriteTypes.ReadWrite;
      }

      return ReadWriteTypes.ReadOnly;
    }

    #endregion

    #region Protocol8BitMux
    #region RawEntry
    /// <summary>
    /// Excluding group 'A' means raw mux entries start at group 'B', while converted entries still
    /// include 'A'.
    /// </summary>
    private static bool IsRawEntryStartChannel(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.GroupIndex == 1 && identifier.GroupName != 'A';
    }

    /// <summary>
    /// Both directions use a 0x10 stride per group pair, leaving room for mux values 0 to 15 before
    /// the next pair's block.
    /// </summary>
    private static ushort ToRawEntryFrom(this EightBitMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var groupMul = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
      var groupOffset = identifier.GroupPairOffset();

      var registerStart = identifier.ChannelType == IoType.Input ? 0x2F0 : 0x3F0;
      var offsetAddress = (groupOffset * groupMul) + muxValue;

      return (ushort)(registerStart + offsetAddress);
    }

    /// <summary>
    /// An A/C/E-type group uses the high byte of the shared word, and the other group of the pair
    /// uses the low byte.
    /// </summary>
    private static ushort ToRawEntryMask(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return (ushort)(identifier.IsGroup_ACE() ? 0xFF00 : 0x00FF);
    }
    #endregion
    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.GroupIndex == 1;
    }

    private static ushort ToConvertedEntryFrom(this EightBitMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var groupMul = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
      // Converted entries use one 0x10 block per group rather than per pair, so no word is shared.
      var groupOffset = identifier.GroupOffset();

      var registerStart = identifier.ChannelType == IoType.Input ? 0x600 : 0x700;
      var offsetAddress = (groupOffset * groupMul) + muxValue;

      return (ushort)(registerStart + offsetAddress);
    }

    private static ushort ToConvertedEntryMask(this EightBitMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion

    /// <summary>
    /// The raw input block 0x2F0 to 0x36F (eight pairs of 0x10) is read-only, the raw output block
    /// 0x3F0 to 0x46F is writable, and converted blocks are read-only.
    /// </summary>
    private static ReadWriteTypes ToReadWriteType(this EightBitMuxProtocol protocol, int address)
    {
      if (address >= 0x2F0 && address <= 0x36F)      // Raw inputs values
      {
        return ReadWriteTypes.ReadOnly;
      }

      if (address >= 0x3F0 && address <= 0x46F)      // Raw outputs values
      {
        return ReadWriteTypes.ReadWrite;
      }

      return ReadWriteTypes.ReadOnly;
    }
    #endregion

    #region ProtocolBcd
    #region RawEntry
    /// <summary>
    /// Only the first channel of an A/C/E-type group starts a BCD entry, giving one entry per group
    /// pair.
    /// </summary>
    private static bool IsRawEntryStartChannel(this BcdProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
    }

    private static ushort ToRawEntryFrom(this BcdProtocol protocol, IChannelIdentifier identifier)
    {
      var registerStart = identifier.ChannelType == IoType.Input ? 0xC0 : 0x1C0;
      var identifierIndex = (identifier?.Index) ?? 0x00;

      // Index/16 yields the pair number, with one full word per pair.
      return (ushort)(registerStart + (identifierIndex / 16));
    }

    private static ushort ToRawEntryMask(this BcdProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion
    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this BcdProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
    }

    private static ushort ToConvertedEntryFrom(this BcdProtocol protocol, IChannelIdentifier identifier)
    {
      // Converted words sit eight words above the raw ones, at 0xC8 for inputs and 0x1C8 for
      // outputs.
      var registerStart = identifier.ChannelType == IoType.Input ? 0xC8 : 0x1C8;
      var identifierIndex = (identifier?.Index) ?? 0x00;

      return (ushort)(registerStart + (identifierIndex / 16));
    }

    private static ushort ToConvertedEntryMask(this BcdProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion

    /// <summary>
    /// Only raw outputs 0x1C0 to 0x1C7 are writable; raw inputs and converted words are read-only.
    /// </summary>
    private static ReadWriteTypes ToReadWriteType(this BcdProtocol protocol, int address)
    {
      if (address >= 0xC0 && address <= 0xC7)    // Raw inputs values
      {
        return ReadWriteTypes.ReadOnly;
      }

      if (address >= 0x1C0 && address <= 0x1C7)    // Raw outputs values
      {
        return ReadWriteTypes.ReadWrite;
      }

      return ReadWriteTypes.ReadOnly;
    }
    #endregion

    #region ProtocolBcdMux
    #region RawEntry
    /// <summary>
    /// Applies the same start rule as plain BCD.
    /// </summary>
    private static bool IsRawEntryStartChannel(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
    }

    private static ushort ToRawEntryFrom(this BcdMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var groupMul = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
      var groupOffset = identifier.GroupPairOffset();

      // For an input with Index 32 and mux value 5, the address is 0x370 + 2*0x10 + 5 = 0x395.
      var registerStart = identifier.ChannelType == IoType.Input ? 0x370 : 0x470;
      var offsetAddress = (groupOffset * groupMul) + muxValue;

      return (ushort)(registerStart + offsetAddress);
    }

    private static ushort ToRawEntryMask(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion
    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
    }

    private static ushort ToConvertedEntryFrom(this BcdMuxProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var groupMul = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
      var groupOffset = identifier.GroupPairOffset();

      // Converted words start at 0x800 for inputs and 0x880 for outputs with the same per-pair
      // stride. Eight pairs of 0x10 fill 0x800 to 0x87F, ending just below the output block.
      var registerStart = identifier.ChannelType == IoType.Input ? 0x800 : 0x880;
      var offsetAddress = (groupOffset * groupMul) + muxValue;

      return (ushort)(registerStart + offsetAddress);
    }

    private static ushort ToConvertedEntryMask(this BcdMuxProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion

    /// <summary>
    /// The raw input block 0x370 to 0x3EF is read-only, and the raw output block 0x470 to 0x4EF is
    /// writable.
    /// </summary>
    private static ReadWriteTypes ToReadWriteType(this BcdMuxProtocol protocol, int address)
    {
      if (address >= 0x370 && address <= 0x3EF)      // Raw inputs values
      {
        return ReadWriteTypes.ReadOnly;
      }

      if (address >= 0x470 && address <= 0x4EF)    // Raw outputs values
      {
        return ReadWriteTypes.ReadWrite;
      }

      return ReadWriteTypes.ReadOnly;
    }
    #endregion
    #region Analog
    #region RawEntry
    /// <summary>
    /// The Em24 analog helpers use the same start rule, addresses and access ranges as BcdMux. A
    /// BcdMux pair and an Em24 analog pair with the same Index and mux value therefore land on one
    /// address and are merged.
    /// </summary>
    private static bool IsRawEntryStartChannel(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
    }

    private static ushort ToRawEntryFrom(this Em24AnalogProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var groupMul = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
      var groupOffset = identifier.GroupPairOffset();

      var registerStart = identifier.ChannelType == IoType.Input ? 0x370 : 0x470;
      var offsetAddress = (groupOffset * groupMul) + muxValue;

      return (ushort)(registerStart + offsetAddress);
    }

    private static ushort ToRawEntryMask(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion
    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.IsGroup_ACE() && identifier.GroupIndex == 1;
    }

    private static ushort ToConvertedEntryFrom(this Em24AnalogProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var groupMul = identifier.ChannelType == IoType.Input ? 0x10 : 0x10;
      var groupOffset = identifier.GroupPairOffset();

      // Converted addresses likewise match BcdMux: 0x800 for inputs, 0x880 for outputs.
      var registerStart = identifier.ChannelType == IoType.Input ? 0x800 : 0x880;
      var offsetAddress = (groupOffset * groupMul) + muxValue;

      return (ushort)(registerStart + offsetAddress);
    }

    private static ushort ToConvertedEntryMask(this Em24AnalogProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion

    private static ReadWriteTypes ToReadWriteType(this Em24AnalogProtocol protocol, int address)
    {
      if (address >= 0x370 && address <= 0x3EF)      // Raw inputs values
      {
        return ReadWriteTypes.ReadOnly;
      }

      if (address >= 0x470 && address <= 0x4EF)    // Raw outputs values
      {
        return ReadWriteTypes.ReadWrite;
      }

      return ReadWriteTypes.ReadOnly;
    }
    #endregion

    #region CounterEntry
    #region RawEntry
    /// <summary>
    /// Only channel 1 of group 'C' starts the counter entries.
    /// </summary>
    private static bool IsRawEntryStartChannel(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.GroupName == 'C' && identifier.GroupIndex == 1;
    }

    /// <summary>
    /// The identifier is ignored; the mux value alone sets the address, with entries two words
    /// apart.
    /// </summary>
    private static ushort ToRawEntryFrom(this Em24CounterProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var indexOffset = muxValue * 2;

      var registerStart = 0x4F0;

      return (ushort)(registerStart + indexOffset);
    }

    private static ushort ToRawEntryMask(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion
    #region ConvertedEntry
    private static bool IsConvertedEntryStartChannel(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
    {
      return identifier.GroupName == 'C' && identifier.GroupIndex == 1;
    }

    private static ushort ToConvertedEntryFrom(this Em24CounterProtocol protocol, IChannelIdentifier identifier, int muxValue)
    {
      var indexOffset = muxValue * 2;

      var registerStart = 0x900;

      return (ushort)(registerStart + indexOffset);
    }

    private static ushort ToConvertedEntryMask(this Em24CounterProtocol protocol, IChannelIdentifier identifier)
    {
      return 0xFFFF;
    }
    #endregion

    /// <summary>
    /// Counter entries are always read-only.
    /// </summary>
    private static ReadWriteTypes ToReadWriteType(this Em24CounterProtocol protocol, int address)
    {
      return ReadWriteTypes.ReadOnly;
    }
    #endregion

    #region ChannelRange Extensions
    /// <summary>
    /// Returns true for 'A', 'C', 'E' … 'O', the groups an even distance from 'A', and false for a
    /// null identifier.
    /// </summary>
    private static bool IsGroup_ACE(this IChannelIdentifier identifier)
    {
      if (identifier == null)
      {
        return false;
      }

      return ((identifier.GroupName - 'A') % 2 == 0);
    }

    /// <summary>
    /// Covers input groups 'A' through 'D'; Analink input channels inside it get an extra
    /// inverted-bits entry.
    /// </summary>
    private static IChannelRange AnalinkInvertedBitsRange = new ChannelRange('A', 'D', IoType.Input);
    /// <summary>
    /// Returns the pair label, so 'C' and 'D' both give "C-D"; a null identifier gives an empty
    /// string.
    /// </summary>
    private static string GroupPairString(this IChannelIdentifier identifier)
    {
      if (identifier == null)
      {
        return string.Empty;
      }

      var isGroup_ACE = identifier.IsGroup_ACE();
      var firstGroup = isGroup_ACE ? identifier.GroupName : (char)(identifier.GroupName - 1);
      var secondGroup = isGroup_ACE ? (char)(identifier.GroupName + 1) : identifier.GroupName;

      return $@"{firstGroup}-{secondGroup}";
    }

    /// <summary>
    /// Uses sixteen channels per pair, so Index 40 gives 2; a null identifier counts as Index 0.
    /// </summary>
    private static int GroupPairOffset(this IChannelIdentifier identifier)
    {
      return ((identifier?.Index) ?? 0x00) / 16;
    }

    /// <summary>
    /// Uses eight channels per group, so Index 40 gives 5; a null identifier counts as Index 0.
    /// </summary>
    private static int GroupOffset(this IChannelIdentifier identifier)
    {
      return ((identifier?.Index) ?? 0x00) / 8;
    }
    #endregion
    #endregion
  }
}
