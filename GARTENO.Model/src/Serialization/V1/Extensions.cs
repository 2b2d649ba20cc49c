/*
 * Converts the configuration model to and from its V1 serializer objects and back. Each
 * ToSerializer_V1 overload maps a model interface to its serializer type, and each matching
 * To..._V1 method rebuilds concrete model classes from it. Nested parts are converted by calling
 * the matching overload on each member, so one call on a top-level object walks down through
 * channels, assets, locks, ranges, formulas and variable lists. On a null input most methods
 * return null, but port settings, user settings, XML driver settings and version info come back as
 * freshly constructed defaults. ToCustomFormula_V1 returns an empty dictionary instead.
 */
using GARTENO.Model.Channels;
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Interfaces.MuxCycleEntry;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.MuxCycleEntry;
using GARTENO.Model.Passwords;
using GARTENO.Model.Rs485;
using GARTENO.Model.Serialization.V1.CustomFormula;
using GARTENO.Model.Serialization.V1.Settings;
using GARTENO.Model.Serialization.V1.XmlDriver;
using GARTENO.Model.Settings;
using GARTENO.Model.Version;
using GARTENO.Model.XmlDriver;
using GARTENO.Model.XmlDriver.GuidHistory;
using GARTENO.Model.XmlDriver.Variables.Em24;
using GARTENO.Model.XmlDriver.Variables.Formula;
using GARTENO.Model.XmlDriver.Variables.Realtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Serialization.V1
{
    /// <summary>
    /// The class has no access modifier, so it is internal to this assembly. Each serializer type
    /// has one writer and one reader here, and a new field must be added to both to survive a save
    /// and load.
    /// </summary>
    static class Extensions
    {
        /// <summary>
        /// Only channels in the fixed range A1 to P8 are written, once for inputs and once for
        /// outputs. The Select results are assigned without ToList, so each channel state is
        /// converted only when the serializer's sequence is enumerated.
        /// </summary>
        public static ChannelManagerSerializer ToSerializer_V1(this IChannelManager manager)
        {
            if (manager == null)
            {
                return null;
            }

            return new ChannelManagerSerializer()
            {
                NumActiveChannels = manager.NumActiveChannels,
                InputChannels = (manager.GetChannelStates(ChannelRange.FromString("A1", "P8", IoType.Input))
                    .Select(x => x.Value.ToSerializer_V1())),
                OutputChannels = (manager.GetChannelStates(ChannelRange.FromString("A1", "P8", IoType.Output))
                    .Select(x => x.Value.ToSerializer_V1())),
                Groups = (manager.Groups
                    .Select(x => x.ToSerializer_V1())),
                ChannelsGuid = manager.ChannelsGuid,
            };
        }

        /// <summary>
        /// The channel type is not stored per channel state, so it is restored from the list an
        /// entry sits in: InputChannels entries become Input and OutputChannels entries become
        /// Output. InputChannels, OutputChannels and Groups must not be null, because Select throws
        /// ArgumentNullException on a null source.
        /// </summary>
        public static IChannelManager ToManager_V1(this ChannelManagerSerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            int numActiveChannles = serializer.NumActiveChannels;

            var inState = serializer.InputChannels
                .Select(x => x.ToChannelState_V1(IoType.Input));

            var outState = serializer.OutputChannels
                .Select(x => x.ToChannelState_V1(IoType.Output));

            var groups = serializer.Groups
                .Select(x => x.ToGroup_V1());

            var channelsGuid = serializer.ChannelsGuid;

            // The three sequences are still unevaluated queries here, so the ChannelManager
            // constructor decides when, and how often, the conversions run.
            return new ChannelManager(numActiveChannles, inState, outState, groups, channelsGuid);
        }

        /// <summary>
        /// Only the identifier's name is written, not its IoType, which is why ToChannelState_V1
        /// needs the type from its caller. Each asset name becomes a dictionary key whose value is
        /// that asset's converted settings.
        /// </summary>
        public static ChannelStateSerializer ToSerializer_V1(this IChannelState channel)
        {
            if (channel == null)
            {
                return null;
            }

            // A null protocol is written as "GARTENO.Model.Protocols.None", so the file never holds a
            // null ActiveProtocol. ToDictionary throws ArgumentException if channel.Assets yields
            // the same key twice.
            return new ChannelStateSerializer()
            {
                Identifier = channel.Identifier.Name,
                ActiveProtocol = channel.ActiveProtocol ?? "GARTENO.Model.Protocols.None",
                Assets = new AssetSettingsSerializerDictionary(
                        channel.Assets.ToDictionary(
                            x => x,
                            x => channel.GetAssetSettings(x, true).ToSerializer_V1()
                        )
                    ),
                LockedAssets = (channel.LockedAssets
                    .Select(x => x.ToSerializer_V1())),
            };
        }

        /// <summary>
        /// Builds the state in a fixed order: identifier from name plus the given type, then
        /// protocol, then every asset, then every lock. Assets and LockedAssets must not be null,
        /// since foreach over null throws NullReferenceException.
        /// </summary>
        public static IChannelState ToChannelState_V1(this ChannelStateSerializer serializer, IoType channelType)
        {
            if (serializer == null)
            {
                return null;
            }

            var identifier = ChannelIdentifier.FromString(serializer.Identifier, channelType);

            var channel = new ChannelState(identifier);

            // The ActiveProtocol string is passed as read, so the "GARTENO.Model.Protocols.None"
            // text written for a null protocol is handed to SetActiveProtocol and not turned back
            // into null here.
            channel.SetActiveProtocol(serializer.ActiveProtocol);

            foreach (var pair in serializer.Assets)
            {
                // An asset whose serializer is none of the three known option types yields null
                // from ToAssetSettings_V1, and that null is what AddAsset receives.
                channel.AddAsset(pair.Key, pair.Value.ToAssetSettings_V1());
            }

            foreach (var locked in serializer.LockedAssets)
            {
                // A lock with an unknown SystemName comes back as null from ToAssetLock_V1 and is
                // passed to AddLock as it is.
                channel.AddLock(locked.ToAssetLock_V1());
            }

            return channel;
        }

        /// <summary>
        /// Tests the runtime type against three known option classes in order and copies only
        /// Value. Any other type returns null, and so does a null input, because the is test is
        /// false for null. For example, a FormulaOptionSettings yields a
        /// FormulaOptionSettingsSerializer with the same Value.
        /// </summary>
        public static IAssetSettingsSerializer ToSerializer_V1(this IAssetSettings settings)
        {
            if (settings is DoubleScanOptionSettings)
            {
                var options = settings as DoubleScanOptionSettings;
                
                return new DoubleScanOptionSettingsSerializer()
                {
                    Value = options.Value,
                };
            }
            else if (settings is FormulaOptionSettings)
            {
                var options = settings as FormulaOptionSettings;

                return new FormulaOptionSettingsSerializer()
                {
                    Value = options.Value,
                };
            }
            else if (settings is SplitIO_OptionSettings)
            {
                var options = settings as SplitIO_OptionSettings;

                return new SplitIO_OptionSettingsSerializer()
                {
                    Value = options.Value,
                };
            }

            return null;
        }

        /// <summary>
        /// Mirror of the writer above: each known serializer type picks its settings class. The
        /// object initializer runs after the constructor, so Value from the file is assigned after
        /// the constructor argument has been applied. Unknown types and null return null.
        /// </summary>
        public static IAssetSettings ToAssetSettings_V1(this IAssetSettingsSerializer serializer)
        {
            if (serializer is DoubleScanOptionSettingsSerializer)
            {
                return new DoubleScanOptionSettings(false)
                {
                    Value = (serializer as DoubleScanOptionSettingsSerializer).Value,
                };
            }
            else if (serializer is FormulaOptionSettingsSerializer)
            {
                return new FormulaOptionSettings(FormulaType.NoFormula)
                {
                    Value = (serializer as FormulaOptionSettingsSerializer).Value,
                };
            }
            else if (serializer is SplitIO_OptionSettingsSerializer)
            {
                return new SplitIO_OptionSettings(false)
                {
                    Value = (serializer as SplitIO_OptionSettingsSerializer).Value,
                };
            }

            return null;
        }

        /// <summary>
        /// Keeps both the name and the IoType, so unlike a channel state an identifier is
        /// self-describing when read back.
        /// </summary>
        public static ChannelIdentifierSerializer ToSerializer_V1(this IChannelIdentifier identifier)
        {
            if (identifier == null)
            {
                return null;
            }

            return new ChannelIdentifierSerializer()
            {
                Name = identifier.Name,
                ChannelType = identifier.ChannelType,
            };
        }

        /// <summary>
        /// Rebuilds the identifier by parsing the stored name with the stored type through
        /// ChannelIdentifier.FromString.
        /// </summary>
        public static IChannelIdentifier ToIdentifier_V1(this ChannelIdentifierSerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            return ChannelIdentifier.FromString(serializer.Name, serializer.ChannelType);
        }

        /// <summary>
        /// Each end of the range is stored as its own name and type pair. StartChannel and
        /// StopChannel must be non-null on a non-null range.
        /// </summary>
        public static ChannelRangeSerializer ToSerializer_V1(this IChannelRange range)
        {
            if (range == null)
            {
                return null;
            }

            return new ChannelRangeSerializer()
            {
                StartChannelName = range.StartChannel.Name,
                StopChannelName = range.StopChannel.Name,
                StartChannelType = range.StartChannel.ChannelType,
                StopChannelType = range.StopChannel.ChannelType,
            };
        }

        /// <summary>
        /// Both ends are parsed independently through FromString and then joined into a new
        /// ChannelRange.
        /// </summary>
        public static IChannelRange ToRange_V1(this ChannelRangeSerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            var start = ChannelIdentifier.FromString(serializer.StartChannelName, serializer.StartChannelType);
            var stop = ChannelIdentifier.FromString(serializer.StopChannelName, serializer.StopChannelType);

            return new ChannelRange(start, stop);
        }

        /// <summary>
        /// GroupRange goes through the range overload, so a null range is written as null, not as
        /// an exception.
        /// </summary>
        public static ChannelGroupSerializer ToSerializer_V1(this IChannelGroup group)
        {
            if (group == null)
            {
                return null;
            }

            return new ChannelGroupSerializer()
            {
                GroupRange = group.GroupRange.ToSerializer_V1(),
                GroupReason = group.GroupReason,
                ActiveProtocol = group.ActiveProtocol,
            };
        }

        /// <summary>
        /// A null GroupRange reads back as null through ToRange_V1 and is passed to the
        /// ChannelGroup constructor that way.
        /// </summary>
        public static IChannelGroup ToGroup_V1(this ChannelGroupSerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            return new ChannelGroup(serializer.GroupRange.ToRange_V1(), serializer.GroupReason, serializer.ActiveProtocol);
        }

        /// <summary>
        /// AssetSettings goes through the asset settings writer, so settings of an unrecognized
        /// type are stored as null.
        /// </summary>
        public static AssetLockSerializer ToSerializer_V1(this IAssetLock assetLock)
        {
            if (assetLock == null)
            {
                return null;
            }

            return new AssetLockSerializer()
            {
                SystemName = assetLock.SystemName,
                AssetName = assetLock.AssetName,
                AssetSettings = assetLock.AssetSettings.ToSerializer_V1(),
                LockReason = assetLock.LockReason,
                LockCounter = assetLock.LockCounter,
            };
        }

        /// <summary>
        /// Picks the lock class by matching SystemName exactly. Only the Option case uses AssetName
        /// and AssetSettings; the other five rebuild from LockCounter alone. For example,
        /// SystemName "GARTENO.Model.Lock.Types.Group" with LockCounter 3 returns new GroupLock(3).
        /// An unmatched name returns null.
        /// </summary>
        public static IAssetLock ToAssetLock_V1(this AssetLockSerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            switch (serializer.SystemName)
            {
                case "GARTENO.Model.Lock.Types.CustomGroup":
                    return new CustomGroupLock(serializer.LockCounter);

                case "GARTENO.Model.Lock.Types.Group":
                    return new GroupLock(serializer.LockCounter);

                case "GARTENO.Model.Lock.Types.Option":
                    return new OptionLock(serializer.AssetName, serializer.AssetSettings.ToAssetSettings_V1(), serializer.LockCounter);

                case "GARTENO.Model.Lock.Types.ProtocolCounterMux":
                    return new ProtocolCounterMuxLock(serializer.LockCounter);

                case "GARTENO.Model.Lock.Types.ProtocolMux":
                    return new ProtocolMuxLock(serializer.LockCounter);

                case "GARTENO.Model.Lock.Types.ProtocolSync":
                    return new ProtocolSyncLock(serializer.LockCounter);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Emits one FormulaSerializer per dictionary entry, with the key stored as FormulaType.
        /// The result is a lazy query, and LinearValues and ExponentialValues must be non-null
        /// because their writer does no null check.
        /// </summary>
        public static IEnumerable<FormulaSerializer> ToSerializer_V1(this IDictionary<FormulaType, IFormulaSettings> formulaSettings)
        {
            if (formulaSettings == null)
            {
                return null;
            }

            return (formulaSettings
                .Select(x => new FormulaSerializer()
                {
                    FormulaType = x.Key,
                    CustomName = x.Value.CustomName,
                    VarType = x.Value.VarType,
                    LinearValues = x.Value.LinearValues.ToSerializer_V1(),
                    ExponentialValues = x.Value.ExponentialValues.ToSerializer_V1(),
                    Base = x.Value.Base,
                    Active = x.Value.Active,
                    IsNotUsed = x.Value.IsNotUsed,
                }));
        }

        /// <summary>
        /// Never returns null: a null input gives an empty dictionary. Entries are stored with the
        /// indexer, not Add, so a repeated FormulaType does not throw and the later entry wins. For
        /// example, two entries of the same type with CustomName "A" then "B" leave only "B".
        /// </summary>
        public static IDictionary<FormulaType, IFormulaSettings> ToCustomFormula_V1(this IEnumerable<FormulaSerializer> serializer)
        {
            Dictionary<FormulaType, IFormulaSettings> formulaSettings = new Dictionary<FormulaType, IFormulaSettings>();

            if (serializer != null)
            {
                // ToList forces the whole input to be read once before ForEach, which List
                // provides and IEnumerable does not.
                serializer.ToList().ForEach(x =>
                {
                    formulaSettings[x.FormulaType] = new FormulaSettings()
                    {
                        CustomName = x.CustomName,
                        VarType = x.VarType,
                        LinearValues = x.LinearValues.ToFormulaValues_V1(),
                        ExponentialValues = x.ExponentialValues.ToFormulaValues_V1(),
                        Base = x.Base,
                        Active = x.Active,
                        IsNotUsed = x.IsNotUsed,
                    };
                });
            }

            return formulaSettings;
        }

        /// <summary>
        /// Copies the six coefficients one for one. A null input throws NullReferenceException on
        /// the first member access.
        /// </summary>
        public static FormulaValuesSerializer ToSerializer_V1(this IFormulaValues values)
        {
            return new FormulaValuesSerializer()
            {
                Offset1 = values.Offset1,
                M1 = values.M1,
                M2 = values.M2,
                D1 = values.D1,
                D2 = values.D2,
                Offset2 = values.Offset2
            };
        }

        /// <summary>
        /// The constructor argument 0 applies first; the six initializer assignments then overwrite
        /// the coefficients from the file. A null serializer throws NullReferenceException.
        /// </summary>
        public static IFormulaValues ToFormulaValues_V1(this FormulaValuesSerializer serializer)
        {
            return new FormulaValues(0)
            {
                Offset1 = serializer.Offset1,
                M1 = serializer.M1,
                M2 = serializer.M2,
                D1 = serializer.D1,
                D2 = serializer.D2,
                Offset2 = serializer.Offset2
            };
        }

        /// <summary>
        /// Copies the RS-485 port fields one for one; the model's StopBit maps to the serializer's
        /// StopBits.
        /// </summary>
        public static PortSettingsSerializer ToSerializer_V1(this IRs485Settings portSettings)
        {
            if (portSettings == null)
            {
                return null;
            }

            return new PortSettingsSerializer()
            {
                ComPort = portSettings.ComPort,
                ModbusAddress = portSettings.ModbusAddress,
                BaudRate = portSettings.BaudRate,
                DataLength = portSettings.DataLength,
                Parity = portSettings.Parity,
                StopBits = portSettings.StopBit,
            };
        }

        /// <summary>
        /// A missing port section yields a default Rs485Settings, so callers always get a usable
        /// object and never null.
        /// </summary>
        public static IRs485Settings ToPortSettings_V1(this PortSettingsSerializer serializer)
        {
            if (serializer == null)
            {
                return new Rs485Settings();
            }

            return new Rs485Settings()
            {
                ComPort = serializer.ComPort,
                ModbusAddress = serializer.ModbusAddress,
                BaudRate = serializer.BaudRate,
                DataLength = serializer.DataLength,
                Parity = serializer.Parity,
                StopBit = serializer.StopBits,
            };
        }

        /// <summary>
        /// The two mux cycle lists are tagged with different system names, Default for
        /// MuxCycleValues and Em24 for Em24MuxCycleValues. ToMuxCycleEntry_V1 uses that tag to
        /// choose the entry class when reading.
        /// </summary>
        public static UserSettingsSerializer ToSerializer_V1(this IUserSettings userSettings)
        {
            if (userSettings == null)
            {
                return null;
            }
            
            return new UserSettingsSerializer()
            {
                ConfigurationName = userSettings.ConfigurationName,
                ConfigurationPassword = userSettings.ConfigurationPassword,
                PasswordFlags = userSettings.PasswordFlags.ToSerializer_V1(),
                NumActiveChannels = userSettings.NumActiveChannels,
                ResetModbusAndOutputsAfterCfgPhase = userSettings.ResetModbusAndOutputsAfterCfgPhase,
                ClearOutputsWhenBusFaulty = userSettings.ClearOutputsWhenBusFaulty,
                BusFaultyTimeout = userSettings.BusFaultyTimeout,
                MuxCycleValues = userSettings.MuxCycleValues.ToSerializer_V1("GARTENO.Model.MuxCycleEntry.Default"),
                MuxValueDelay = userSettings.MuxValueDelay,
                Em24MuxCycleValues = userSettings.Em24MuxCycleValues.ToSerializer_V1("GARTENO.Model.MuxCycleEntry.Em24"),
                Em24MuxValueDelay = userSettings.Em24MuxValueDelay,
                Em24DmdSyncChannel = userSettings.Em24DmdSyncChannel,
                Em24CounterResetChannel = userSettings.Em24CounterResetChannel,
            };
        }

        /// <summary>
        /// A null serializer returns default UserSettings. Otherwise every field is copied, and the
        /// combined reset flag may then be raised by the two nullable fields read below.
        /// </summary>
        public static IUserSettings ToUserSettings_V1(this UserSettingsSerializer serializer)
        {
            if (serializer == null)
            {
                return new UserSettings();
            }

            var userSettings = new UserSettings()
            {
                ConfigurationName = serializer.ConfigurationName,
                ConfigurationPassword = serializer.ConfigurationPassword,
                PasswordFlags = serializer.PasswordFlags.ToPasswordFlags_V1(),
                NumActiveChannels = serializer.NumActiveChannels,
                ResetModbusAndOutputsAfterCfgPhase = serializer.ResetModbusAndOutputsAfterCfgPhase,
                ClearOutputsWhenBusFaulty = serializer.ClearOutputsWhenBusFaulty,
                BusFaultyTimeout = serializer.BusFaultyTimeout,
                MuxCycleValues = serializer.MuxCycleValues.ToMuxCycleEntries_V1(),
                MuxValueDelay = serializer.MuxValueDelay,
                Em24MuxCycleValues = serializer.Em24MuxCycleValues.ToMuxCycleEntries_V1(),
                Em24MuxValueDelay = serializer.Em24MuxValueDelay,
                Em24DmdSyncChannel = serializer.Em24DmdSyncChannel,
                Em24CounterResetChannel = serializer.Em24CounterResetChannel,
            };

            // The two nullable fields count only when present; an absent value contributes false.
            var isModbusDataResetRequired = serializer.ResetModbusDataAfterCfgPhase.HasValue ? serializer.ResetModbusDataAfterCfgPhase.Value : false;
            // The forced-output reset is required when KeepForcedOutputsAfterCfgPhase is present
            // and false, so its value is inverted here.
            var isForcedOutputResetRequired = serializer.KeepForcedOutputsAfterCfgPhase.HasValue ? !serializer.KeepForcedOutputsAfterCfgPhase.Value : false;
            // The OR can only turn the flag on, never off. For example,
            // ResetModbusAndOutputsAfterCfgPhase false with KeepForcedOutputsAfterCfgPhase false
            // gives isForcedOutputResetRequired true, so the result is true.
            userSettings.ResetModbusAndOutputsAfterCfgPhase |= (isModbusDataResetRequired || isForcedOutputResetRequired);

            return userSettings;
        }

        /// <summary>
        /// Copies the three password protection booleans; null stays null.
        /// </summary>
        public static PasswordProtectionFlagsSerializer ToSerializer_V1(this IPasswordProtectionFlags passwordFlags)
        {
            if (passwordFlags == null)
            {
                return null;
            }

            return new PasswordProtectionFlagsSerializer()
            {
                OverwriteCfgInController = passwordFlags.OverwriteCfgInController,
                ReadCfgFromController = passwordFlags.ReadCfgFromController,
                ReadCfgFromFile = passwordFlags.ReadCfgFromFile,
            };
        }

        /// <summary>
        /// Returns the concrete PasswordProtectionFlags type, and null when the section is absent,
        /// so UserSettings.PasswordFlags can end up null.
        /// </summary>
        public static PasswordProtectionFlags ToPasswordFlags_V1(this PasswordProtectionFlagsSerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            return new PasswordProtectionFlags()
            {
                OverwriteCfgInController = serializer.OverwriteCfgInController,
                ReadCfgFromController = serializer.ReadCfgFromController,
                ReadCfgFromFile = serializer.ReadCfgFromFile,
            };
        }

        /// <summary>
        /// Every entry in the list receives the same systemName from the caller, so one list never
        /// mixes entry kinds. The result is a lazy query over the live list.
        /// </summary>
        public static IEnumerable<MuxCycleEntrySerializer> ToSerializer_V1(this IList<IMuxCycleEntry> muxCycleEntries, string systemName)
        {
            if (muxCycleEntries == null)
            {
                return null;
            }

            return (muxCycleEntries.Select(x => new MuxCycleEntrySerializer()
            {
                SystemName = systemName,
                Type = x.Type,
                SpotValue = x.SpotValue,
                RangeFrom = x.RangeFrom,
                RangeTo = x.RangeTo,
            }));
        }

        /// <summary>
        /// Materialized with ToList. Entries with an unrecognized SystemName become null elements,
        /// so the list keeps its original length.
        /// </summary>
        public static IList<IMuxCycleEntry> ToMuxCycleEntries_V1(this IEnumerable<MuxCycleEntrySerializer> serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            return serializer.Select(x => x.ToMuxCycleEntry_V1()).ToList();
        }

        /// <summary>
        /// Chooses between the two entry classes by comparing SystemName with the tags written by
        /// the user settings writer. Both copy the same four fields, and any other name returns
        /// null.
        /// </summary>
        public static IMuxCycleEntry ToMuxCycleEntry_V1(this MuxCycleEntrySerializer serializer)
        {
            if (serializer == null)
            {
                return null;
            }

            if (serializer.SystemName == "GARTENO.Model.MuxCycleEntry.Default")
            {
                return new DefaultMuxCycleEntry()
                {
                    Type = serializer.Type,
                    SpotValue = serializer.SpotValue,
                    RangeFrom = serializer.RangeFrom,
                    RangeTo = serializer.RangeTo,
                };
            }
            else if (serializer.SystemName == "GARTENO.Model.MuxCycleEntry.Em24")
            {
                return new Em24MuxCycleEntry()
                {
                    Type = serializer.Type,
                    SpotValue = serializer.SpotValue,
                    RangeFrom = serializer.RangeFrom,
                    RangeTo = serializer.RangeTo,
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each variable collection and the GUID history go through their own overloads, each of
        /// which returns null for a null collection.
        /// </summary>
        public static XmlDriverSerializer ToSerializer_V1(this IXmlDriverSettings settings)
        {
            if (settings == null)
            {
                return null;
            }

            return new XmlDriverSerializer()
            {
                DriverConfigName = settings.DriverConfigName,
                DriverVersion = settings.DriverVersion,
                DriverGuid = settings.DriverGuid,
                GuidHistory = settings.DriverGuidHistory.ToSerializer_V1(),
                Em24Vars = settings.Em24Vars.ToSerializer_V1(),
                FormulaVars = settings.FormulaVars.ToSerializer_V1(),
                RealtimeWordVars = settings.RealtimeWordVars.ToSerializer_V1(),
                RealtimeBitVars = settings.RealtimeBitVars.ToSerializer_V1(),
            };
        }

        /// <summary>
        /// A null section returns default XmlDriverSettings. Every field is assigned before the
        /// GUID check, so CreateNewGuid runs on fully loaded settings.
        /// </summary>
        public static IXmlDriverSettings ToXmlDriverSettings_V1(this XmlDriverSerializer serializer)
        {
            if (serializer == null)
            {
                return new XmlDriverSettings();
            }

            var settings = new XmlDriverSettings()
            {
                DriverConfigName = serializer.DriverConfigName,
                DriverVersion = serializer.DriverVersion,
                DriverGuid = serializer.DriverGuid,
                DriverGuidHistory = serializer.GuidHistory?.ToHistory_V1(),
                Em24Vars = serializer.Em24Vars.ToVariables_V1(),
                FormulaVars = serializer.FormulaVars.ToVariables_V1(),
                RealtimeWordVars = serializer.RealtimeWordVars.ToVariables_V1(),
                RealtimeBitVars = serializer.RealtimeBitVars.ToVariables_V1(),
            };

            // A stored DriverGuid of 0 makes the loader call CreateNewGuid before returning, so
            // the settings returned never keep the 0 read from the file.
            if (settings.DriverGuid == 0)
            {
                settings.CreateNewGuid();
            }

            return settings;
        }

        /// <summary>
        /// CreationTime is stored as whole Unix seconds through LocalTimeToEpoch, so any fraction
        /// of a second is lost and reads back as zero.
        /// </summary>
        public static IEnumerable<GuidHistoryItemSerializer> ToSerializer_V1(this IEnumerable<IGuidHistoryItem> variables)
        {
            if (variables == null)
            {
                return null;
            }

            return variables.Select(var => new GuidHistoryItemSerializer()
            {
                CreationTime = var.CreationTime.LocalTimeToEpoch(),
                Guid = var.Guid,
            });
        }

        /// <summary>
        /// Each stored seconds value is turned back into local time through EpochToLocalTime. The
        /// list is built with ToList, so the conversion runs once here.
        /// </summary>
        public static IList<IGuidHistoryItem> ToHistory_V1(this IEnumerable<GuidHistoryItemSerializer> serializers)
        {
            if (serializers == null)
            {
                return null;
            }

            return serializers.Select(serializer => new GuidHistoryItem()
            {
                CreationTime = serializer.CreationTime.EpochToLocalTime(),
                Guid = serializer.Guid,
            }).ToList<IGuidHistoryItem>();
        }

        /// <summary>
        /// FromUnixTimeSeconds gives a zero-offset time whose DateTime has Kind Unspecified, and
        /// ToLocalTime treats Unspecified as UTC, so the value is shifted into the machine's zone.
        /// For example, 0 becomes 1970-01-01 00:00 UTC expressed in local time. Seconds outside the
        /// range DateTimeOffset supports throw ArgumentOutOfRangeException.
        /// </summary>
        private static DateTime EpochToLocalTime(this long timestamp)
        {
            var utcDate = DateTimeOffset
                .FromUnixTimeSeconds(timestamp)
                .DateTime;

            var localTime = utcDate.ToLocalTime();

            return localTime;
        }

        /// <summary>
        /// The DateTimeOffset constructor uses offset zero for a Utc Kind and the local zone's
        /// offset for Local or Unspecified. So 01:00 local in a UTC+1 zone gives the epoch seconds
        /// of 00:00 UTC, which EpochToLocalTime turns back into 01:00.
        /// </summary>
        private static long LocalTimeToEpoch(this DateTime dateTime)
        {
            DateTimeOffset offset = new DateTimeOffset(dateTime);
            return offset.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Both channel ranges go through the range writer, so a null ChannelsRange or
        /// OriginalChannelsRange is stored as null.
        /// </summary>
        public static IEnumerable<Em24VariableSerializer> ToSerializer_V1(this IEnumerable<IEm24Variable> variables)
        {
            if (variables == null)
            {
                return null;
            }

            return variables.Select(var => new Em24VariableSerializer()
            {
                ShouldBePublished = var.ShouldBePublished,
                IsManuallyAdded = var.IsManuallyAdded,
                Em24Name = var.Em24Name,
                ChannelsRange = var.ChannelsRange.ToSerializer_V1(),
                OriginalChannelsRange = var.OriginalChannelsRange.ToSerializer_V1(),
                VarType = var.VarType,
                Address = var.Address,
                MeasureType = var.MeasureType,
                MeasureSubType = var.MeasureSubType,
                MeasureRange = var.MeasureRange,
                Formula = var.Formula,
                PublishMode = var.PublishMode,
            });
        }

        /// <summary>
        /// Rebuilds each Em24Variable with its ranges parsed back through ToRange_V1; the list is
        /// materialized, so every variable is built once here.
        /// </summary>
        public static IList<IEm24Variable> ToVariables_V1(this IEnumerable<Em24VariableSerializer> serializers)
        {
            if (serializers == null)
            {
                return null;
            }

            return serializers.Select(serializer => new Em24Variable()
            {
                ShouldBePublished = serializer.ShouldBePublished,
                IsManuallyAdded = serializer.IsManuallyAdded,
                Em24Name = serializer.Em24Name,
                ChannelsRange = serializer.ChannelsRange.ToRange_V1(),
                OriginalChannelsRange = serializer.OriginalChannelsRange.ToRange_V1(),
                VarType = serializer.VarType,
                Address = serializer.Address,
                MeasureType = serializer.MeasureType,
                MeasureSubType = serializer.MeasureSubType,
                MeasureRange = serializer.MeasureRange,
                Formula = serializer.Formula,
                PublishMode = serializer.PublishMode,
            }).ToList<IEm24Variable>();
        }

        /// <summary>
        /// Same shape as the Em24 writer, with its ranges converted the same way and the remaining
        /// formula and measure fields copied as they are.
        /// </summary>
        public static IEnumerable<FormulaVariableSerializer> ToSerializer_V1(this IEnumerable<IFormulaVariable> variables)
        {
            if (variables == null)
            {
                return null;
            }

            return variables.Select(var => new FormulaVariableSerializer()
            {
                ShouldBePublished = var.ShouldBePublished,
                IsManuallyAdded = var.IsManuallyAdded,
                VarName = var.VarName,
                ChannelsRange = var.ChannelsRange.ToSerializer_V1(),
                OriginalChannelsRange = var.OriginalChannelsRange.ToSerializer_V1(),
                Protocol = var.Protocol,
                Formula = var.Formula,
                MuxValue = var.MuxValue,
                PublishMode = var.PublishMode,
                MeasureUnit = var.MeasureUnit,
                RawMeasureRange = var.RawMeasureRange,
                ConvertedMeasureRange = var.ConvertedMeasureRange,
            });
        }

        /// <summary>
        /// The variables are materialized with ToList first, so UpdateMeasureRangeIfNeeded runs on
        /// the same objects that are returned, after every field from the file has been set.
        /// </summary>
        public static IList<IFormulaVariable> ToVariables_V1(this IEnumerable<FormulaVariableSerializer> serializers)
        {
            if (serializers == null)
            {
                return null;
            }

            var variables = serializers.Select(serializer => new FormulaVariable()
            {
                ShouldBePublished = serializer.ShouldBePublished,
                IsManuallyAdded = serializer.IsManuallyAdded,
                VarName = serializer.VarName,
                ChannelsRange = serializer.ChannelsRange.ToRange_V1(),
                OriginalChannelsRange = serializer.OriginalChannelsRange.ToRange_V1(),
                Protocol = serializer.Protocol,
                Formula = serializer.Formula,
                MuxValue = serializer.MuxValue,
                PublishMode = serializer.PublishMode,
                MeasureUnit = serializer.MeasureUnit,
                RawMeasureRange = serializer.RawMeasureRange,
                ConvertedMeasureRange = serializer.ConvertedMeasureRange,
            }).ToList<IFormulaVariable>();

            // List<T>.ForEach is available because ToList<IFormulaVariable> returns a List, and it
            // calls the update once on each variable in order.
            variables.ForEach(x => x.UpdateMeasureRangeIfNeeded());

            return variables;
        }

        /// <summary>
        /// The identifier is stored with both name and type through the identifier writer, so word
        /// variables read back without outside context.
        /// </summary>
        public static IEnumerable<RealtimeWordVariableSerializer> ToSerializer_V1(this IEnumerable<IRealtimeWordVariable> variables)
        {
            if (variables == null)
            {
                return null;
            }

            return variables.Select(var => new RealtimeWordVariableSerializer()
            {
                IsPublished = var.IsPublished,
                VarName = var.VarName,
                Identifier = var.Identifier.ToSerializer_V1(),
            });
        }

        /// <summary>
        /// Each identifier is parsed back through ToIdentifier_V1; a null stored identifier stays
        /// null.
        /// </summary>
        public static IList<IRealtimeWordVariable> ToVariables_V1(this IEnumerable<RealtimeWordVariableSerializer> serializers)
        {
            if (serializers == null)
            {
                return null;
            }

            return serializers.Select(serializer => new RealtimeWordVariable()
            {
                IsPublished = serializer.IsPublished,
                VarName = serializer.VarName,
                Identifier = serializer.Identifier.ToIdentifier_V1(),
            }).ToList<IRealtimeWordVariable>();
        }

        /// <summary>
        /// Same layout as the word variables: publish flag, name and a self-describing identifier.
        /// </summary>
        public static IEnumerable<RealtimeBitVariableSerializer> ToSerializer_V1(this IEnumerable<IRealtimeBitVariable> variables)
        {
            if (variables == null)
            {
                return null;
            }

            return variables.Select(var => new RealtimeBitVariableSerializer()
            {
                IsPublished = var.IsPublished,
                VarName = var.VarName,
                Identifier = var.Identifier.ToSerializer_V1(),
            });
        }

        /// <summary>
        /// Mirrors the word variable reader, producing RealtimeBitVariable objects in a
        /// materialized list.
        /// </summary>
        public static IList<IRealtimeBitVariable> ToVariables_V1(this IEnumerable<RealtimeBitVariableSerializer> serializers)
        {
            if (serializers == null)
            {
                return null;
            }

            return serializers.Select(serializer => new RealtimeBitVariable()
            {
                IsPublished = serializer.IsPublished,
                VarName = serializer.VarName,
                Identifier = serializer.Identifier.ToIdentifier_V1(),
            }).ToList<IRealtimeBitVariable>();
        }

        /// <summary>
        /// Only FullVersionString is written, so the stored version is exactly what
        /// AppVersion.ParseFrom has to read back.
        /// </summary>
        public static VersionInfoSerializer ToSerializer_V1(this AppVersion versionInfo)
        {
            if (versionInfo == null)
            {
                return null;
            }

            return new VersionInfoSerializer()
            {
                Version = versionInfo.FullVersionString,
            };
        }

        /// <summary>
        /// A missing version section yields a default AppVersion instead of null. Otherwise the
        /// stored string is parsed with null as the second argument.
        /// </summary>
        public static AppVersion ToVersionInfo_V1(this VersionInfoSerializer serializer)
        {
            if (serializer == null)
            {
                return new AppVersion();
            }

            return AppVersion.ParseFrom(serializer.Version, null);
        }
    }
}
