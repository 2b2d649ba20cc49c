/*
 * Start address and register count for a holding-register read, queued on the device's background
 * worker like writes.
 */
namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class ReadModbusToken : IActionToken, IBackgroundActionToken
    {
        public ushort StartAddress { get; private set; }

        public ushort NumberOfRegisters { get; private set; }

        public ReadModbusToken(ushort startAdd, ushort numberOfReg)
        {
            this.StartAddress = startAdd;
            this.NumberOfRegisters = numberOfReg;
        }

    }
}
