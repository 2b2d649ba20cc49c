// Stands in for the STM32F10x USART boot loader of the SD2GARTENO24 device: Readout/Write Unprotect,
// global Erase, Write Memory and Read Memory on a 256 KB flash at 0x08000000 kept in memory.
using System;
using System.Collections.Generic;
using System.IO;

namespace DeviceStandIn
{
    internal class BootLoader
    {
        public const byte Sync = 0x7F;
        private const byte Ack = 0x79, Nack = 0x1F;
        private const uint FlashStart = 0x08000000;

        private enum State { Command, ReadAddress, ReadCount, WriteAddress, WriteData, Erase }

        private readonly byte[] _flash = new byte[0x40000];
        private readonly TextWriter _log;
        private State _state;
        private uint _address;

        public BootLoader(TextWriter log)
        {
            _log = log;
            Array.Fill(_flash, (byte)0xFF);
        }

        /// <summary>
        /// Answers the sync byte that switched the device into the boot loader.
        /// </summary>
        public void Start(Action<byte[]> send)
        {
            _state = State.Command;
            send(new[] { Ack });
        }

        /// <summary>
        /// Takes one step from the front of input; returns the bytes used, 0 while the step is
        /// incomplete, or -1 when the bytes are no boot-loader command.
        /// </summary>
        public int Consume(List<byte> input, Action<byte[]> send)
        {
            switch (_state)
            {
                case State.Command:
                    if (input[0] == Sync)
                    {
                        send(new[] { Ack });
                        return 1;
                    }
                    if (input.Count < 2) return 0;
                    // A pair whose second byte is not the complement of the first returns -1 with
                    // no reply, and so does an unknown command below; the STM32 boot loader sends
                    // NACK for both.
                    if (input[1] != (byte)~input[0]) return -1;
                    switch (input[0])
                    {
                        // Both only send two ACKs here. On the STM32, Readout Unprotect also
                        // erases the whole flash, and both commands end with a system reset.
                        case 0x92: // Readout Unprotect
                        case 0x73: // Write Unprotect
                            send(new[] { Ack, Ack });
                            break;
                        case 0x43: _state = State.Erase; send(new[] { Ack }); break;
                        case 0x11: _state = State.ReadAddress; send(new[] { Ack }); break;
                        case 0x31: _state = State.WriteAddress; send(new[] { Ack }); break;
                        default: return -1;
                    }
                    return 2;

                case State.ReadAddress:
                case State.WriteAddress:
                    if (input.Count < 5) return 0;
                    uint address = (uint)(input[0] << 24 | input[1] << 16 | input[2] << 8 | input[3]);
                    if (Xor(input, 0, 4) != input[4] || address < FlashStart || address >= FlashStart + _flash.Length)
                        return Reply(send, Nack, 5);
                    _address = address;
                    _state = _state == State.ReadAddress ? State.ReadCount : State.WriteData;
                    send(new[] { Ack });
                    return 5;

                case State.ReadCount:
                    if (input.Count < 2) return 0;
                    int count = input[0] + 1;
                    int offset = (int)(_address - FlashStart);
                    if (input[1] != (byte)~input[0] || offset + count > _flash.Length)
                        return Reply(send, Nack, 2);
                    var data = new byte[1 + count];
                    data[0] = Ack;
                    Array.Copy(_flash, offset, data, 1, count);
                    _state = State.Command;
                    send(data);
                    return 2;

                case State.WriteData:
                    int length = input[0] + 1;
                    if (input.Count < length + 2) return 0;
                    offset = (int)(_address - FlashStart);
                    if (Xor(input, 0, length + 1) != input[length + 1] || offset + length > _flash.Length)
                        return Reply(send, Nack, length + 2);
                    for (int i = 0; i < length; i++)
                        _flash[offset + i] = input[1 + i];
                    _log.WriteLine($"FLASH {_address:X8} {Convert.ToHexString(_flash, offset, length)}");
                    return Reply(send, Ack, length + 2);

                default: // Erase: only the global erase, 0xFF and its checksum 0x00
                    if (input.Count < 2) return 0;
                    if (input[0] != 0xFF || input[1] != 0x00)
                        return Reply(send, Nack, 2);
                    Array.Fill(_flash, (byte)0xFF);
                    _log.WriteLine("ERASE");
                    return Reply(send, Ack, 2);
            }
        }

        private int Reply(Action<byte[]> send, byte answer, int used)
        {
            _state = State.Command;
            send(new[] { answer });
            return used;
        }

        private static byte Xor(List<byte> input, int start, int count)
        {
            byte x = 0;
            for (int i = start; i < start + count; i++)
                x ^= input[i];
            return x;
        }
    }
}
