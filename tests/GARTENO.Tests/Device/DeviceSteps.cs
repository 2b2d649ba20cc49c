using System.Linq;
using GARTENO.Device;
using GARTENO.Device.Messages;
using GARTENO.Device.Params;
using Xunit;

namespace GARTENO.Tests.Device
{
    /// <summary>
    /// Connect and disconnect as the model's GartenoDevice does, for tests whose job needs a connection.
    /// </summary>
    internal static class DeviceSteps
    {
        public static void Connect(IDevice device, FeedbackLog feedback, string port)
        {
            device.Connect(new ConnectionParams { ComPort = port });
            var connect = feedback.WaitFor(KnownReferenceIds.Connect, FeedbackStates.Stop);
            Assert.DoesNotContain(connect, m => m.State == FeedbackStates.Error);
        }

        /// <summary>
        /// Releases the port; on a device that is not connected this only sends an error.
        /// </summary>
        public static void Disconnect(IDevice device)
        {
            device.Disconnect();
        }
    }
}
