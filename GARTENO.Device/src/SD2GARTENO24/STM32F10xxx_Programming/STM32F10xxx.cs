/*
 * Drives a microcontroller's serial bootloader over one SerialConnection, which the constructor
 * opens. Command bytes are sent with their complement, data frames with an XOR checksum, and each
 * reply is checked against the ACK and NACK codes. Every exchange follows the same steps: CheckSum
 * builds the frame, SendSerial sends it with the number of reply bytes expected, Ready is polled
 * in 1 ms sleeps, then either ComunicationTimeout or ReceivedFrame is read and SendCommand_Outcome
 * records the result behind Outcome. ConvertFromINTEL_hex loads an image into ByteMap and
 * StartAddress. WriteMemory_Procedure writes a buffer in chunks and ReadEntireMemory_Procedure
 * reads it back and compares it, both reporting progress through DeviceHelper.SendFeedback.
 */
namespace GARTENO.Device.SD2GARTENO24.STM32F10xxx_Programming 
{
    using System;
    using System.Linq;
    using System.IO;
    using GARTENO.Device.Messages;

    /// <summary>
    /// One instance owns one open port and one outcome field for the whole session, from
    /// construction until CloseConnection.
    /// </summary>
    internal class STM32F10xxx 
    {
        // Componenti privati
        private const int MAX_BYTES_TO_WRITE = 256;
        /// <summary>
        /// Checked by ReadMemory_Command and CyclesNumberToDo as a fixed bound, whatever
        /// ReadSegment or WriteSegment hold.
        /// </summary>
        private const int MAX_BYTES_TO_READ = 256;// Max lunghezza del pacchetto di lettura in memoria
        /// <summary>
        /// Chunk size used by ReadEntireMemory_Procedure; ReadMemory_Command returns false for any
        /// count above 256, so useful values are 1 to 256.
        /// </summary>
        private int _max_bytes_to_read = MAX_BYTES_TO_READ;
        /// <summary>
        /// Chunk size used by WriteMemory_Procedure; each chunk's length travels in one byte as
        /// n-1, so values from 1 to 256 fit.
        /// </summary>
        private int _max_bytes_to_write = MAX_BYTES_TO_WRITE;
        private SerialConnection _Myconnection;
        private byte[] _firmwareToMicro;
        /// <summary>
        /// Reset to NOTVALID at the start of every exchange and then set to TIMEOUT, ACK or NACK,
        /// so Outcome describes only the most recent step.
        /// </summary>
        private CommunicationOutcome _esitoMicro = CommunicationOutcome.NOTVALID;
        /// <summary>
        /// Stays -1 until ConvertFromINTEL_hex succeeds or the setter is used.
        /// </summary>
        private int _startAddress = -1;
        /// <summary>
        /// Shared by both procedures and never reset, so feedback is sent only when a percentage
        /// differs from the last one sent, even across calls.
        /// </summary>
        private int lastPercentage;

        // Tipi d'esito del microcontrollore
        public enum CommunicationOutcome : int
        {
            /// <summary>
            /// ACK and NACK are compared, as bytes, with the reply; TIMEOUT and NOTVALID are never
            /// matched against received bytes and are set only by this class.
            /// </summary>
            ACK = 121,
            NACK = 31,
            TIMEOUT = 0,
            NOTVALID = -1
        }

        // Inizializzazione attributi
        public int StartAddress
        {
            get { return _startAddress; }
            set { _startAddress = value; }
        }
        /// <summary>
        /// Returns the loaded array itself, or null before any hex file has loaded.
        /// </summary>
        public byte[] ByteMap
        {
            get { return _firmwareToMicro; }
        }
        public int WriteSegment
        {
            get { return _max_bytes_to_write; }
            set { _max_bytes_to_write = value; }
        }
        public int ReadSegment
        {
            get { return _max_bytes_to_read; }
            set { _max_bytes_to_read = value; }
        }
        /// <summary>
        /// Result of the last exchange, so callers can tell a timeout from a NACK or from a verify
        /// mismatch after a method returns false.
        /// </summary>
        public CommunicationOutcome Outcome
        {
            get { return _esitoMicro; }
        }

        // Costruttore
        public STM32F10xxx(string port, int baud, System.IO.Ports.Parity parity, 
                           System.IO.Ports.StopBits bits, int delay = 5)
            : this(port, baud, parity, 8, bits, delay)
        { 
            // Stessa definizione richiama quella dotata di dati lunghi un byte
        }

        // Costruttore secondario
        public STM32F10xxx(string port, int baud, System.IO.Ports.Parity parity,
                           int dataBits, System.IO.Ports.StopBits bits, int delay = 5)
        { 
            // Inizializzo l'oggetto per la comunicazione
            _Myconnection = new SerialConnection(port, baud, parity, dataBits, bits);

            // Imposto il ritardo di attivazione e l'orario massimo di trasmissione in timeout
            _Myconnection.TimeoutBeforeSendingMessage = delay;
            _Myconnection.TimeoutTimeLimit = 5 * 1000; // dunque 5s
            _Myconnection.TimeoutCounterLimit = 3; // Numero di possibili rinvii per timeout

            // The port is opened while the instance is built, so it can send commands at once and
            // must be released with CloseConnection.
            _Myconnection.OpenConnection();

            // Ripulisce le variabili
            _max_bytes_to_read = MAX_BYTES_TO_READ;
            _max_bytes_to_write = MAX_BYTES_TO_WRITE;
        }

        #region COMANDI DI BASE

        /// <summary>
        /// Metodo di procedura
        /// </summary>
        /// <returns></returns>
        public bool Boot()
        {
            bool resultFlag = false;
            // 0x7F is the one command CheckSum leaves without a complement byte, so this sends a
            // single byte and waits for a single reply byte.
            byte[] data = new byte[] { 0x7F };
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            data = CheckSum(data, true);

            _Myconnection.SendSerial(data, 1);
            // Blocks the calling thread until the connection reports Ready; nothing else ends this
            // wait.
            while (_Myconnection.Ready == false) 
                System.Threading.Thread.Sleep(1);

            // A timeout is checked before the frame is read, so ReceivedFrame is only examined
            // when a reply arrived.
            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (SendCommand_Outcome(receivedLine, 1))
                    resultFlag = true;
                else
                    resultFlag = false;
            }
            return resultFlag;
        }

        public bool WriteUnprotect_Command()
        {
            bool resultFlag = false;
            // CheckSum turns this into the two-byte frame [0x73, 0x8C].
            byte[] data = new byte[] { 0x73 };
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            data = CheckSum(data, true);

            // Two reply bytes are expected, and checkNumber 2 makes success require ACK in both
            // the first and the last byte.
            _Myconnection.SendSerial(data, 2);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 2))
                    resultFlag = false;
                else
                    resultFlag = true;
            }
            return resultFlag;
        }

        public bool ReadoutUnprotect_Command()
        {
            bool resultFlag = false;
            // CheckSum turns this into [0x92, 0x6D]; the reply is handled like
            // WriteUnprotect_Command's, two bytes both ACK.
            byte[] data = new byte[] { 0x92 };
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            data = CheckSum(data, true);

            _Myconnection.SendSerial(data, 2);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 2))
                    resultFlag = false;
                else
                    resultFlag = true;
            }
            return resultFlag;
        }
        
        /// <summary>
        /// Inviare il byte su cui eseguirne il controllo
        /// </summary>
        /// <param name="pageToErase"></param>
        /// <returns></returns>
        public bool EraseMemory_Command(byte pageToErase)
        {
            bool resultFlag = false;
            // Two-stage exchange: the command frame [0x43, 0xBC] must be acknowledged before the
            // page byte is sent, and either stage can end the method with false.
            byte[] data = new byte[] { 0x43 };
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            data = CheckSum(data, true);

            _Myconnection.SendSerial(data, 1);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 1))
                    resultFlag = false;
                else
                {
                    // Controlli arbitrari e impostazione nuovo valore
                    if (pageToErase > 255)
                        pageToErase = 255;

                    // A one-byte data frame gets its complement as checksum, so page 5 is sent as
                    // [0x05, 0xFA].
                    byte[] pageToEraseConvert = new byte[] { pageToErase };

                    // Aggiunge il checksum e invia
                    pageToEraseConvert = CheckSum(pageToEraseConvert, false);
                    _Myconnection.SendSerial(pageToEraseConvert, 1);
                    while (_Myconnection.Ready == false)
                        System.Threading.Thread.Sleep(1);
                    if (_Myconnection.ComunicationTimeout)
                    {
                        _esitoMicro = CommunicationOutcome.TIMEOUT;
                        resultFlag = false;
                    }
                    else
                    {
                        receivedLine = _Myconnection.ReceivedFrame;
                        // The reply to the page byte alone decides the result; the first ACK only
                        // allowed this stage to start.
                        if (!SendCommand_Outcome(receivedLine, 1))
                            resultFlag = false;
                        else
                            resultFlag = true;
                    }
                    
                }
            }
            return resultFlag;
        }

        /// <summary>
        /// Legge dalla memoria il numero di byte indicato a partire dall'indirizzo dato
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="readLine"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public bool ReadMemory_Command(int startAddress, ref byte[] readLine, int bytes)
        {
            bool resultFlag = false;
            byte[] data = new byte[] { 0x11 };
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            // Counts from 1 to 256 are accepted; 0 passes this check but Convert.ToByte(-1) below
            // throws OverflowException.
            if (bytes > MAX_BYTES_TO_READ)
                return false;

            // Comando
            data = CheckSum(data, true);
            // First stage sends [0x11, 0xEE] and expects one acknowledgement byte.
            _Myconnection.SendSerial(data, 1);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);
            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                // Analizza l'esito
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 1))
                    resultFlag = false;
                else
                {
                    // Start Address
                    byte[] startAddressBuffer = ToByteArray(startAddress);
                    // The address goes out as four bytes plus their XOR, so 0x08000000 becomes
                    // [0x08, 0x00, 0x00, 0x00, 0x08].
                    startAddressBuffer = CheckSum(startAddressBuffer, false);

                    _Myconnection.SendSerial(startAddressBuffer, 1);
                    while (_Myconnection.Ready == false)
                        System.Threading.Thread.Sleep(1);
                    if (_Myconnection.ComunicationTimeout)
                    {
                        _esitoMicro = CommunicationOutcome.TIMEOUT;
                        resultFlag = false;
                    }
                    else
                    {
                        // Analizza l'esito
                        receivedLine = _Myconnection.ReceivedFrame;
                        if (!SendCommand_Outcome(receivedLine, 1))
                            resultFlag = false;
                        else
                        {
                            // Seconda fase della procedura, con numero di byte N-1
                            byte[] num_bytes = new byte[1];
                            // The count is sent as n-1: reading 256 bytes sends 0xFF, whose
                            // one-byte checksum is 0x00.
                            num_bytes[0] = Convert.ToByte(bytes - 1);

                            num_bytes = CheckSum(num_bytes, false);
                            // Aspettati 1 + bytes di risposta (ack+dati)
                            _Myconnection.SendSerial(num_bytes, 1 + bytes);
                            while (_Myconnection.Ready == false)
                                System.Threading.Thread.Sleep(1);
                            if (_Myconnection.ComunicationTimeout)
                            {
                                _esitoMicro = CommunicationOutcome.TIMEOUT;
                                resultFlag = false;
                            }
                            else
                            {
                                receivedLine = _Myconnection.ReceivedFrame;
                                // Only the first byte of the reply is checked for ACK; the
                                // remaining bytes are the memory contents.
                                if (!SendCommand_Outcome(receivedLine, 1))
                                    resultFlag = false;
                                else
                                {
                                    // The leading ACK is stripped; the data length follows the
                                    // received frame, not the requested count, so a short frame
                                    // still reaches the caller's comparison. readLine is assigned
                                    // only on success and otherwise keeps its previous value.
                                    byte[] data_read = new byte[receivedLine.Length - 1];
                                    Array.Copy(receivedLine, 1, data_read, 0, receivedLine.Length - 1);
                                    readLine = data_read;
                                    resultFlag = true;
                                }
                            }
                        }
                    }
                }
            }
            return resultFlag;
        }

        /// <summary>
        /// Scrive il buffer in memoria a partire dall'indirizzo indicato
        /// </summary>
        /// <param name="bufferToSend"></param>
        /// <returns></returns>
        public bool WriteMemory_Procedure(byte[] bufferToSend, int startAddress, int refId, bool readActive)
        {
            bool resultFlag = false;
            byte[] startAddressBuffer = null;
            byte[] dataBuffer = null;
            int bytesToSend = 0;
            int bytesIndex = 0;
            int cycles = 0;
            // Share of the 0 to 100 progress scale given to writing; with readActive, writing
            // stops at 50 so verification can report 50 to 100.
            int writeArea = 100;
            if (readActive)
                writeArea = 50;


            // Number of chunks, rounded up: 1000 bytes in 256-byte segments give 4. With an empty
            // buffer this is 0 and the progress division below throws DivideByZeroException.
            int cyclesToDo = CyclesNumberToDo(bufferToSend.Length, _max_bytes_to_write);
            // Each chunk is a full three-step exchange: write command, start address, then
            // length-prefixed data. Any failure returns at once, leaving earlier chunks written
            // and sending no further feedback.
            do
            {
                // Apri il controllo della procedura, scrivendo il firmware
                if (!StartMemoryWriting_SubCommand())
                {
                    resultFlag = false;
                    return false;
                }

                // Invia l'indirizzo di partenza
                startAddressBuffer = ToByteArray(startAddress);

                if (!SendStartAddress_SubCommand(startAddressBuffer))
                {
                    resultFlag = false;
                    return false;
                }

                // Scrivi partendo dall'indirizzo di partenza
                bytesToSend = Math.Min((bufferToSend.Length - bytesIndex), _max_bytes_to_write);
                dataBuffer = new byte[bytesToSend + 1];
                // Length byte n-1 comes first, so a 232-byte chunk starts with 231;
                // SendByteToWrite_SubCommand appends the checksum.
                dataBuffer[0] = (byte)(bytesToSend - 1);
                for (int index = 0; index < bytesToSend; index++)
                    dataBuffer[index + 1] = bufferToSend[bytesIndex + index];

                if (!SendByteToWrite_SubCommand(dataBuffer))
                {
                    resultFlag = false;
                    return false;
                }

                // Anticipa al prossimo se non si sono verificati errori
                bytesIndex += bytesToSend;
                // Address and source index advance together, so each chunk lands right after the
                // previous one.
                startAddress += bytesToSend;
                cycles++;

                // Ripulisci le variabili
                bytesToSend = 0;
                startAddressBuffer = null;
                dataBuffer = null;
                resultFlag = true;

                // Integer progress: with 4 chunks and readActive it gives 12, 25, 37 and 50;
                // without it, 25, 50, 75 and 100.
                int percentage = writeArea * cycles / cyclesToDo;
                // Skips feedback when the value equals the last one sent, including a value left
                // by an earlier procedure call.
                if (lastPercentage != percentage) 
                {
                    DeviceHelper.SendFeedback(refId,
                        FeedbackMessage.States.Feedback, (byte)percentage);
                }
                lastPercentage = percentage;

            } while (resultFlag && cycles < cyclesToDo);

            return resultFlag;
        }

        /// <summary>
        /// Verifica la memoria flash del microcontrollore confrontandola con il buffer atteso
        /// </summary>
        /// <param name="dataBuffer"></param>
        /// <param name="startAddress"></param>
        /// <returns></returns>
        public bool ReadEntireMemory_Procedure(byte[] dataBuffer, int startAddress, int refId)
        {
            bool resultFlag = false;
            int cycles = 0;
            int bytesNumberRead = 0;
            int bytesIndex = 0;
            byte[] received = null;
            byte[] partialControl = null;
            // Alla terzo tranciamento annulla la verifica
            int cutOff = 0;
            // Limit on consecutive failed reads of the same chunk; the counter is reset after
            // every good chunk.
            int maxCutOff = 3;

            // Rounded-up chunk count over ReadSegment, the same way WriteMemory_Procedure counts
            // its chunks.
            int cyclesToDo = CyclesNumberToDo(dataBuffer.Length, _max_bytes_to_read);
            do
            {
                _esitoMicro = CommunicationOutcome.NOTVALID;
                bytesNumberRead = Math.Min(dataBuffer.Length - bytesIndex, _max_bytes_to_read);
                partialControl = new byte[bytesNumberRead];
                // Expected slice of the image, matched by offset with the address being read.
                Array.Copy(dataBuffer, bytesIndex, partialControl, 0, bytesNumberRead);

                // A failed read retries the same chunk at the same address; received is only
                // compared after a successful read.
                if (ReadMemory_Command(startAddress, ref received, bytesNumberRead))
                {
                    // A content mismatch ends the loop at once with no retry; Outcome is set to
                    // NOTVALID, separating it from TIMEOUT or NACK left by failed reads.
                    if (!BufferEquals(received, partialControl))
                    {
                        _esitoMicro = CommunicationOutcome.NOTVALID;
                        resultFlag = false;
                    }
                    else
                    {
                        bytesIndex += bytesNumberRead;
                        startAddress += bytesNumberRead;
                        Array.Clear(partialControl, 0, partialControl.Length);
                        cutOff = 0;
                        cycles++;
                        resultFlag = true;

                        // Maps the read chunks onto 50 to 100: with 4 chunks it gives 62, 75, 87
                        // and 100.
                        int percentage = 50 + 50 * cycles / cyclesToDo;
                        if (lastPercentage != percentage)
                        {
                            DeviceHelper.SendFeedback(refId, 
                                FeedbackMessage.States.Feedback, (byte)percentage);
                        }
                        lastPercentage = percentage;
                    }
                }
                else
                {
                    // Failures found with cutOff at 0, 1 and 2 retry, and one found at 3 ends the
                    // check, so each chunk gets up to four attempts.
                    if (cutOff >= maxCutOff)
                        resultFlag = false;
                    else
                    {
                        cutOff++;
                        partialControl = null;
                        resultFlag = true;
                    }
                }
            } while (resultFlag == true && cycles < cyclesToDo);

            return resultFlag;
        }

        /// <summary>
        /// Invia il comando di scrittura in memoria
        /// </summary>
        /// <returns></returns>
        private bool StartMemoryWriting_SubCommand()
        {
            bool resultFlag = false;
            // Becomes [0x31, 0xCE]; it opens one chunk of WriteMemory_Procedure and is sent again
            // for every chunk.
            byte[] data = new byte[] { 0x31 };
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            data = CheckSum(data, true);

            _Myconnection.SendSerial(data, 1);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 1))
                    resultFlag = false;
                else
                    resultFlag = true;
            }

            return resultFlag;
        }

        private bool SendStartAddress_SubCommand(byte[] startAddress)
        {
            bool resultFlag = false;
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            // The four address bytes get their XOR appended, giving the five-byte frame shown in
            // ReadMemory_Command.
            startAddress = CheckSum(startAddress, false);
            _Myconnection.SendSerial(startAddress, 1);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 1))
                    resultFlag = false;
                else
                    resultFlag = true;
            }

            return resultFlag;
        }

        private bool SendByteToWrite_SubCommand(byte[] dataBuffer)
        {
            bool resultFlag = false;
            byte[] receivedLine = null;
            _esitoMicro = CommunicationOutcome.NOTVALID;

            // The checksum is the XOR of the length byte and every data byte: [0x01, 0xAA, 0x55]
            // gains 0xFE.
            dataBuffer = CheckSum(dataBuffer, false);
            _Myconnection.SendSerial(dataBuffer, 1);
            while (_Myconnection.Ready == false)
                System.Threading.Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout)
            {
                _esitoMicro = CommunicationOutcome.TIMEOUT;
                resultFlag = false;
            }
            else
            {
                receivedLine = _Myconnection.ReceivedFrame;
                if (!SendCommand_Outcome(receivedLine, 1))
                    resultFlag = false;
                else
                    resultFlag = true;
            }
   
            return resultFlag;
        }
        #endregion

        #region GESTIONE PARAMETRI I/O E VERIFICA

        /// <summary>
        /// Conversione da docuemento in formato INTEL_Hex, tale metodo inizzializza i
        /// parametri del programma
        /// </summary>
        /// <param name="pathToFile"></param>
        /// <returns></returns>
        public bool ConvertFromINTEL_hex(string pathToFile) 
        {
            bool resultFlag = false;
            if (string.IsNullOrEmpty(pathToFile))
                return false;
            // The path is trimmed before the existence check, so surrounding spaces do not make
            // File.Exists fail.
            pathToFile = pathToFile.Trim();
            if (!File.Exists(pathToFile))
                return false;

            // IntelHexFile is built with a null argument and used only for this one load.
            IntelHexFile _HexConverter = new IntelHexFile(null);

            // If the load fails, ByteMap and StartAddress keep their previous values.
            if (_HexConverter.LoadHexFile(pathToFile))
            {
                _firmwareToMicro = _HexConverter.TargetMemory;
                this.StartAddress = _HexConverter.AddressOffset;

                resultFlag = true;
            }
            else
                resultFlag = false;

            return resultFlag;
        }

        /// <summary>
        /// Aggiunge il checksum al buffer: per i comandi aggiunge il complemento del byte
        /// di comando (tranne che per 0x7F), per i dati lo XOR di tutti i byte
        /// </summary>
        /// <param name="buffer"></param>
        private byte[] CheckSum(byte[] buffer, bool microCommand = false)
        {
            byte acc = 0x00;// Verifica
            // Output is one byte longer than the input: the input bytes followed by one check
            // byte.
            byte[] appoggio_express = new byte[buffer.Length + 1];

            // Controllo complessivo o singolo
            const int FIRST_ELEMENT_IS_COMPLEMENT = 0;

            if (microCommand == true)
            {
                // Only buffer[0] is used: 0x43 becomes [0x43, 0xBC]. For 0x7F the input array is
                // returned unchanged, one byte long.
                if (microCommand == true && buffer[FIRST_ELEMENT_IS_COMPLEMENT] != 0x7F)
                {
                    acc = buffer[FIRST_ELEMENT_IS_COMPLEMENT];
                    acc = (byte)(0xFF ^ acc);
                    appoggio_express[0] = buffer[0];
                    appoggio_express[1] = acc;

                    buffer = appoggio_express;
                }
            }
            else
            {
                // A single data byte starts from 0xFF, so its check byte is its complement; longer
                // buffers start from 0 and get a plain XOR.
                if (buffer.Length == 1)
                    acc = (byte)0xFF;
                else
                    acc = (byte)0x00;

                for (int index = 0; index <= buffer.Length - 1; index++)
                {
                    acc ^= buffer[index];
                    appoggio_express[index] = buffer[index];
                }
                appoggio_express[appoggio_express.Length - 1] = acc;
                buffer = appoggio_express;
            }

            return buffer;
        }

        /// <summary>
        /// Fornisce l'informazione sull'esito dell'invio
        /// _esitoMicro
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="checkNumber"></param>
        /// <returns></returns>
        private bool SendCommand_Outcome(byte[] buffer, int checkNumber = 1)
        {
            bool resultFlag = false;

            // An empty frame gives NOTVALID and false.
            if (buffer.Length > 0)
            {
                // A checkNumber other than 1 or 2 matches no case and returns false without
                // changing _esitoMicro.
                switch (checkNumber)
                {
                    case 1:
                        // Compares the first byte with ACK (121), then NACK (31); any other byte
                        // gives NOTVALID.
                        if (buffer[0] == (byte)CommunicationOutcome.ACK)
                        {
                            _esitoMicro = CommunicationOutcome.ACK;
                            resultFlag = true;
                            return resultFlag;
                        }

                        if (buffer[0] == (byte)CommunicationOutcome.NACK)
                        {
                            _esitoMicro = CommunicationOutcome.NACK;
                            resultFlag = false;
                            return resultFlag;
                        }

                        _esitoMicro = CommunicationOutcome.NOTVALID;
                        resultFlag = false;
                        return resultFlag;

                    // Both the first and last bytes must be ACK; a NACK at either end gives NACK.
                    // For a one-byte frame, first and last are the same byte.
                    case 2:
                        // Esito doppio
                        if (buffer[0] == (byte)CommunicationOutcome.ACK &&
                            buffer[buffer.Length - 1] == (byte)CommunicationOutcome.ACK)
                        {
                            _esitoMicro = CommunicationOutcome.ACK;
                            resultFlag = true;
                            return resultFlag;
                        }

                        if (buffer[0] == (byte)CommunicationOutcome.NACK ||
                            buffer[buffer.Length - 1] == (byte)CommunicationOutcome.NACK)
                        {
                            _esitoMicro = CommunicationOutcome.NACK;
                            resultFlag = false;
                            return resultFlag;
                        }

                        _esitoMicro = CommunicationOutcome.NOTVALID;
                        resultFlag = false;
                        return resultFlag;
                }
            }
            else
                _esitoMicro = CommunicationOutcome.NOTVALID;

            resultFlag = false;
            return resultFlag;
        }

        /// <summary>
        /// Conversione, trasforma i bytes da memorizzare in cicli da compiere periodicamente
        /// </summary>
        /// <param name="bytesToWrite"></param>
        /// <returns></returns>
        private int CyclesNumberToDo(int bytesToWrite, int bytes)
        {
            int result = 0;

            if (bytes > MAX_BYTES_TO_READ)
                result = MAX_BYTES_TO_READ;
            else
            {
                // Rounded-up division: 1000 bytes in 256-byte steps give 3 with remainder 232, so
                // 4; 512 gives exactly 2.
                result = bytesToWrite / bytes;
                if (bytesToWrite % bytes != 0)
                    result++;
            }
            return result;
        }

        /// <summary>
        /// Convesione da un riferimento di memoria ad un formato utilizzabile dalla MCU:
        /// il metodo restituisce un array a quattro elementi, con il byte piu' significativo in prima posizione
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private byte[] ToByteArray(Int32 address)
        {
            byte[] result = new byte[4];

            // Hex digits of the address without leading zeros; a negative value yields its
            // eight-digit two's complement form, so -1 gives [0xFF, 0xFF, 0xFF, 0xFF].
            string hexAddress = Convert.ToString(address, 16).ToUpper();
            int stringAndoffsetIndex = hexAddress.Length - 1;
            int numberOfByteNeeded = hexAddress.Length / 2;
            int inverserResultCounter;


            // Verifica della dispari
            if (hexAddress.Length % 2 != 0)
            {
                // For the seven-digit 0x08000000 ("8000000") the lone leading digit goes in
                // result[0] and the loop fills bytes 3, 2 and 1 with 00, giving [0x08, 0x00, 0x00,
                // 0x00].
                result[0] = Convert.ToByte(hexAddress.Substring(0, 1), 16);
                for (int index = 1; index <= result.Length - 1; index++)
                    result[index] = 0x00;
            }

            // Conversione Stringa-Hex
            inverserResultCounter = 1;
            // Walks digit pairs from the right into the array from the end: "20001000" gives 00,
            // 10, 00 and 20 into bytes 3 to 0, so [0x20, 0x00, 0x10, 0x00].
            for (int index = 1; index <= numberOfByteNeeded * 2; index += 2)
            {
                result[result.Length - inverserResultCounter] = Convert.ToByte(hexAddress.Substring(stringAndoffsetIndex - index, 2), 16);
                inverserResultCounter++;
            }

            return result;
        }

        /// <summary>
        /// Confronto match-pattern per array
        /// </summary>
        /// <param name="arrayA"></param>
        /// <param name="arrayB"></param>
        /// <returns></returns>
        private bool BufferEquals(byte[] arrayA, byte[] arrayB)
        {
            bool resultFlag = false;

            // Different lengths are unequal; two empty arrays also give false, since resultFlag is
            // only set while comparing a byte.
            if (arrayA.Length != arrayB.Length)
                return false;
            else
            {
                for (int index = 0; index < arrayA.Length; index++)
                {
                    if (arrayA[index] != arrayB[index])
                        return false;
                    else
                        resultFlag = true;
                }
            }
            return resultFlag;
        }

        /// <summary>
        /// Rilascia il drivere del dispositivo
        /// </summary>
        public void CloseConnection()
        {
            // Releases the port opened by the constructor; later commands on this instance would
            // go through a closed connection.
            _Myconnection.CloseConnection();
        }
        #endregion
    }
}
