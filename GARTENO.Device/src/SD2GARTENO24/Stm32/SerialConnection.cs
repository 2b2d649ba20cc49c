/*
 * Runs request/response exchanges over a serial port. SendSerial writes a message, records how
 * many reply bytes to expect and arms a one-shot timer. The DataReceived handler then collects
 * bytes until that count is reached, publishes them as ReceivedFrame and raises Ready. If the
 * timer fires first, the last message is resent up to TimeoutCounterLimit times, and after that
 * Ready is raised with ComunicationTimeout set. Callers poll Ready and then read the other two.
 * The fields are shared between the caller, the port's event thread and the timer thread.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace GARTENO.Device.SD2GARTENO24.Stm32
{
    internal class SerialConnection
    {
        private SerialPort _SerialPort;
        private int _rxIndex;
        private int _byteToRead;
        private byte[] lastMessageSent;

        private int _sendCounter;
        /// <summary>
        /// Milliseconds to wait for a complete reply before the timeout callback runs.
        /// </summary>
        private int _timoutTimeLimit = 5000;
        private int _timeoutBeforeSendingMessage = 15;
        /// <summary>
        /// Number of resends allowed after timeouts; at the default 0, the first timeout ends the
        /// exchange.
        /// </summary>
        private int _timoutCounterLimit;

        /// <summary>
        /// Fixed 1024-byte receive buffer; each DataReceived event reads all pending bytes into it
        /// at _rxIndex.
        /// </summary>
        private byte[] _bufferRX = new byte[1024];

        private bool _ready;
        private bool _comunicationTimeout;

        Timer TimeOutTimer;

        private byte[] _dataReceivedBuffer;

        public bool Ready
        {
            get
            {
                return _ready;
            }
           
        }

        public bool ComunicationTimeout
        {
            get
            {
                return _comunicationTimeout;
            }
        }

        public int TimeoutTimeLimit
        {
            get
            {
                return _timoutTimeLimit;
            }
            set
            {
                _timoutTimeLimit = value;
            }
        }

        public int TimeoutBeforeSendingMessage
        {
            get
            {
                return _timeoutBeforeSendingMessage;
            }
            set
            {
                _timeoutBeforeSendingMessage = value;
            }
        }

        public int TimeoutCounterLimit
        {
            get
            {
                return _timoutCounterLimit;
            }
            set
            {
                _timoutCounterLimit = value;
            }
        }

        public byte[] ReceivedFrame
        {
            get { return _dataReceivedBuffer; }
        }

        public bool IsOpen
        {
            get
            {
                return _SerialPort.IsOpen;
            }
        }

        public string ComPort
        {
            get
            {
                return _SerialPort.PortName;
            }
        }

        public int BaudRate
        {
            get
            {
                return _SerialPort.BaudRate;
            }
            set
            {
                _SerialPort.BaudRate = value;
            }
        }

        public Parity Parity
        {
            get
            {
                return _SerialPort.Parity;
            }
            set
            {
                _SerialPort.Parity = value;
            }
        }


        public StopBits StopBit
        {
            get
            {
                return _SerialPort.StopBits;
            }
            set
            {
                _SerialPort.StopBits = value;
            }
        }

 

        

        public SerialConnection(string port, int baud, Parity parity, int dataBits, StopBits bits)
        {
           
            _SerialPort = new SerialPort(port, baud, parity, dataBits, bits);
            // Raise DataReceived as soon as one byte is waiting, so a reply is gathered piece by
            // piece.
            _SerialPort.ReceivedBytesThreshold = 1;
            _SerialPort.Handshake = Handshake.None;
            _SerialPort.DiscardNull = false;
            _SerialPort.WriteTimeout = 5000;
            _SerialPort.DataReceived += new SerialDataReceivedEventHandler(Connessione_DataReceived);

            // A due time and period of -1 leave the timer stopped until SendSerial arms it.
            TimeOutTimer = new Timer(ResponseTimeoutCallBack, null, -1, -1);
        }

        public SerialConnection(string port, int baud)
        {

            _SerialPort = new SerialPort(port, baud);
            _SerialPort.ReceivedBytesThreshold = 1;
            _SerialPort.Handshake = Handshake.None;
            _SerialPort.DiscardNull = false;
            _SerialPort.WriteTimeout = 5000;
            _SerialPort.DataReceived += new SerialDataReceivedEventHandler(Connessione_DataReceived);

            TimeOutTimer = new Timer(ResponseTimeoutCallBack, null, -1, -1);
        }

        public void OpenConnection()
        {
            if (!_SerialPort.IsOpen)
            {
                _SerialPort.Open();
            }
           

        }

        public void CloseConnection()
        {

            if (_SerialPort.IsOpen)
            {
                _SerialPort.Close();
            }


        }

        /// <summary>
        /// Runs on the port's event thread; any exception while reading is swallowed, so a failed
        /// read leaves the exchange to the timeout.
        /// </summary>
        private void Connessione_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                

                if(_SerialPort.BytesToRead > 0 )
                {
                    SaveData(_SerialPort.BytesToRead);
                }

            }
            catch
            {

            }

        }

        private void SaveData(int dati)
        {

            // Every byte reported as available is read, so more than _byteToRead can land in the
            // buffer; only the first _byteToRead bytes become the frame.
            if(_rxIndex < _byteToRead)
            {
                _SerialPort.Read(_bufferRX, _rxIndex, dati);
                _rxIndex += dati;
            }
          
           // The !_ready guard lets an exchange complete only once. The timer is stopped before
           // Ready is raised so that no resend follows a good reply.
           if(!_ready && _rxIndex >= _byteToRead)
            {
                

                this.TimeOutTimer.Change(-1, -1);
               
               _dataReceivedBuffer = new byte[_byteToRead];

                Array.Copy(_bufferRX, 0, _dataReceivedBuffer, 0, _byteToRead);

                _rxIndex = 0;
                _byteToRead = 0;
                _sendCounter = 0;
                _comunicationTimeout = false;
                _ready = true;

                


            }

           
        }

        /// <summary>
        /// Runs on a thread-pool thread. With TimeoutCounterLimit 2, a silent device receives the
        /// message three times in all before ComunicationTimeout is set. ReceivedFrame is an empty
        /// array during retries and after failure.
        /// </summary>
        private void ResponseTimeoutCallBack(object state)
        {

             this.TimeOutTimer.Change(-1, -1);
             _dataReceivedBuffer = new byte[0];

            if (_sendCounter < _timoutCounterLimit )
            {
                _sendCounter++;

                SendSerial(lastMessageSent, _byteToRead);
            }
            else
            {
                _rxIndex = 0;
                _byteToRead = 0;
                _sendCounter = 0;
                _comunicationTimeout = true;
                _ready = true;
            }
            

            

        }

        /// <summary>
        /// Starts one exchange and returns at once; true only means the message was written. A
        /// closed port or a write exception marks the exchange finished and timed out immediately.
        /// </summary>
        public bool SendSerial(byte[] message, int byteToRead)
        {
            //attende che il bus sia libero

             Thread.Sleep(_timeoutBeforeSendingMessage);

            try
            {
                if (_SerialPort.IsOpen)
                {
                    _ready = false;
                    _comunicationTimeout = false;
                    // inizializza il buffer di ricezione
                    _bufferRX.Initialize();
                    _dataReceivedBuffer = null;
                    _rxIndex = 0;
                    lastMessageSent = message;
                    _byteToRead = byteToRead;

                    // Leftover input from an earlier exchange is dropped so it isn't counted into
                    // this reply.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    _SerialPort.Write(message, 0, message.Length);

                    // One-shot: a due time with no period, re-armed only by a later send or
                    // resend.
                    this.TimeOutTimer.Change(_timoutTimeLimit, -1);
                    return true;
                }
                _ready = true;
                _comunicationTimeout = true;

                return false;
            }
            catch (Exception)
            {
                _ready = true;
                _comunicationTimeout = true;
                return false;
            }

        }

        /// <summary>
        /// Same as the overload above, but keeps whatever expected length remains from the previous
        /// exchange. After a completed or timed-out exchange that length is 0, so the first byte
        /// that arrives completes this one with an empty frame.
        /// </summary>
        public bool SendSerial(byte[] message)
        {
            //attende che il bus sia libero

            Thread.Sleep(_timeoutBeforeSendingMessage);

            try
            {
                if (_SerialPort.IsOpen)
                {
                    _ready = false;
                    _comunicationTimeout = false;
                    // inizializza il buffer di ricezione
                    _bufferRX.Initialize();
                    _dataReceivedBuffer = null;
                    _rxIndex = 0;
                    lastMessageSent = message;                    

                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    _SerialPort.Write(message, 0, message.Length);

                    this.TimeOutTimer.Change(_timoutTimeLimit, -1);
                    return true;
                }
                _ready = true;
                _comunicationTimeout = true;

                return false;
            }
            catch (Exception)
            {
                _ready = true;
                _comunicationTimeout = true;
                return false;
            }

        }
    }
}
