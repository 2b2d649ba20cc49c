// Stands in for the SD2GARTENO24 device: serves one serial port (e.g. one end of a socat pseudo-terminal
// pair) as the device's Modbus RTU slave and, after a lone 0x7F sync byte, as the STM32 USART boot loader.
//
//   DeviceStandIn --port PATH [--id WORD] [--log FILE]
//
// --id   identification word at register 0x0B3A (default 0xABCD; any other value makes connects fail)
// --log  appends one line per register write ("W address value", decimal), per flash erase ("ERASE")
//        and per flash write ("FLASH address hexbytes", hex)
//
// A pseudo-terminal ignores baud rate and parity, so every serial setting reaches it.
// Boot-loader mode starts on a 0x7F byte followed by a pause while the Modbus side is idle (the STM32
// sync byte); it ends when the next command bytes are no boot-loader command (the project, back in run
// mode, probes the device with Modbus again).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;

namespace DeviceStandIn
{
    internal static class Program
    {
        /// <summary>
        /// A Modbus frame comes in one piece; bytes left waiting this long are dropped, and a lone 0x7F
        /// this long is the boot-loader sync.
        /// </summary>
        private const int IdleMs = 100;

        private static int Main(string[] args)
        {
            string portName = null, logPath = null;
            ushort id = 0xABCD;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": portName = args[i + 1]; break;
                    case "--log": logPath = args[i + 1]; break;
                    case "--id": id = ParseWord(args[i + 1]); break;
                    default: return Usage();
                }
            }
            if (portName == null || args.Length % 2 != 0)
                return Usage();

            TextWriter log = logPath == null ? TextWriter.Null
                : new StreamWriter(new FileStream(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };

            var port = new SerialPort(portName) { ReadTimeout = 10 };
            port.Open();
            Action<byte[]> send = bytes => port.Write(bytes, 0, bytes.Length);

            var modbus = new ModbusSlave(id, log);
            var boot = new BootLoader(log);
            bool inBoot = false;
            var pending = new List<byte>();
            var sinceLastByte = Stopwatch.StartNew();

            Console.WriteLine($"ready on {portName}");

            while (true)
            {
                int b;
                try { b = port.ReadByte(); }
                catch (TimeoutException) { b = -1; }

                if (b >= 0)
                {
                    pending.Add((byte)b);
                    sinceLastByte.Restart();
                }
                bool idle = b < 0 && sinceLastByte.ElapsedMilliseconds >= IdleMs;

                while (pending.Count > 0)
                {
                    int used;
                    if (inBoot)
                    {
                        used = boot.Consume(pending, send);
                        if (used < 0)
                        {
                            inBoot = false;
                            continue;
                        }
                    }
                    else if (idle && pending.Count == 1 && pending[0] == BootLoader.Sync)
                    {
                        inBoot = true;
                        boot.Start(send);
                        used = 1;
                    }
                    else
                    {
                        used = modbus.Consume(pending, send);
                    }

                    if (used == 0) break;
                    pending.RemoveRange(0, used);
                }

                if (idle && !inBoot)
                    pending.Clear();
            }
        }

        private static ushort ParseWord(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ushort.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : ushort.Parse(text, CultureInfo.InvariantCulture);
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: DeviceStandIn --port PATH [--id WORD] [--log FILE]");
            return 2;
        }
    }
}
