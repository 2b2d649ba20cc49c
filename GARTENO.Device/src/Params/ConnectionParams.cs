/*
 * Serial and Modbus connection settings: a read-only interface for consumers and a settable class.
 * The class defaults to address 1, 9600 baud, 8 data bits and one stop bit, and parity takes its
 * enum default, Parity.None.
 */
using System.IO.Ports;

namespace GARTENO.Device.Params
{
    public interface IConnectionParams
    {
        string ComPort { get; }
        byte Address { get; }
        int BaudRate { get; }
        byte DataBits { get; }
        Parity Parity { get; }
        StopBits StopBits { get; }
    }

    public class ConnectionParams : IConnectionParams
    {
        public string ComPort { get; set; }
        public byte Address { get; set; } = 1;
        public int BaudRate { get; set; } = 9600;
        public byte DataBits { get; set; } = 8;
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; } = StopBits.One;
    }


}
