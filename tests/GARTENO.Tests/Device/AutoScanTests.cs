using System.IO.Ports;
using System.Linq;
using GARTENO.Device;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.AutoScan;
using Xunit;

namespace GARTENO.Tests.Device
{
    [Collection("Bus")]
    public class AutoScanTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _standIn;

        public AutoScanTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void PortsListStartsWithTheAdapterPort()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                int id = device.GetAutoDiscoveryPorts();
                var ports = feedback.WaitFor(id, FeedbackStates.Stop).OfType<IAutoScanAvailablePortsMessage>().Single().Ports;
                Assert.Equal(_standIn.DevicePort, ports.First());
            }
        }

        [Fact]
        public void AutoDiscoveryReportsTheDeviceConnectionSettings()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                Assert.Equal(KnownReferenceIds.AutoScan, device.AutoDiscovery(_standIn.DevicePort));
                var scan = feedback.WaitFor(KnownReferenceIds.AutoScan, FeedbackStates.Stop);

                // A pseudo-terminal takes any serial setting, so the first one tried answers.
                Assert.Single(scan.OfType<IAutoScanTryingPortMessage>());
                var found = scan.OfType<IAutoScanDeviceFoundMessage>().Single().ConnectionInfo;
                Assert.Equal(
                    (_standIn.DevicePort, (byte)1, 9600, (byte)8, Parity.None, StopBits.One),
                    (found.ComPort, found.Address, found.BaudRate, found.DataBits, found.Parity, found.StopBits));
            }
        }

        [Fact]
        public void AutoDiscoveryWhereNothingAnswersReportsDeviceNotFound()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                device.AutoDiscovery(_standIn.SilentPort);
                // Every combination waits out the 100 ms probe timeout: about ten seconds in all.
                var scan = feedback.WaitFor(KnownReferenceIds.AutoScan, FeedbackStates.Stop, timeoutMs: 60000);

                Assert.Equal(84, scan.OfType<IAutoScanTryingPortMessage>().Count());
                Assert.Equal(_standIn.SilentPort, scan.OfType<IAutoScanDeviceNotFoundMessage>().Single().ComPort);
                Assert.Empty(scan.OfType<IAutoScanDeviceFoundMessage>());
            }
        }
    }
}
