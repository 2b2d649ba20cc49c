// Stands in for the SD2GARTENO24 device: serves one end of a socat pseudo-terminal pair as the device's
// Modbus RTU slave and, after a lone 0x7F sync byte, as the STM32 USART boot loader.
//
//   socat -d -d pty,raw,echo=0,link=/tmp/garteno-standin pty,raw,echo=0,link=/tmp/garteno-device &
//   dotnet DeviceStandIn.dll --port /tmp/garteno-standin [--id WORD] [--log FILE]
//
// and the program is pointed at /tmp/garteno-device (GARTENO_FTDI_PORT=/tmp/garteno-device makes the FTDI
// stand-in report it as the adapter's port, for the auto-scan's port list and the firmware update).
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
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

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

            // socat has made the pseudo-terminal raw; its bytes are read as they come, on a thread of their own.
            var input = new FileStream(portName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 0);
            var output = new FileStream(portName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 0);
            var received = new BlockingCollection<byte[]>();
            new Thread(() =>
            {
                var buffer = new byte[4096];
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    received.Add(buffer.AsSpan(0, n).ToArray());
                received.CompleteAdding();
            }) { IsBackground = true }.Start();
            Action<byte[]> send = bytes =>
            {
                output.Write(bytes, 0, bytes.Length);
                output.Flush();
            };

            var modbus = new ModbusSlave(id, log);
            var boot = new BootLoader(log);
            bool inBoot = false;
            var pending = new List<byte>();

            Console.WriteLine($"ready on {portName}");

            while (!received.IsCompleted)
            {
                // After a pause the bytes waiting are all there is of their frame.
                bool idle = !received.TryTake(out byte[] chunk, IdleMs);
                if (!idle)
                    pending.AddRange(chunk);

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
            return 0;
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
