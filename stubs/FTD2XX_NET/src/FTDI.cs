// Stands in for FTDI's D2XX driver wrapper (FTD2XX_NET.FTDI). It knows one adapter, described as
// "SD2GARTENO24", whose virtual serial port is named by the environment variable GARTENO_FTDI_PORT
// (e.g. a pseudo-terminal path); with the variable unset there is no adapter. Line settings and the
// CBUS bit-bang / RTS lines that hold the board in reset and drive BOOT0 have nothing to act on behind
// a pseudo-terminal (the device stand-in enters its boot loader on the sync byte), so they only need
// the adapter open.
using System;

namespace FTD2XX_NET
{
    public class FTDI
    {
        /// <summary>Names the serial port of the stand-in adapter.</summary>
        public const string PortVariable = "GARTENO_FTDI_PORT";

        private const string AdapterSerialNumber = "GARTENO0";
        private const string AdapterDescription = "SD2GARTENO24";

        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber { get; internal set; }
            public string Description { get; internal set; }
        }

        public class FT_BIT_MODES
        {
            public const byte FT_BIT_MODE_CBUS_BITBANG = 0x20;
        }

        public class FT_STOP_BITS
        {
            public const byte FT_STOP_BITS_1 = 0;
            public const byte FT_STOP_BITS_2 = 2;
        }

        public class FT_PARITY
        {
            public const byte FT_PARITY_NONE = 0;
            public const byte FT_PARITY_ODD = 1;
            public const byte FT_PARITY_EVEN = 2;
            public const byte FT_PARITY_MARK = 3;
            public const byte FT_PARITY_SPACE = 4;
        }

        private string _openPort;

        private static string AdapterPort
        {
            get { return Environment.GetEnvironmentVariable(PortVariable); }
        }

        public bool IsOpen
        {
            get { return _openPort != null; }
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = string.IsNullOrEmpty(AdapterPort) ? 0u : 1u;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            if (string.IsNullOrEmpty(AdapterPort))
                return FT_STATUS.FT_DEVICE_NOT_FOUND;

            if (devicelist.Length > 0)
                devicelist[0] = new FT_DEVICE_INFO_NODE { SerialNumber = AdapterSerialNumber, Description = AdapterDescription };
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            if (string.IsNullOrEmpty(AdapterPort) || serialnumber != AdapterSerialNumber)
                return FT_STATUS.FT_DEVICE_NOT_FOUND;

            _openPort = AdapterPort;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            _openPort = null;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetCOMPort(out string ComPortName)
        {
            ComPortName = _openPort ?? string.Empty;
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetBaudRate(uint BaudRate)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetBitMode(byte Mask, byte BitMode)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetRTS(bool Enable)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
