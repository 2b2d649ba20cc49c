/*
 * Wraps a SerialPort for request and reply exchanges that callers poll. SendSerial writes a frame,
 * records the expected reply length and arms a one-shot timer. DataReceived events collect bytes
 * in _bufferRX until that length is reached, then copy them to ReceivedFrame and set Ready. If the
 * timer fires first, the last frame is resent up to TimeoutCounterLimit times, after which Ready
 * and ComunicationTimeout are both set. The flags are shared between the caller's thread, the
 * port's event thread and the timer's thread, and each new send resets them.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace GARTENO.Device.SD2GARTENO24.STM32F10xxx_Programming
{
    internal class SerialConnection
    {
        private SerialPort _SerialPort;

        /// <summary>
        /// Holds the reply as it arrives; _rxIndex is the next write position and _byteToRead the
        /// reply length awaited, 0 when nothing is pending.
        /// </summary>
        private byte[] _bufferRX = new byte[1024];
        private int _rxIndex=0;
        private int _byteToRead = 0;

        /// <summary>
        /// Kept so the timer callback can resend the same frame; _sendCounter counts those resends.
        /// </summary>
        private byte[] lastMessageSent;
        private int _sendCounter = 0;

        /// <summary>
        /// Milliseconds to wait for a full reply on each attempt.
        /// </summary>
        private int _timoutTimeLimit = 5000;
        /// <summary>
        /// Resends allowed after a timeout; with the default 0 the first expiry ends the exchange.
        /// With a limit of 2 and 5000 ms, expiries at counts 0 and 1 resend and the third gives up:
        /// three sends over about 15 s.
        /// </summary>
        private int _timoutCounterLimit = 0;
        /// <summary>
        /// Milliseconds slept before every send, resends included.
        /// </summary>
        private int _timeoutBeforeSendingMessage = 15;

        /// <summary>
        /// _ready is false while a reply is pending and true once it is complete, timed out or the
        /// send failed; _comunicationTimeout separates the last two from success.
        /// </summary>
        private bool _ready = false;
        private bool _comunicationTimeout = false;

        private System.Threading.Timer TimeOutTimer;
        /// <summary>
        /// null while waiting, an empty array after any timer expiry, and a copy of exactly the
        /// expected bytes on success.
        /// </summary>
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
            get
            {
                return _dataReceivedBuffer;
            }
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
            // A threshold of 1 raises DataReceived as soon as any byte arrives, so partial replies
            // are collected piece by piece.
            _SerialPort.ReceivedBytesThreshold = 1;
            _SerialPort.Handshake = Handshake.None;
            _SerialPort.DiscardNull = false;
            // Write blocks for at most 5000 ms; a write timeout exception is caught in SendSerial
            // and reported as a communication timeout.
            _SerialPort.WriteTimeout = 5000;
            _SerialPort.DataReceived += Connessione_DataReceived;
            // The timer is created disabled (due time -1) and armed only by SendSerial.
            TimeOutTimer = new System.Threading.Timer(ResponseTimeoutCallBack, null, -1, -1);
        }

        /// <summary>
        /// Same setup as above; parity, data bits and stop bits keep SerialPort's defaults.
        /// </summary>
        public SerialConnection(string port, int baud)
        {
            _SerialPort = new SerialPort(port, baud);
            _SerialPort.ReceivedBytesThreshold = 1;
            _SerialPort.Handshake = Handshake.None;
            _SerialPort.DiscardNull = false;
            _SerialPort.WriteTimeout = 5000;
            _SerialPort.DataReceived += Connessione_DataReceived;
            TimeOutTimer = new System.Threading.Timer(ResponseTimeoutCallBack, null, -1, -1);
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
            if(_SerialPort.IsOpen)
            {
                _SerialPort.Close();
            }
        }

        /// <summary>
        /// Runs on the port's event thread; any exception is swallowed, so a failed read leaves the
        /// exchange to end by the timer.
        /// </summary>
        private void Connessione_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (_SerialPort.BytesToRead > 0)
                {
                    SaveData(_SerialPort.BytesToRead);
                }
            }
            catch { }
        }

        /// <summary>
        /// dati is the count of bytes available; they are read at _rxIndex only while the reply is
        /// incomplete.
        /// </summary>
        private void SaveData(int dati)
        {
            if (_rxIndex < _byteToRead)
            {
                // All available bytes are read, not trimmed to the expected length, so _rxIndex
                // may pass _byteToRead; only the first _byteToRead bytes are copied out below.
                _SerialPort.Read(_bufferRX, _rxIndex, dati);
                _rxIndex += dati;
            }
            // When _byteToRead is 0 this is true at once, so Ready is set with an empty frame and
            // the arrived bytes stay unread in the port.
            if (_rxIndex >= _byteToRead)
            {
                //stop timeout timer
                TimeOutTimer.Change(-1, -1);

                // Copies exactly the expected bytes into a new array, then clears the counters and
                // sets Ready last, after the frame is in place for pollers.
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
        /// Runs on a thread-pool thread when a reply is not complete within TimeoutTimeLimit.
        /// </summary>
        private void ResponseTimeoutCallBack(object state)
        {
            //stop timeout timer
            TimeOutTimer.Change(-1, -1);

            // ReceivedFrame becomes empty on every expiry, including ones followed by a resend.
            _dataReceivedBuffer = new byte[0];

            //timeout expired before receiving whole trama
            if (_sendCounter < _timoutCounterLimit)
            {
                // The resend passes the same expected length, and SendSerial resets the receive
                // position and rearms the timer for the next attempt.
                _sendCounter++;
                SendSerial(lastMessageSent, _byteToRead);
            }
            //stop trying after counter limit
            else
            {
                // Giving up: counters are cleared, and Ready together with ComunicationTimeout
                // tells pollers the exchange failed.
                _rxIndex = 0;
                _byteToRead = 0;
                _sendCounter = 0;
                _comunicationTimeout = true;
                _ready = true;
            }
        }

        /// <summary>
        /// Send message through serial port
        /// </summary>
        /// <param name="message">Message bytes</param>
        /// <param name="byteToRead">Size of answer</param>
        /// <returns>True if SerialPort is open</returns>
        public bool SendSerial(byte[] message, int byteToRead)
        {
            // Sleeps on the calling thread, which for resends is the timer's thread.
            System.Threading.Thread.Sleep(_timeoutBeforeSendingMessage);
            try
            {
                if (_SerialPort.IsOpen)
                {
                    _ready = false;
                    _comunicationTimeout = false;
                    _bufferRX.Initialize();
                    _dataReceivedBuffer = null;
                    _rxIndex = 0;
                    lastMessageSent = message;

                    // Set before the write so bytes arriving right after it are counted against
                    // the right length.
                    _byteToRead = byteToRead;

                    // Discarding first keeps leftover bytes from an earlier exchange out of this
                    // reply.
                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    _SerialPort.Write(message, 0, message.Length);

                    //change timeout timer to trigger callback
                    TimeOutTimer.Change(_timoutTimeLimit, -1);

                    return true;
                }
                else
                {
                    // With the port closed, Ready and ComunicationTimeout are set at once so a
                    // poller does not wait for a reply that was never requested.
                    _ready = true;
                    _comunicationTimeout = true;
                    return false;
                }
            }
            catch (Exception)
            {
                // Exceptions, such as a write timeout, end the exchange the same way as a closed
                // port.
                _ready = true;
                _comunicationTimeout = true;
                return false;
            }
        }

        /// <summary>
        /// Send message through serial port
        /// </summary>
        /// <param name="message">Message bytes</param>
        /// <returns>True if SerialPort is open</returns>
        public bool SendSerial(byte[] message)
        {
            // Unlike the overload above, this one leaves _byteToRead unchanged; after a completed
            // exchange it is 0, so the first DataReceived marks Ready with an empty frame.
            System.Threading.Thread.Sleep(_timeoutBeforeSendingMessage);
            try
            {
                if (_SerialPort.IsOpen)
                {
                    _ready = false;
                    _comunicationTimeout = false;
                    _bufferRX.Initialize();
                    _dataReceivedBuffer = null;
                    _rxIndex = 0;
                    lastMessageSent = message;

                    _SerialPort.DiscardInBuffer();
                    _SerialPort.DiscardOutBuffer();
                    _SerialPort.Write(message, 0, message.Length);

                    //change timeout timer to trigger callback
                    TimeOutTimer.Change(_timoutTimeLimit, -1);

                    return true;
                }
                else
                {
                    _ready = true;
                    _comunicationTimeout = true;
                    return false;
                }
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
