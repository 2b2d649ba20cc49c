// Stands in for NModbus's RTU master: builds function 03/06/16 requests and checks their replies.
using System;
using System.IO;

namespace NModbus
{
    internal class ModbusRtuMaster : IModbusMaster
    {
        private readonly ModbusRtuTransport _transport;

        public ModbusRtuMaster(ModbusRtuTransport transport)
        {
            _transport = transport;
        }

        public IModbusTransport Transport { get { return _transport; } }

        /// <summary>
        /// numberOfPoints is not checked here; NModbus throws ArgumentException for a count outside
        /// 1 to 125.
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] pdu = { 0x03, Hi(startAddress), Lo(startAddress), Hi(numberOfPoints), Lo(numberOfPoints) };
            // Reply PDU: function, byte count, then two bytes per register.
            byte[] reply = _transport.Request(slaveAddress, pdu, 2 + 2 * numberOfPoints);

            if (reply[1] != 2 * numberOfPoints)
                throw new IOException($"Modbus reply holds {reply[1]} bytes, {2 * numberOfPoints} expected");

            var values = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                values[i] = (ushort)((reply[2 + 2 * i] << 8) | reply[3 + 2 * i]);
            return values;
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            byte[] pdu = { 0x06, Hi(registerAddress), Lo(registerAddress), Hi(value), Lo(value) };
            CheckEcho(pdu, _transport.Request(slaveAddress, pdu, 5));
        }

        /// <summary>
        /// data is not checked here: null fails on Length and any count passes. NModbus throws
        /// ArgumentNullException for null, or ArgumentException outside 1 to 123 registers.
        /// </summary>
        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            byte[] pdu = new byte[6 + 2 * data.Length];
            pdu[0] = 0x10;
            pdu[1] = Hi(startAddress);
            pdu[2] = Lo(startAddress);
            pdu[3] = Hi((ushort)data.Length);
            pdu[4] = Lo((ushort)data.Length);
            pdu[5] = (byte)(2 * data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                pdu[6 + 2 * i] = Hi(data[i]);
                pdu[7 + 2 * i] = Lo(data[i]);
            }
            // The reply repeats function, start address and register count.
            CheckEcho(pdu, _transport.Request(slaveAddress, pdu, 5));
        }

        public void Dispose()
        {
            _transport.Dispose();
        }

        private static void CheckEcho(byte[] request, byte[] reply)
        {
            for (int i = 0; i < reply.Length; i++)
            {
                if (reply[i] != request[i])
                    throw new IOException("Modbus reply does not match the request");
            }
        }

        private static byte Hi(ushort value) { return (byte)(value >> 8); }
        private static byte Lo(ushort value) { return (byte)value; }
    }
}
