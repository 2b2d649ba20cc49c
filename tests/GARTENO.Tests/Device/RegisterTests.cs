/*
 * Tests register reads and writes against the device on the StandInFixture port. Each test
 * connects through DeviceSteps and disconnects in a finally block, so the next test finds the port
 * free. One test writes two separate runs of registers and reads them back, which needs long runs
 * split into several requests. The other checks that a refused read reports Start, Error, Stop and
 * leaves the connection usable.
 */
using System.Linq;
using GARTENO.Device;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.Base;
using Xunit;

namespace GARTENO.Tests.Device
{
    [Collection("Bus")]
    public class RegisterTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _standIn;

        public RegisterTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void WrittenRegistersReadBackAndLongRunsAreSplit()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                try
                {
                    DeviceSteps.Connect(device, feedback, _standIn.DevicePort);

                    // 130 consecutive registers are more than one write (123) or one read (125) may carry;
                    // the stand-in refuses a longer request as the device does.
                    var values = Enumerable.Range(0, 130).ToDictionary(i => (ushort)(3000 + i), i => (ushort)(7 * i + 1));
                    // A lone register far from the run, so the write holds two separate address
                    // runs.
                    values[256] = 0x00A5;
                    int write = device.Write(values);
                    // Write returns a job id. WaitFor gathers that job's feedback up to its Stop,
                    // and none of those messages may be an Error.
                    Assert.DoesNotContain(feedback.WaitFor(write, FeedbackStates.Stop), m => m.State == FeedbackStates.Error);

                    int read = device.Read(3000, 130);
                    var readBack = feedback.WaitFor(read, FeedbackStates.Stop);
                    var data = readBack.OfType<IModbusDataMessage>().Single().ReadData;
                    // Register 256 is filtered out because only the run was read back: values 1,
                    // 8, 15 and so on, up to 904 at register 3129.
                    Assert.Equal(values.Where(v => v.Key >= 3000).OrderBy(v => v.Key), data.OrderBy(v => v.Key));
                    // A read split into several requests must still end its progress at 100
                    // percent.
                    Assert.Equal(100, readBack.OfType<IProgressMessage>().Last().Percentage);

                    int single = device.Read(256, 1);
                    Assert.Equal(0x00A5, feedback.WaitFor(single, FeedbackStates.Stop).OfType<IModbusDataMessage>().Single().ReadData[256]);
                }
                finally
                {
                    DeviceSteps.Disconnect(device);
                }
            }
        }

        [Fact]
        public void ARefusedRequestGivesAnErrorAndTheDeviceStaysUsable()
        {
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                try
                {
                    DeviceSteps.Connect(device, feedback, _standIn.DevicePort);

                    // Past the last register: the device answers with a Modbus exception.
                    int read = device.Read(65500, 100);
                    // Exactly these three states in this order: no data message comes with the
                    // error.
                    Assert.Equal(new[] { FeedbackStates.Start, FeedbackStates.Error, FeedbackStates.Stop },
                        feedback.WaitFor(read, FeedbackStates.Stop).Select(m => m.State));

                    // A normal one-register read right after the refusal must return the expected
                    // value.
                    int next = device.Read(0x0B3A, 1);
                    Assert.Equal(0xABCD, feedback.WaitFor(next, FeedbackStates.Stop).OfType<IModbusDataMessage>().Single().ReadData[0x0B3A]);
                }
                finally
                {
                    DeviceSteps.Disconnect(device);
                }
            }
        }
    }
}
