using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using FTD2XX_NET;

namespace GARTENO.Tests.Device
{
    /// <summary>
    /// Starts, for one test class, three socat pseudo-terminal pairs: one served by the device stand-in,
    /// one by a stand-in with a wrong identification word, one with nothing behind it. The FTDI
    /// stand-in's adapter is the first pair's port.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        private readonly List<Process> _processes = new List<Process>();
        private readonly string _dir;

        public string DevicePort { get; }
        public string WrongDevicePort { get; }
        public string SilentPort { get; }
        public string DeviceLog { get; }

        public StandInFixture()
        {
            _dir = Path.Combine(Path.GetTempPath(), "garteno-device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            DeviceLog = Path.Combine(_dir, "device.log");
            try
            {
                DevicePort = StartPtyPair("device");
                WrongDevicePort = StartPtyPair("wrong");
                SilentPort = StartPtyPair("silent");
                StartStandIn("device", "--log", DeviceLog);
                StartStandIn("wrong", "--id", "0x1234");
            }
            catch
            {
                Dispose();
                throw;
            }
            Environment.SetEnvironmentVariable(FTDI.PortVariable, DevicePort);
        }

        /// <summary>
        /// Lines the device stand-in has logged so far (register writes, flash erase and writes).
        /// </summary>
        public string[] LogLines()
        {
            using (var stream = new FileStream(DeviceLog, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Returns the project's end of a new pair; the stand-in's end is name + "-standin".
        /// </summary>
        private string StartPtyPair(string name)
        {
            string standIn = Path.Combine(_dir, name + "-standin"), project = Path.Combine(_dir, name);
            Start("socat", $"-d -d pty,raw,echo=0,link={standIn} pty,raw,echo=0,link={project}");
            var watch = Stopwatch.StartNew();
            while (!(File.Exists(standIn) && File.Exists(project)))
            {
                if (watch.ElapsedMilliseconds > 10000)
                    throw new InvalidOperationException("socat made no pseudo-terminals");
                Thread.Sleep(20);
            }
            return project;
        }

        private void StartStandIn(string name, params string[] options)
        {
            string dll = Path.Combine(AppContext.BaseDirectory, "DeviceStandIn.dll");
            var process = Start(DotnetHost(), $"\"{dll}\" --port {Path.Combine(_dir, name + "-standin")} {string.Join(" ", options)}");
            // The stand-in writes one line once its port is open.
            var line = process.StandardOutput.ReadLineAsync();
            if (!line.Wait(30000) || line.Result == null || !line.Result.StartsWith("ready"))
                throw new InvalidOperationException("the device stand-in did not start: " + process.StandardError.ReadToEnd());
            WaitForAnswer(Path.Combine(_dir, name));
        }

        /// <summary>
        /// Reads the identification word once with a long timeout, so that the first request of a test,
        /// which the project waits 100 ms for, does not also pay for both programs' first run through
        /// their serial code.
        /// </summary>
        private static void WaitForAnswer(string port)
        {
            using (var serial = new SerialPort(port) { ReadTimeout = 10000 })
            {
                serial.Open();
                byte[] request = { 0x01, 0x03, 0x0B, 0x3A, 0x00, 0x01, 0xA6, 0x23 };
                serial.Write(request, 0, request.Length);
                var reply = new byte[7];
                for (int read = 0; read < reply.Length;)
                    read += serial.Read(reply, read, reply.Length - read);
            }
        }

        private Process Start(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            });
            _processes.Add(process);
            return process;
        }

        private static string DotnetHost()
        {
            string current = Environment.ProcessPath;
            if (current != null && Path.GetFileNameWithoutExtension(current) == "dotnet")
                return current;
            return Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(FTDI.PortVariable, null);
            // Stand-ins first, then their socat pairs.
            for (int i = _processes.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (!_processes[i].HasExited)
                    {
                        _processes[i].Kill();
                        _processes[i].WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException) { }
                _processes[i].Dispose();
            }
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }
    }
}
