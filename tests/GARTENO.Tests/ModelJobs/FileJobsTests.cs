/*
 * Drives the model's file jobs over the message bus the way the toolbar does: each step publishes
 * a request with BusProbe.Publish, then blocks on _probe until the matching answer arrives, so the
 * next step sees the configuration the model left behind. Save, New and UpdateSettings wrap these
 * request and answer pairs. The tests compare the shared configuration Cfg against values captured
 * before the round trip. Each test gets its own temp folder and probe from the field initialisers,
 * and Dispose removes both.
 */
using System;
using System.IO;
using GARTENO.Model;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.Password;
using GARTENO.Model.Messages.Settings;
using GARTENO.Model.Settings;
using GARTENO.Tests.Model;
using Xunit;
using static GARTENO.Tests.ModelJobs.JobSteps;
using Names = GARTENO.Model.SystemNames.Messages;

namespace GARTENO.Tests.ModelJobs
{
    /// <summary>
    /// New, Save and Open as the main window's toolbar publishes them.
    /// </summary>
    [Collection("Bus")]
    public class FileJobsTests : IDisposable
    {
        /// <summary>
        /// A fresh folder under the system temp path for each test instance; every file the tests
        /// save goes here.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("garteno-files").FullName;
        /// <summary>
        /// The probe is built with the message names these tests wait on: channel status, current
        /// settings, saved, opened and the password request.
        /// </summary>
        private readonly BusProbe _probe = new BusProbe(Names.Model.Dupline.NewChannelStatus, Names.Model.Settings.Current,
            Names.UserInterface.Configuration.Saved, Names.UserInterface.Configuration.Opened,
            Names.Model.Password.RequestUserPassword);

        /// <summary>
        /// xUnit builds a new instance for each test, so FreshConfiguration runs before every test.
        /// The Bus collection keeps these tests from running in parallel with the other classes
        /// that share the bus.
        /// </summary>
        public FileJobsTests() => FreshConfiguration();

        public void Dispose()
        {
            _probe.Dispose();
            // Passing true deletes the folder recursively, including the saved configuration
            // files.
            Directory.Delete(_dir, true);
        }

        private void UpdateSettings(Action<UserSettings> edit)
        {
            // Edits a copy of the current user settings rather than Cfg.UserSettings itself, so
            // the change reaches the model only through the update message, as a panel would send
            // it.
            var settings = new UserSettings();
            settings.CopyFrom(Cfg.UserSettings);
            edit(settings);
            BusProbe.Publish(new UpdateCurrentSettingsMessage(settings, Cfg.PortSettings));
            // Blocks until the model answers with the current settings, so the update is applied
            // before the caller goes on.
            _probe.WaitFor<CurrentSettingsMessage>();
        }

        private string Save(string name)
        {
            // Save("plant.garteno") writes to plant.garteno inside _dir and returns that full
            // path.
            var path = Path.Combine(_dir, name);
            BusProbe.Publish(new SaveConfigurationMessage(path));
            _probe.WaitFor<ConfigurationSavedMessage>();
            // A completed save must also make the saved path the configuration's current file
            // path.
            Assert.Equal(path, Cfg.CurrentFilePath);
            return path;
        }

        private void New()
        {
            BusProbe.Publish(new NewConfigurationMessage());
            // New counts as done once the model publishes the current settings again.
            _probe.WaitFor<CurrentSettingsMessage>();
        }

        [Fact]
        public void SaveThenOpenGivesBackTheSameChannelsSettingsAndFormulas()
        {
            // The sample and a driver name are captured before the save, so the check after the
            // open compares against what was written, not against the blank state New leaves.
            SampleConfiguration.Fill(Cfg);
            Cfg.XmlDriverSettings.DriverConfigName = "Line 7";
            var driverGuid = Cfg.XmlDriverSettings.DriverGuid;
            var expected = new SampleConfiguration(Cfg);

            var path = Save("plant.garteno");
            New();
            // New must clear the name and the file path; otherwise the later checks could pass
            // without the file being read at all.
            Assert.Equal((string.Empty, null), (Cfg.UserSettings.ConfigurationName, Cfg.CurrentFilePath));

            BusProbe.Publish(new OpenConfigurationMessage(path));
            _probe.WaitFor<ConfigurationOpenedMessage>();

            expected.AssertEqualTo(Cfg);
            Assert.Equal(("Line 7", driverGuid, path), (Cfg.XmlDriverSettings.DriverConfigName, Cfg.XmlDriverSettings.DriverGuid, Cfg.CurrentFilePath));
        }

        [Fact]
        public void OpenOfAProtectedFileWithAWrongPasswordIsRefusedAndLeavesTheConfigurationAsItWas()
        {
            // Switching on one Analink input, B2, makes the locked file differ from the blank
            // configuration that New gives.
            Toggle(_probe, SystemNames.Protocols.Analink.Standard, "B2", IoType.Input);
            // With ReadCfgFromFile set, opening the saved file asks for a password, which is set
            // here to secret.
            UpdateSettings(s => { s.ConfigurationName = "Locked"; s.ConfigurationPassword = "secret"; s.PasswordFlags.ReadCfgFromFile = true; });
            // The channels' GUID is taken before saving, so the open can be shown to bring back
            // exactly this channel set.
            var lockedGuid = Cfg.ChannelManager.ChannelsGuid;
            var path = Save("locked.garteno");
            New();
            UpdateSettings(s => s.ConfigurationName = "Work in hand");
            // The channel GUID string of the work in hand, used to prove that the refused open
            // leaves it untouched.
            var channels = Cfg.ChannelManager.GetChannelGuidString();
            // The report of the work in hand reads the channels' fingerprint.
            Assert.NotEqual(lockedGuid, Cfg.ChannelManager.ChannelsGuid);

            BusProbe.Publish(new OpenConfigurationMessage(path));
            // The user gives a wrong password; the open is published again, as the password dialog does.
            var request = _probe.WaitFor<RequestUserPasswordMessage>();
            BusProbe.Publish(new NewPasswordMessage("wrong"));
            // Publishing request.Action again retries the open with the password just sent.
            BusProbe.Publish(request.Action);
            // A wrong password gives another password request instead of an opened answer; the
            // Action of this second request is the one retried below.
            request = _probe.WaitFor<RequestUserPasswordMessage>();

            // After the refusal, the name and channels are still those of the work in hand, and
            // the file path is still null.
            Assert.Equal(("Work in hand", channels, null), (Cfg.UserSettings.ConfigurationName, Cfg.ChannelManager.GetChannelGuidString(), Cfg.CurrentFilePath));

            BusProbe.Publish(new NewPasswordMessage("secret"));
            BusProbe.Publish(request.Action);
            _probe.WaitFor<ConfigurationOpenedMessage>();
            // With the right password the locked file loads: its name, path and channel GUID come
            // back, and B2 again uses the Analink standard protocol.
            Assert.Equal(("Locked", path, lockedGuid), (Cfg.UserSettings.ConfigurationName, Cfg.CurrentFilePath, Cfg.ChannelManager.ChannelsGuid));
            Assert.Equal(SystemNames.Protocols.Analink.Standard, Cfg.ChannelManager.GetChannelState(new GARTENO.Model.Channels.ChannelIdentifier('B', 2, IoType.Input)).ActiveProtocol);
        }
    }
}
