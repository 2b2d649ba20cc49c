// Stands in for NModbus.Serial's SerialPortAdapter: presents a System.IO.Ports.SerialPort as an IStreamResource.
using System.IO.Ports;

namespace NModbus.Serial
{
    public class SerialPortAdapter : IStreamResource
    {
        private readonly SerialPort _port;

        public SerialPortAdapter(SerialPort port)
        {
            // The port's NewLine is left as it was set; NModbus's adapter sets it to "\r\n".
            _port = port;
        }

        public int ReadTimeout
        {
            get { return _port.ReadTimeout; }
            set { _port.ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _port.WriteTimeout; }
            set { _port.WriteTimeout = value; }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _port.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _port.Write(buffer, offset, count);
        }

        public void DiscardInBuffer()
        {
            _port.DiscardInBuffer();
        }

        public void Dispose()
        {
            _port.Dispose();
        }
    }
}
