/*
 * Checks the model's answers to panel requests over the bus. Each test publishes an update or a
 * query the way a panel would, waits on a probe for the model's reply, then reads the reply or the
 * shared configuration Cfg. Updates are built on copies of the current values, so only what
 * travels through the bus reaches the model. The version test also checks that the parsed program
 * version ends up in the configuration.
 */
using System;
using System.Collections.Generic;
using GARTENO.Model;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.CustomFormula;
using GARTENO.Model.Messages.Dupline;
using GARTENO.Model.Messages.Modbus;
using GARTENO.Model.Messages.Settings;
using GARTENO.Model.Messages.Version;
using GARTENO.Model.Messages.XmlDriver;
using GARTENO.Model.Rs485;
using GARTENO.Model.Settings;
using GARTENO.Model.XmlDriver;
using GARTENO.Tests.Model;
using IXRITOR.Messages;
using Xunit;
using static GARTENO.Tests.ModelJobs.JobSteps;
using Names = GARTENO.Model.SystemNames.Messages.Model;
using Protocols = GARTENO.Model.SystemNames.Protocols;

namespace GARTENO.Tests.ModelJobs
{
    /// <summary>
    /// The settings, wizard, formula editor and XML driver panels' requests, and the program's version
    /// for the info panel.
    /// </summary>
    [Collection("Bus")]
    public class PanelJobsTests : IDisposable
    {
        /// <summary>
        /// Waits on the channel status, current settings, formulas, XML driver and program version
        /// answers.
        /// </summary>
        private readonly BusProbe _probe = new BusProbe(Names.Dupline.NewChannelStatus, Names.Settings.Current,
            Names.Formula.Current, Names.XmlDriver.Current, Names.Version.ProgramVersionUpdated);

        /// <summary>
        /// A new instance per test, so each test starts from FreshConfiguration.
        /// </summary>
        public PanelJobsTests() => FreshConfiguration();

        public void Dispose() => _probe.Dispose();

        [Fact]
        public void SettingsUpdatedThenAskedForComeBackAsUpdatedAndOnlyTheUpdateIsAChange()
        {
            // Changed makes the main window warn before the edits are lost; the model publishes it before its answer.
            using var answers = new BusProbe(Names.Settings.Current, SystemNames.Messages.UserInterface.Configuration.Changed);
            // Works on a copy of the current settings, so only the update message changes the
            // model.
            var settings = new UserSettings();
            settings.CopyFrom(Cfg.UserSettings);
            settings.ConfigurationName = "Line 2";
            // Setting 32 channels is also checked on the channel manager below, which shows that
            // the settings update reaches the channels.
            settings.NumActiveChannels = 32;
            var port = new Rs485Settings();
            port.CopyFrom(Cfg.PortSettings);
            // The Modbus address lives in the port settings, which are sent alongside the user
            // settings.
            port.ModbusAddress = 17;
            BusProbe.Publish(new UpdateCurrentSettingsMessage(settings, port));
            // Waiting for any IMessageModel and asserting its type relies on the Changed notice
            // arriving before the settings answer.
            Assert.IsType<ConfigurationChangedMessage>(answers.WaitFor<IMessageModel>());
            answers.WaitFor<CurrentSettingsMessage>();

            BusProbe.Publish(new GetCurrentSettingsMessage());
            // A plain query must be answered with current settings and no Changed notice; this is
            // the "only the update is a change" part of the test.
            var current = Assert.IsType<CurrentSettingsMessage>(answers.WaitFor<IMessageModel>());

            Assert.Equal(("Line 2", 32, 17), (current.UserSettings.ConfigurationName, current.UserSettings.NumActiveChannels, current.Rs485Settings.ModbusAddress));
            Assert.Equal(32, Cfg.ChannelManager.NumActiveChannels);
        }

        [Fact]
        public void TheWizardSetsTheChannelCountTheAddressAndTheClearing()
        {
            // The three wizard messages are published without waiting in between.
            BusProbe.Publish(new SetNumChannelsMessage(24));
            BusProbe.Publish(new SetModbusAddressMessage(9));
            BusProbe.Publish(new SetMantainClearMessage(true));
            // Each answers with the settings; the last one is the first with the clearing set.
            var current = _probe.WaitFor<CurrentSettingsMessage>(c => c.UserSettings.ClearOutputsWhenBusFaulty);

            // The answer that carries the clearing flag must also hold the earlier count of 24 and
            // the address 9.
            Assert.Equal((24, 9), (current.UserSettings.NumActiveChannels, current.Rs485Settings.ModbusAddress));
            Assert.Equal(24, Cfg.ChannelManager.NumActiveChannels);
        }

        [Fact]
        public void FormulasUpdatedThenAskedForComeBackAsUpdated()
        {
            // Starts from a copy of the current formulas and replaces only CustomFormula7, so the
            // update carries the full set.
            var formulas = new Dictionary<FormulaType, IFormulaSettings>(Cfg.CustomFormula)
            {
                [FormulaType.CustomFormula7] = new FormulaSettings { CustomName = "Flow", VarType = FormulaVarType.Exponential, Base = 10 },
            };
            BusProbe.Publish(new UpdateCurrentFormulasMessage(formulas));
            _probe.WaitFor<CurrentFormulasMessage>();

            BusProbe.Publish(new GetCurrentFormulasMessage());
            // Only CustomFormula7 is read from the answer; Flow, Exponential and base 10 must
            // survive the round trip.
            var formula = _probe.WaitFor<CurrentFormulasMessage>().CustomFormulas[FormulaType.CustomFormula7];

            Assert.Equal(("Flow", FormulaVarType.Exponential, 10), (formula.CustomName, formula.VarType, formula.Base));
        }

        [Fact]
        public void XmlDriverUpdatedThenAskedForComeBackAsUpdatedAndRevertDropsWhatWasNotSent()
        {
            BusProbe.Publish(new GetCurrentXmlDriverSettingsMessage(null));
            var edit = new XmlDriverSettings();
            // The panel edits a copy of the answer, not the model's own object.
            edit.CopyFrom(_probe.WaitFor<CurrentXmlDriverSettingsMessage>().DriverSettings);
            edit.DriverConfigName = "Pumps";
            BusProbe.Publish(new UpdateCurrentXmlDriverSettingsMessage(edit));
            _probe.WaitFor<CurrentXmlDriverSettingsMessage>();

            BusProbe.Publish(new GetCurrentXmlDriverSettingsMessage(null));
            Assert.Equal("Pumps", _probe.WaitFor<CurrentXmlDriverSettingsMessage>().DriverSettings.DriverConfigName);

            // This change stays in the local copy and is never sent, so Revert must answer with
            // the model's settings, which still hold Pumps.
            edit.DriverConfigName = "Not sent";
            BusProbe.Publish(new RevertXmlDriverSettingsMessage());
            Assert.Equal("Pumps", _probe.WaitFor<CurrentXmlDriverSettingsMessage>().DriverSettings.DriverConfigName);
        }

        [Fact]
        public void RebuildAnswersWithVariablesMadeAfreshFromTheChannels()
        {
            // Toggle switches on D3 as an Analink standard input, and the assertion below expects
            // exactly one formula variable from it.
            Toggle(_probe, Protocols.Analink.Standard, "D3", IoType.Input);
            BusProbe.Publish(new GetCurrentXmlDriverSettingsMessage(null));
            // Assert.Single requires exactly one variable; Tank is set on the returned object
            // directly, not through an update message.
            Assert.Single(_probe.WaitFor<CurrentXmlDriverSettingsMessage>().DriverSettings.FormulaVars).VarName = "Tank";

            BusProbe.Publish(new RebuildXmlDriverSettingsMessage());
            // Rebuild again answers with exactly one variable.
            var variable = Assert.Single(_probe.WaitFor<CurrentXmlDriverSettingsMessage>().DriverSettings.FormulaVars);

            Assert.Equal("D3", variable.ChannelsRange.ToString());
            // The rebuilt variable covers D3 and no longer carries Tank, so the name set on the
            // earlier answer was not kept.
            Assert.NotEqual("Tank", variable.VarName);
        }

        [Fact]
        public void TheProgramsVersionGoesToTheConfigurationAndTheInfoPanel()
        {
            // The test expects the first three dot-separated parts to become major, minor and
            // update, and the last part the controller image; the second argument is not checked
            // here.
            BusProbe.Publish(new UpdateProgramVersionMessage("1.2.3.3.SD2GARTENO24", "24051701"));
            var version = _probe.WaitFor<ProgramVersionUpdatedMessage>().ProgramVersion;

            Assert.Equal((1, 2, 3, "SD2GARTENO24"), (version.AppMajor, version.AppMinor, version.AppUpdate, version.ControllerImage));
            // The text forms from ToString(false) are compared instead of the objects, so the
            // configuration's copy must match the published version in that form.
            Assert.Equal(version.ToString(false), Cfg.VersionInfo.ToString(false));
        }
    }
}
