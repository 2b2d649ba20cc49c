/*
 * Serial settings plus a device address; the constructor defaults them to 9600 baud, 8 data bits,
 * no parity, one stop bit, address 1, and no port.
 */
using System.IO.Ports;

namespace GARTENO.Device
{
    public class ConnectionParams
    {
        public string ComPort;
        public byte Address;
        public int BaudRate;
        public byte DataBits;
        public Parity Parity;
        public StopBits StopBits;

        public ConnectionParams()
        {
            ComPort = null;
            Address = 1;
            BaudRate = 9600;
            DataBits = 8;
            StopBits = StopBits.One;
            Parity = Parity.None;
        }
    }
}
