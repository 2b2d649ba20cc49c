using System.Linq;
using GARTENO.Device;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.Base;
using GARTENO.Device.Params;
using Xunit;

namespace GARTENO.Tests.Device
{
    [Collection("Bus")]
    public class ConnectionTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _standIn;

        public ConnectionTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void ConnectsToTheDeviceAndDisconnects()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                try
                {
                    Assert.Equal(KnownReferenceIds.Connect, device.Connect(new ConnectionParams { ComPort = _standIn.DevicePort }));
                    var connect = feedback.WaitFor(KnownReferenceIds.Connect, FeedbackStates.Stop);
                    Assert.Equal(new[] { FeedbackStates.Start, FeedbackStates.Stop }, connect.Select(m => m.State));

                    // Connected: a queued read now runs.
                    int read = device.Read(0x0B3A, 1);
                    var data = feedback.WaitFor(read, FeedbackStates.Stop).OfType<IModbusDataMessage>().Single();
                    Assert.Equal(0xABCD, data.ReadData[0x0B3A]);
                }
                finally
                {
                    Assert.Equal(KnownReferenceIds.Disconnect, device.Disconnect());
                }
                var disconnect = feedback.WaitFor(KnownReferenceIds.Disconnect, FeedbackStates.Stop);
                Assert.Equal(new[] { FeedbackStates.Start, FeedbackStates.Stop }, disconnect.Select(m => m.State));

                // Nothing is left to disconnect: the second one is refused with an error alone.
                device.Disconnect();
                var again = feedback.WaitFor(KnownReferenceIds.Disconnect, FeedbackStates.Error);
                Assert.Equal(new[] { FeedbackStates.Error }, again.Skip(disconnect.Count).Select(m => m.State));
            }
        }

        [Fact]
        public void ConnectIsRefusedWhenTheIdentificationWordIsWrong()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                try
                {
                    device.Connect(new ConnectionParams { ComPort = _standIn.WrongDevicePort });
                    var connect = feedback.WaitFor(KnownReferenceIds.Connect, FeedbackStates.Stop);
                    Assert.Equal(new[] { FeedbackStates.Start, FeedbackStates.Error, FeedbackStates.Stop }, connect.Select(m => m.State));
                    Assert.Equal("WrongDevice", connect.OfType<IErrorMessage>().Single().ErrorString);

                    // The refused connect left the device disconnected, so it may connect elsewhere.
                    DeviceSteps.Connect(device, feedback, _standIn.DevicePort, occurrence: 2);
                }
                finally
                {
                    DeviceSteps.Disconnect(device);
                }
            }
        }
    }
}
