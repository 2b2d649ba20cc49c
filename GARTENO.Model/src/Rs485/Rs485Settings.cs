/*
 * Holds change-tracked serial link settings, with each setter going through SetProperty from the
 * base class. The constructor fills in defaults through the Reset extension and then clears the
 * change flag, so a fresh object starts with the flag cleared.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Utils;

namespace GARTENO.Model.Rs485
{
    public class Rs485Settings : ChangesTrackerBase, IRs485Settings
    {
        private string _comPort;
        private int _modbusAddress;
        private BaudRates _baudRate;
        private DataLengths _dataLength;
        private Parities _parity;
        private StopBits _stopBit;

        public string ComPort
        {
            get { return _comPort; }
            set { SetProperty(ref _comPort, value); }
        }

        public int ModbusAddress
        {
            get { return _modbusAddress; }
            set { SetProperty(ref _modbusAddress, value); }
        }

        public BaudRates BaudRate
        {
            get { return _baudRate; }
            set { SetProperty(ref _baudRate, value); }
        }

        public DataLengths DataLength
        {
            get { return _dataLength; }
            set { SetProperty(ref _dataLength, value); }
        }

        public Parities Parity
        {
            get { return _parity; }
            set { SetProperty(ref _parity, value); }
        }

        public StopBits StopBit
        {
            get { return _stopBit; }
            set { SetProperty(ref _stopBit, value); }
        }

        public Rs485Settings()
        {
            // Use extension to reset all fields.
            this.Reset();

            // Runs after Reset so that the assignments Reset makes through the tracked setters do
            // not leave the new object flagged as changed.
            ResetChangesFlag();
        }

        /// <summary>
        /// Holds the defaults read by Reset, except the baud rate, which Reset takes from its own
        /// parameter. Neither UsbBaudRate nor Rs485BaudRate is read there.
        /// </summary>
        public static class DefaultValues
        {
            /// <summary>
            /// Null, so a reset leaves no port selected.
            /// </summary>
            public const string ComPort = null;
            public const int ModbusAddress = 1;
            public const BaudRates UsbBaudRate = BaudRates._115200;
            public const BaudRates Rs485BaudRate = BaudRates._9600;
            public const DataLengths DataLength = DataLengths.EightBits;
            public const Parities Parity = Parities.None;
            public const StopBits StopBit = StopBits.One;
        }
    }
}
