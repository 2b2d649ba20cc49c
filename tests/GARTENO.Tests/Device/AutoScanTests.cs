/*
 * Runs automatic discovery against a port where nothing answers and checks the feedback of the
 * scan. There must be one trying-port message per combination tried, a single not-found message
 * naming that port, and no found message.
 */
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
        public void AutoDiscoveryWhereNothingAnswersReportsDeviceNotFound()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                // AutoDiscovery's result is not used, so the scan's feedback is collected under
                // the fixed AutoScan reference id.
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
