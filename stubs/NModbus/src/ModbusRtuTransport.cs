// Stands in for NModbus's RTU transport: frames a request (address, PDU, CRC-16), sends it and reads
// the reply by its expected length; timeouts, a bad CRC or an exception reply throw.
using System;
using System.IO;

namespace NModbus
{
    internal class ModbusRtuTransport : IModbusTransport, IDisposable
    {
        private readonly IStreamResource _stream;

        public ModbusRtuTransport(IStreamResource stream)
        {
            _stream = stream;
        }

        public int ReadTimeout
        {
            get { return _stream.ReadTimeout; }
            set { _stream.ReadTimeout = value; }
        }

        public int WriteTimeout
        {
            get { return _stream.WriteTimeout; }
            set { _stream.WriteTimeout = value; }
        }

        /// <summary>
        /// Sends one request and returns the reply PDU (function code first), which must be
        /// replyPduLength bytes long unless the slave answers with an exception.
        /// </summary>
        public byte[] Request(byte slaveAddress, byte[] pdu, int replyPduLength)
        {
            byte[] frame = new byte[pdu.Length + 3];
            frame[0] = slaveAddress;
            Array.Copy(pdu, 0, frame, 1, pdu.Length);
            AppendCrc(frame);

            _stream.DiscardInBuffer();
            _stream.Write(frame, 0, frame.Length);

            // Address and function code first: they tell a normal reply from an exception reply.
            byte[] head = ReadExactly(2);
            bool isException = (head[1] & 0x80) != 0;
            int pduLength = isException ? 2 : replyPduLength;

            byte[] reply = new byte[1 + pduLength + 2];
            reply[0] = head[0];
            reply[1] = head[1];
            Array.Copy(ReadExactly(reply.Length - 2), 0, reply, 2, reply.Length - 2);

            if (Crc16(reply, reply.Length - 2) != (ushort)(reply[reply.Length - 2] | (reply[reply.Length - 1] << 8)))
                throw new IOException("Modbus reply with a bad CRC");
            if (reply[0] != slaveAddress)
                throw new IOException($"Modbus reply from slave {reply[0]}, {slaveAddress} expected");
            if (isException)
                throw new IOException($"Modbus exception reply: function {pdu[0]}, code {reply[2]}");
            if (reply[1] != pdu[0])
                throw new IOException($"Modbus reply for function {reply[1]}, {pdu[0]} expected");

            byte[] replyPdu = new byte[pduLength];
            Array.Copy(reply, 1, replyPdu, 0, pduLength);
            return replyPdu;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                // SerialPort.Read throws TimeoutException when nothing comes within ReadTimeout.
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("Modbus link closed");
                read += n;
            }
            return buffer;
        }

        private static void AppendCrc(byte[] frame)
        {
            ushort crc = Crc16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
        }

        /// <summary>
        /// CRC-16/MODBUS: start 0xFFFF, reflected polynomial 0xA001; sent low byte first.
        /// </summary>
        internal static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
