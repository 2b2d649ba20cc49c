/*
 * Fills a configuration with known content and takes a snapshot of a configuration to compare with
 * another later. It serves tests that save, send or reload a configuration and expect it back
 * unchanged. Fill resets the configuration, then sets protocols, formula options, port settings,
 * user settings and custom formula values. The constructor copies the comparable parts into
 * private fields, and AssertEqualTo checks a given configuration against them. Channels are
 * compared through the manager's GUID string, and groups and formulas through formatted strings,
 * so a failing assertion shows the differing values as text.
 */
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model;
using GARTENO.Model.Channels;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Modbus.ConfigurationMap;
using GARTENO.Model.Rs485;
using GARTENO.Model.Settings;
using Xunit;
using Protocols = GARTENO.Model.SystemNames.Protocols;

namespace GARTENO.Tests.Model
{
    /// <summary>
    /// A configuration with protocols on inputs and outputs, formulas, seven data bits and a
    /// remapped channel, and a snapshot of it to compare a configuration with later.
    /// </summary>
    internal class SampleConfiguration
    {
        public static void Fill(IConfiguration configuration)
        {
            // Reset comes first, so the result never depends on what the configuration held
            // before.
            configuration.Reset();
            var manager = configuration.ChannelManager;
            // Applies an asset to one channel state through the manager. The settings are optional
            // and are used for options such as formulas.
            void Apply(IChannelAsset asset, char group, int index, IoType type, IAssetSettings settings = null) =>
                asset.ApplyOn(manager.GetChannelState(new ChannelIdentifier(group, index, type)), manager, settings);

            Apply(ProtocolFactory.Instance.GetProtocol(Protocols.Analink.Standard), 'A', 1, IoType.Input);
            Apply(ProtocolFactory.Instance.GetProtocol(Protocols.Analink.NoPresence), 'A', 2, IoType.Input);
            // Per the channel editing tests, the eight-bit protocol on C1 claims C1 to C8 as one
            // group, so the group snapshot is not empty.
            Apply(ProtocolFactory.Instance.GetProtocol(Protocols.EightBit.Standard), 'C', 1, IoType.Output);
            // The generic formula option is set per channel: LuxA on A1, and custom formula 1 on
            // A2, configured further down.
            Apply(OptionFactory.Instance.GetOption(SystemNames.Formulas.Generic), 'A', 1, IoType.Input, new FormulaOptionSettings(FormulaType.LuxA));
            Apply(OptionFactory.Instance.GetOption(SystemNames.Formulas.Generic), 'A', 2, IoType.Input, new FormulaOptionSettings(FormulaType.CustomFormula1));

            configuration.PortSettings.ModbusAddress = 5;
            configuration.PortSettings.BaudRate = BaudRates._19200;
            configuration.PortSettings.Parity = Parities.Even;
            configuration.PortSettings.DataLength = DataLengths.SevenBits;

            var settings = configuration.UserSettings;
            settings.ConfigurationName = "Plant 7";
            settings.ConfigurationPassword = "ABCDEFGHIJKLMNOP";
            settings.PasswordFlags.ReadCfgFromController = true;
            settings.ClearOutputsWhenBusFaulty = true;
            settings.BusFaultyTimeout = 45;
            settings.Em24DmdSyncChannel = "A3";
            settings.Em24CounterResetChannel = "B2";

            foreach (var formula in configuration.CustomFormula)
            {
                // Only custom formula 1 is active, and every other formula is marked as not used.
                formula.Value.Active = formula.Key == FormulaType.CustomFormula1;
                formula.Value.IsNotUsed = !formula.Value.Active;
            }
            var custom = configuration.CustomFormula[FormulaType.CustomFormula1];
            custom.VarType = GARTENO.Model.CustomFormula.FormulaVarType.Exponential;
            custom.Base = 10;
            (custom.LinearValues.Offset1, custom.LinearValues.M1, custom.LinearValues.M2) = (2, 3, 4);
            (custom.LinearValues.D1, custom.LinearValues.D2, custom.LinearValues.Offset2) = (5, 6, 7);
            (custom.ExponentialValues.Offset1, custom.ExponentialValues.M1, custom.ExponentialValues.D2) = (8, 9, 11);
        }

        private readonly string _channels;
        private readonly string[] _groups;
        private readonly UserSettings _userSettings = new UserSettings();
        private readonly Rs485Settings _portSettings = new Rs485Settings();
        private readonly IDictionary<FormulaType, IFormulaSettings> _formulas;

        public SampleConfiguration(IConfiguration configuration)
        {
            // All channel states as one string, so two configurations compare with a single
            // equality.
            _channels = configuration.ChannelManager.GetChannelGuidString();
            _groups = Groups(configuration);
            // Copied into private objects, so later changes to the configuration's settings do not
            // alter the snapshot.
            _userSettings.CopyFrom(configuration.UserSettings);
            // The password flags are copied explicitly too, so their comparison does not rest on
            // what UserSettings.CopyFrom covers.
            _userSettings.PasswordFlags.CopyFrom(configuration.UserSettings.PasswordFlags);
            _portSettings.CopyFrom(configuration.PortSettings);
            // The dictionary is new, but its values are the configuration's own formula objects,
            // so later comparisons describe whatever those objects hold then.
            _formulas = configuration.CustomFormula.ToDictionary(x => x.Key, x => x.Value);
        }

        private static string[] Groups(IConfiguration configuration) =>
            configuration.ChannelManager.Groups.Select(g => $"{g.GroupRange.ChannelType} {g.GroupRange} {g.ActiveProtocol}").OrderBy(x => x).ToArray();

        public void AssertEqualTo(IConfiguration configuration)
        {
            Assert.Equal(_channels, configuration.ChannelManager.GetChannelGuidString());
            Assert.Equal(_groups, Groups(configuration));

            var settings = configuration.UserSettings;
            // One tuple comparison, so a failure shows every listed user setting of both sides at
            // once.
            Assert.Equal(
                (_userSettings.ConfigurationName, _userSettings.ConfigurationPassword, _userSettings.NumActiveChannels,
                 _userSettings.ResetModbusAndOutputsAfterCfgPhase, _userSettings.ClearOutputsWhenBusFaulty, _userSettings.BusFaultyTimeout,
                 _userSettings.MuxValueDelay, _userSettings.Em24MuxValueDelay, _userSettings.Em24DmdSyncChannel, _userSettings.Em24CounterResetChannel),
                (settings.ConfigurationName, settings.ConfigurationPassword, settings.NumActiveChannels,
                 settings.ResetModbusAndOutputsAfterCfgPhase, settings.ClearOutputsWhenBusFaulty, settings.BusFaultyTimeout,
                 settings.MuxValueDelay, settings.Em24MuxValueDelay, settings.Em24DmdSyncChannel, settings.Em24CounterResetChannel));
            Assert.Equal(
                (_userSettings.PasswordFlags.ReadCfgFromFile, _userSettings.PasswordFlags.ReadCfgFromController, _userSettings.PasswordFlags.OverwriteCfgInController),
                (settings.PasswordFlags.ReadCfgFromFile, settings.PasswordFlags.ReadCfgFromController, settings.PasswordFlags.OverwriteCfgInController));
            // Mux cycle values are compared as sorted integers, so only their set matters, not
            // their order.
            Assert.Equal(_userSettings.MuxCycleValues.ToIntValues().OrderBy(x => x), settings.MuxCycleValues.ToIntValues().OrderBy(x => x));
            Assert.Equal(_userSettings.Em24MuxCycleValues.ToIntValues().OrderBy(x => x), settings.Em24MuxCycleValues.ToIntValues().OrderBy(x => x));

            var port = configuration.PortSettings;
            Assert.Equal(
                (_portSettings.ModbusAddress, _portSettings.BaudRate, _portSettings.Parity, _portSettings.StopBit, _portSettings.DataLength),
                (port.ModbusAddress, port.BaudRate, port.Parity, port.StopBit, port.DataLength));

            // Both sides must have the same formula keys before each formula is compared by its
            // description.
            Assert.Equal(_formulas.Keys.OrderBy(x => x), configuration.CustomFormula.Keys.OrderBy(x => x));
            foreach (var expected in _formulas)
            {
                Assert.Equal(Describe(expected.Value), Describe(configuration.CustomFormula[expected.Key]));
            }
        }

        private static string Describe(IFormulaSettings f) =>
            $"{f.VarType} base {f.Base} active {f.Active} unused {f.IsNotUsed} lin {Describe(f.LinearValues)} exp {Describe(f.ExponentialValues)}";

        private static string Describe(IFormulaValues v) => $"{v.Offset1} {v.M1} {v.M2} {v.D1} {v.D2} {v.Offset2}";
    }
}
