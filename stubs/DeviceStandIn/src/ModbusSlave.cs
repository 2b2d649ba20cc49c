// Stands in for the SD2GARTENO24 device's Modbus RTU slave: 65536 holding registers in memory,
// functions 03, 06 and 16.
using System;
using System.Collections.Generic;
using System.IO;

namespace DeviceStandIn
{
    internal class ModbusSlave
    {
        private const ushort PassKey = 0x0A00;
        private const ushort ConnectionWord = 0x0A01;
        private const ushort Identification = 0x0B3A;
        private const ushort ReceivedFrames = 1522, ErrorFrames = 1523, ResetStatistics = 1525;

        private readonly ushort[] _registers = new ushort[0x10000];
        private readonly TextWriter _log;
        private byte _address;

        public ModbusSlave(ushort identification, TextWriter log)
        {
            _log = log;
            _registers[Identification] = identification;
            // Address 1, baud code 2 (9600), no parity, one stop bit, eight data bits.
            _registers[ConnectionWord] = 0x0201;
            // Firmware 1.0 build 0, then the serial number, two characters a register, the first of
            // each pair in the low byte (the project swaps each pair back when it reads them).
            _registers[2864] = 0x1000;
            var serial = "STANDIN00000000001";
            for (int i = 0; i < serial.Length / 2; i++)
                _registers[2865 + i] = (ushort)(serial[2 * i + 1] << 8 | serial[2 * i]);
            _address = (byte)_registers[ConnectionWord];
        }

        /// <summary>
        /// Takes one request from the front of input and answers it; returns the bytes used, or 0
        /// while the request is incomplete.
        /// </summary>
        public int Consume(List<byte> input, Action<byte[]> send)
        {
            if (input.Count < 2) return 0;

            int length;
            switch (input[1])
            {
                case 3:
                case 6: length = 8; break;
                case 16:
                    if (input.Count < 7) return 0;
                    length = 9 + input[6];
                    break;
                default: return input.Count; // an unknown function: nothing to answer
            }
            if (input.Count < length) return 0;

            byte[] frame = input.GetRange(0, length).ToArray();
            if (Crc16(frame, length - 2) != (frame[length - 2] | frame[length - 1] << 8))
            {
                _registers[ErrorFrames]++;
                return input.Count;
            }

            byte slave = frame[0], function = frame[1];
            ushort start = Word(frame, 2), value = Word(frame, 4);
            // The connection word is also answered at address 0, where the auto-scan asks for it.
            bool forMe = slave == _address || (slave == 0 && function == 3 && start == ConnectionWord && value == 1);
            if (!forMe) return length;

            _registers[ReceivedFrames]++;
            send(WithCrc(Answer(frame, slave, function, start, value)));
            return length;
        }

        private byte[] Answer(byte[] frame, byte slave, byte function, ushort start, ushort value)
        {
            switch (function)
            {
                case 3:
                    if (value < 1 || value > 125) return Exception(slave, function, 3);
                    if (start + value > 0x10000) return Exception(slave, function, 2);
                    var reply = new byte[3 + 2 * value + 2];
                    reply[0] = slave;
                    reply[1] = function;
                    reply[2] = (byte)(2 * value);
                    for (int i = 0; i < value; i++)
                    {
                        reply[3 + 2 * i] = (byte)(_registers[start + i] >> 8);
                        reply[4 + 2 * i] = (byte)_registers[start + i];
                    }
                    return reply;
                case 6:
                    Write(start, value);
                    return Echo(frame);
                default: // 16
                    if (value < 1 || value > 123 || frame[6] != 2 * value) return Exception(slave, function, 3);
                    if (start + value > 0x10000) return Exception(slave, function, 2);
                    for (int i = 0; i < value; i++)
                        Write((ushort)(start + i), Word(frame, 7 + 2 * i));
                    return Echo(frame);
            }
        }

        private void Write(ushort address, ushort value)
        {
            _registers[address] = value;
            _log.WriteLine($"W {address} {value}");

            if (address == ResetStatistics && value == 1)
            {
                _registers[ReceivedFrames] = 0;
                _registers[ErrorFrames] = 0;
                _registers[ResetStatistics] = 0;
            }
            // Closing a configuration download puts a new slave address into effect.
            if (address == PassKey && value == 0 && (byte)_registers[ConnectionWord] != 0)
                _address = (byte)_registers[ConnectionWord];
        }

        private static byte[] Echo(byte[] frame)
        {
            var reply = new byte[8];
            Array.Copy(frame, reply, 6);
            return reply;
        }

        private static byte[] Exception(byte slave, byte function, byte code)
        {
            return new byte[] { slave, (byte)(function | 0x80), code, 0, 0 };
        }

        private static ushort Word(byte[] frame, int offset)
        {
            return (ushort)(frame[offset] << 8 | frame[offset + 1]);
        }

        /// <summary>
        /// Fills the last two bytes with the CRC of the rest.
        /// </summary>
        private static byte[] WithCrc(byte[] frame)
        {
            ushort crc = Crc16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        private static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)(crc >> 1 ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
