using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXRITOR.Messages;
using GARTENO.Model;
using GARTENO.Model.GartenoDevice;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.Device;
using GARTENO.Model.Messages.Info;
using GARTENO.Model.Messages.LiveData;
using GARTENO.Model.Messages.Modbus;
using GARTENO.Model.Messages.Password;
using GARTENO.Model.Messages.Settings;
using GARTENO.Model.Messages.UserFeedback;
using GARTENO.Model.Modbus.ConfigurationMap;
using GARTENO.Model.Rs485;
using GARTENO.Model.Settings;
using GARTENO.Tests.Device;
using GARTENO.Tests.Model;
using Xunit;
using static GARTENO.Tests.ModelJobs.JobSteps;
using Names = GARTENO.Model.SystemNames.Messages;
using Protocols = GARTENO.Model.SystemNames.Protocols;

namespace GARTENO.Tests.ModelJobs
{
    /// <summary>
    /// Connect, disconnect, discovery, download, upload and firmware update as the toolbar publishes
    /// them, and the info panel's requests, answered through the model's GartenoDevice by the device
    /// stand-in.
    /// </summary>
    [Collection("Bus")]
    public class DeviceJobsTests : IClassFixture<StandInFixture>, IDisposable
    {
        /// <summary>
        /// Upper bound for each wait on an answer that needs the device. Firmware updates wait 60
        /// seconds instead.
        /// </summary>
        private const int DeviceTimeoutMs = 30000;
        private readonly StandInFixture _standIn;
        /// <summary>
        /// A field initializer, so the probe subscribes before FreshConfiguration runs in the
        /// constructor.
        /// </summary>
        private readonly BusProbe _probe = new BusProbe(Names.UserInterface.Device.ConnectionStatusChanged, Names.Model.Dupline.NewChannelStatus,
            Names.Model.Settings.Current, Names.UserInterface.Configuration.DownloadCompleted, Names.UserInterface.Configuration.UploadCompleted);

        public DeviceJobsTests(StandInFixture standIn)
        {
            _standIn = standIn;
            FreshConfiguration();
        }

        public void Dispose()
        {
            // Disconnecting and waiting for Disconnected lets the next test's connect start from a
            // known state.
            if (_connected)
                Request(new DeviceDisconnectMessage(), GartenoConnectionStatus.Disconnected);
            _probe.Dispose();
        }

        /// <summary>
        /// Set by Request, or directly by tests that wait for Connected on their own.
        /// </summary>
        private bool _connected;

        /// <summary>
        /// Publishes a connect or disconnect and waits for the status it leads to, as the toolbar shows it.
        /// </summary>
        private void Request(IMessageModel request, GartenoConnectionStatus expected)
        {
            BusProbe.Publish(request);
            // Only a status equal to expected ends the wait, so statuses such as Connecting on the
            // way are passed over.
            _probe.WaitFor<DeviceConnectionChangedMessage>(m => m.ConnectionStatus == expected, DeviceTimeoutMs);
            _connected = expected == GartenoConnectionStatus.Connected;
        }

        private DeviceConnectMessage ConnectToStandIn(string comPort = null)
        {
            var port = new Rs485Settings();
            // Copies the configuration's port settings, so only the port name can differ from what
            // the configuration holds.
            port.CopyFrom(Cfg.PortSettings);
            port.ComPort = comPort ?? _standIn.DevicePort;
            return new DeviceConnectMessage(port);
        }

        [Fact]
        public void ConnectAndDisconnectThroughTheMessagesChangeTheConnectionStatus()
        {
            Request(ConnectToStandIn(), GartenoConnectionStatus.Connected);
            Request(new DeviceDisconnectMessage(), GartenoConnectionStatus.Disconnected);
        }

        [Fact]
        public void ARefusedConnectLeavesTheDeviceDisconnected()
        {
            // A connect on the wrong device's port must end Disconnected.
            Request(ConnectToStandIn(_standIn.WrongDevicePort), GartenoConnectionStatus.Disconnected);

            // The device's Stop after its Error must not turn the refused connect into Connected:
            // the next status is the next connect's own.
            BusProbe.Publish(ConnectToStandIn());
            // The first status after the new connect that is not Disconnected must be Connecting.
            // This shows that no late Connected from the refused attempt came first.
            Assert.Equal(GartenoConnectionStatus.Connecting, _probe.WaitFor<DeviceConnectionChangedMessage>(
                m => m.ConnectionStatus != GartenoConnectionStatus.Disconnected, DeviceTimeoutMs).ConnectionStatus);
            _probe.WaitFor<DeviceConnectionChangedMessage>(m => m.ConnectionStatus == GartenoConnectionStatus.Connected, DeviceTimeoutMs);
            // Set here because this connect did not go through Request.
            _connected = true;
        }

        [Fact]
        public void ForcingAGroupsOutputsWritesItsRegisterAndLiveDataReadsReportIt()
        {
            Request(ConnectToStandIn(), GartenoConnectionStatus.Connected);
            using var liveData = new BusProbe(Names.Model.LiveData.RealtimeBits.OutputsUpdated);

            // Group B is the high byte of the A-B outputs register.
            BusProbe.Publish(new ForceRealtimeOutputsValueMessage('B', 5));
            // Reading eight registers from 256 makes the live-data side report the outputs that
            // were just forced.
            BusProbe.Publish(new ReadModbusDataMessage(256, 8));

            liveData.WaitFor<RealtimeOutputsUpdatedMessage>(m => m.OutputValues.TryGetValue('B', out var b) && b == 5, DeviceTimeoutMs);
            // 5 in the high byte is 5 × 256 = 1280, with group A's low byte at 0.
            Assert.Contains("W 256 1280", _standIn.LogLines());
        }

        [Fact]
        public void DownloadThenUploadGivesBackTheSameConfigurationAndTheRegistersHoldTheMap()
        {
            // Two protocols and changed settings, so neither the map nor the channel string is
            // that of an empty configuration.
            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            Toggle(_probe, Protocols.EightBit.Standard, "C1", IoType.Output);
            var settings = new UserSettings();
            settings.CopyFrom(Cfg.UserSettings);
            settings.ConfigurationName = "Tank farm";
            settings.NumActiveChannels = 64;
            BusProbe.Publish(new UpdateCurrentSettingsMessage(settings, Cfg.PortSettings));
            _probe.WaitFor<CurrentSettingsMessage>();
            // The expected register contents, mapped from address to value, taken before the
            // download.
            var map = Cfg.ToConfigurationMap().ToDictionary(e => e.Address, e => e.Data);
            var channels = Cfg.ChannelManager.GetChannelGuidString();
            Request(ConnectToStandIn(), GartenoConnectionStatus.Connected);
            // The log length is noted before the download, so only the download's own entries are
            // examined.
            int before = _standIn.LogLines().Length;

            BusProbe.Publish(new DownloadConfigurationMessage());
            _probe.WaitFor<DownloadCompletedMessage>(timeoutMs: DeviceTimeoutMs);

            // The stand-in logs each register write: the pass key 0x4347 opens the writes and 0 closes them,
            // and the last write to an address is what it holds.
            var writes = _standIn.LogLines().Skip(before).ToList();
            // 17223 is 0x4347 in decimal.
            Assert.Equal(("W 2560 17223", "W 2560 0"), (writes.First(), writes.Last()));
            var registers = new Dictionary<ushort, ushort>();
            // Replaying the writes in order leaves each address with its last value, which is what
            // the device holds.
            foreach (var line in writes)
            {
                var parts = line.Split(' ');
                registers[ushort.Parse(parts[1])] = ushort.Parse(parts[2]);
            }
            // Every map address must end with its value; writes to other addresses are allowed.
            Assert.All(map, entry => Assert.Equal(entry.Value, registers[entry.Key]));

            BusProbe.Publish(new NewConfigurationMessage());
            _probe.WaitFor<CurrentSettingsMessage>();
            // The new configuration must have replaced the channels, so a matching string after
            // the upload can only come from the device.
            Assert.NotEqual(channels, Cfg.ChannelManager.GetChannelGuidString());

            BusProbe.Publish(new UploadConfigurationMessage());
            _probe.WaitFor<UploadConfigurationCompletedMessage>(timeoutMs: DeviceTimeoutMs);

            Assert.Equal(channels, Cfg.ChannelManager.GetChannelGuidString());
            Assert.Equal(("Tank farm", 64), (Cfg.UserSettings.ConfigurationName, Cfg.UserSettings.NumActiveChannels));
        }

        [Fact]
        public void RefusedDownloadAndUploadStillCompleteAndChangeNothing()
        {
            var settings = new UserSettings();
            settings.CopyFrom(Cfg.UserSettings);
            settings.ConfigurationName = "Guarded";
            settings.ConfigurationPassword = "pw";
            // With both flags set, "pw" guards both writing the configuration to the device and
            // reading it back.
            settings.PasswordFlags.OverwriteCfgInController = true;
            settings.PasswordFlags.ReadCfgFromController = true;
            BusProbe.Publish(new UpdateCurrentSettingsMessage(settings, Cfg.PortSettings));
            _probe.WaitFor<CurrentSettingsMessage>();
            Request(ConnectToStandIn(), GartenoConnectionStatus.Connected);
            using var passwords = new BusProbe(Names.Model.Password.RequestUserPassword);

            int writes = _standIn.LogLines().Length;
            BusProbe.Publish(new DownloadConfigurationMessage());
            // The download first asks for the password and completes without writing, as the
            // unchanged log length shows.
            var request = passwords.WaitFor<RequestUserPasswordMessage>();
            _probe.WaitFor<DownloadCompletedMessage>(timeoutMs: DeviceTimeoutMs);
            Assert.Equal(writes, _standIn.LogLines().Length);
            BusProbe.Publish(new NewPasswordMessage("pw"));
            // Republishing the request's Action repeats the download, this time with the right
            // password set.
            BusProbe.Publish(request.Action);
            _probe.WaitFor<DownloadCompletedMessage>(timeoutMs: DeviceTimeoutMs);
            Assert.True(_standIn.LogLines().Length > writes);

            // The device now asks for "pw" before its configuration is read.
            BusProbe.Publish(new NewPasswordMessage("other"));
            BusProbe.Publish(new NewConfigurationMessage());
            _probe.WaitFor<CurrentSettingsMessage>();
            BusProbe.Publish(new UploadConfigurationMessage());
            // The upload with the wrong password "other" also asks again, and it completes without
            // loading anything.
            request = passwords.WaitFor<RequestUserPasswordMessage>(timeoutMs: DeviceTimeoutMs);
            _probe.WaitFor<UploadConfigurationCompletedMessage>(timeoutMs: DeviceTimeoutMs);
            // Still the name a new configuration has, so nothing was taken from the device.
            Assert.Equal(string.Empty, Cfg.UserSettings.ConfigurationName);
            BusProbe.Publish(new NewPasswordMessage("pw"));
            BusProbe.Publish(request.Action);
            _probe.WaitFor<UploadConfigurationCompletedMessage>(timeoutMs: DeviceTimeoutMs);
            Assert.Equal("Guarded", Cfg.UserSettings.ConfigurationName);
        }

        [Fact]
        public void DiscoveryAsTheToolbarAsksFindsTheDeviceOnTheAdapterPortAndConnects()
        {
            using var discovery = new BusProbe(Names.UserInterface.Device.DiscoveryCompleted);

            // connectIfDiscoveryOk asks for a connect once discovery has found the device.
            BusProbe.Publish(new DeviceDiscoveryMessage(connectIfDiscoveryOk: true));

            // The main window copies the found settings into the port settings that Connect uses.
            var found = discovery.WaitFor<DeviceDiscoveryCompletedMessage>(timeoutMs: DeviceTimeoutMs);
            Assert.False(found.DiscoveryFailed);
            // The found settings: the adapter port, address 1, 9600 baud, eight data bits, no
            // parity and one stop bit.
            Assert.Equal((_standIn.DevicePort, 1, BaudRates._9600, DataLengths.EightBits, Parities.None, StopBits.One),
                (found.Settings.ComPort, found.Settings.ModbusAddress, found.Settings.BaudRate, found.Settings.DataLength, found.Settings.Parity, found.Settings.StopBit));
            _probe.WaitFor<DeviceConnectionChangedMessage>(m => m.ConnectionStatus == GartenoConnectionStatus.Connected, DeviceTimeoutMs);
            _connected = true;
        }

        [Fact]
        public void FirmwareUpdateAsTheToolbarAsksFlashesTheFileAndReconnectsAlsoAfterABadFile()
        {
            // 20 bytes (2, 9, 16 and so on, up to 135) fill less than one 256-byte page, so
            // AssertFlashed expects padding.
            byte[] firmware = Enumerable.Range(0, 20).Select(i => (byte)(7 * i + 2)).ToArray();
            string hexFile = FirmwareUpdateTests.WriteHexFile(0x08000000, firmware);
            // The same file with a wrong checksum on its first data record.
            string badFile = FirmwareUpdateTests.WriteHexFile(0x08000000, firmware);
            var lines = File.ReadAllLines(badFile);
            // The last two hex digits are the record's checksum. They become 00, or 01 when they
            // already are 00, so the checksum is always wrong.
            lines[1] = lines[1].Substring(0, lines[1].Length - 2) + (lines[1].EndsWith("00") ? "01" : "00");
            File.WriteAllLines(badFile, lines);
            // Both probes subscribe before the connect and the updates, so no answer is missed.
            using var update = new BusProbe(Names.UserInterface.Device.UpdateFirmwareCompleted);
            using var notices = new BusProbe(Names.Model.UserFeedback.New);
            Request(ConnectToStandIn(), GartenoConnectionStatus.Connected);
            try
            {
                int before = _standIn.LogLines().Length;
                BusProbe.Publish(new DeviceUpdateFirmwareMessage(hexFile, null));
                update.WaitFor<DeviceUpdateFirmwareCompletedMessage>(timeoutMs: 60000);
                FirmwareUpdateTests.AssertFlashed(_standIn.LogLines().Skip(before), firmware);
                // Connected again with the settings of before.
                _probe.WaitFor<DeviceConnectionChangedMessage>(m => m.ConnectionStatus == GartenoConnectionStatus.Connected, DeviceTimeoutMs);

                // A bad file: the error reaches the user, the flash is untouched, the board leaves its
                // bootloader and the program is connected again.
                before = _standIn.LogLines().Length;
                BusProbe.Publish(new DeviceUpdateFirmwareMessage(badFile, null));
                update.WaitFor<DeviceUpdateFirmwareCompletedMessage>(timeoutMs: 60000);
                notices.WaitFor<NewUserFeedbackMessage>(m => m.FeedbackType == NewUserFeedbackMessage.FeedbackTypes.Error);
                // Only register writes may follow the bad file: no ERASE or FLASH entry.
                Assert.DoesNotContain(_standIn.LogLines().Skip(before), l => !l.StartsWith("W "));
                _probe.WaitFor<DeviceConnectionChangedMessage>(m => m.ConnectionStatus == GartenoConnectionStatus.Connected, DeviceTimeoutMs);
            }
            finally
            {
                File.Delete(hexFile);
                File.Delete(badFile);
            }
        }

        [Fact]
        public void InfoPanelRequestsGetFirmwareAndDiagnosticsAndResetStatisticsClearsTheCounters()
        {
            Request(ConnectToStandIn(), GartenoConnectionStatus.Connected);
            using var info = new BusProbe(Names.Model.Info.DeviceInfo);

            // The panel first asks for everything; each register block read answers with its own
            // message, lowest addresses first.
            BusProbe.Publish(new GetDeviceInfoMessage(InfoFlags.All));
            // The diagnostics answer is waited for first; it also carries the GARTENO diagnostics
            // checked below.
            var diagnostics = info.WaitFor<DeviceInfoMessage>(m => m.ValidInfo.HasFlag(InfoFlags.Rs485Diagnostics), DeviceTimeoutMs);
            var firmware = info.WaitFor<DeviceInfoMessage>(m => m.ValidInfo.HasFlag(InfoFlags.FirmwareVersion), DeviceTimeoutMs).FirmwareInfo;
            Assert.Equal((1, 0, 0, "STANDIN00000000001"), (firmware.Major, firmware.Minor, firmware.Build, firmware.SerialNumber));
            Assert.True(diagnostics.ValidInfo.HasFlag(InfoFlags.GartenoDiagnostics));
            Assert.Equal(0, diagnostics.GartenoDiagnosticFlags);
            // The connect and the info reads were already counted, so more than one frame has been
            // received.
            Assert.True(diagnostics.Rs485DiagInfo.NumReceivedFrames > 1);

            int before = _standIn.LogLines().Length;
            BusProbe.Publish(new ResetStatisticsMessage());
            BusProbe.Publish(new GetDeviceInfoMessage(InfoFlags.Rs485Diagnostics));
            var reset = info.WaitFor<DeviceInfoMessage>(m => m.ValidInfo.HasFlag(InfoFlags.Rs485Diagnostics), DeviceTimeoutMs).Rs485DiagInfo;
            // The reset is a single write of 1 to register 1525, and the following diagnostics
            // read adds no log entry.
            Assert.Equal(new[] { "W 1525 1" }, _standIn.LogLines().Skip(before));
            // Since the reset only the read itself was counted.
            Assert.Equal((1, 0), (reset.NumReceivedFrames, reset.NumErrorFrames));
        }
    }
}
