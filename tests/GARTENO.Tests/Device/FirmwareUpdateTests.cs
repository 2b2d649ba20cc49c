using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARTENO.Device;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.Base;
using Xunit;

namespace GARTENO.Tests.Device
{
    [Collection("Bus")]
    public class FirmwareUpdateTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _standIn;

        public FirmwareUpdateTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void UpdateOnAPortWithoutTheAdapterReportsNoAvailablePorts()
        {
            string hexFile = WriteHexFile(0x08000000, new byte[] { 1, 2, 3 });
            var device = DeviceFactory.GetDevice("SD2GARTENO24");
            using (var feedback = new FeedbackLog())
            {
                int update = device.UpgradeFirmware(hexFile, _standIn.SilentPort);
                var messages = feedback.WaitFor(update, FeedbackStates.Stop);
                Assert.Single(messages.OfType<INoAvailablePortsMessage>());
            }
            File.Delete(hexFile);
        }

        /// <summary>
        /// The flash was erased, then written at 0x08000000 with the file's bytes (padded to a 256-byte page).
        /// </summary>
        internal static void AssertFlashed(IEnumerable<string> logLines, byte[] firmware)
        {
            var log = logLines.Where(l => !l.StartsWith("W ")).ToList();
            Assert.Equal("ERASE", log[0]);
            // Register writes ("W ..." entries) are dropped first. The data is then padded with
            // 'F' digits, that is 0xFF bytes, to 256 bytes: 20 firmware bytes give 40 data digits
            // and 472 'F's. A firmware longer than 256 bytes makes the count negative, and the
            // string constructor throws.
            Assert.Equal("FLASH 08000000 " + Convert.ToHexString(firmware) + new string('F', 2 * (256 - firmware.Length)), log[1]);
        }

        /// <summary>
        /// An Intel HEX file: an extended linear address record, data records of 16 bytes, end of file.
        /// </summary>
        internal static string WriteHexFile(uint address, byte[] data)
        {
            // The extended linear address record carries the upper 16 address bits; for 0x08000000
            // it is ":020000040800F2".
            var lines = new List<string> { Record(0, 4, new[] { (byte)(address >> 24), (byte)(address >> 16) }) };
            for (int offset = 0; offset < data.Length; offset += 16)
                lines.Add(Record((ushort)(address + offset), 0, data.Skip(offset).Take(16).ToArray()));
            lines.Add(Record(0, 1, new byte[0]));

            string path = Path.Combine(Path.GetTempPath(), "garteno-firmware-" + Guid.NewGuid().ToString("N") + ".hex");
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string Record(ushort address, byte type, byte[] data)
        {
            var bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, type };
            bytes.AddRange(data);
            // The checksum is the two's complement of the byte sum, cut to one byte. The
            // end-of-file record 00 00 00 01 sums to 1, so its checksum is FF.
            bytes.Add((byte)(-bytes.Sum(b => b)));
            return ":" + Convert.ToHexString(bytes.ToArray());
        }
    }
}
