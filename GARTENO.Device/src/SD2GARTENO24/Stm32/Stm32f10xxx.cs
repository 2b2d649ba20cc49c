using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace GARTENO.Device.SD2GARTENO24.Stm32
{
    /// <summary>
    /// Drives the serial bootloader of an STM32F10x: each command byte goes out with its
    /// complement, and every step waits for a one-byte ACK (0x79) or NACK (0x1F) before the next is
    /// sent.
    /// </summary>
    internal class Stm32f10xxx
    {
        /// <summary>
        /// The ACK and NACK members hold the raw reply bytes, so a received byte can be compared
        /// straight against them; TIMEOUT and NOTVALID are local states.
        /// </summary>
        public enum CommunicationOutcome
        {
            ACK = 0x79,
            NACK = 0x1F,
            TIMEOUT = 0,
            NOTVALID = -1
        }

        private const int MAX_BYTES_TO_WRITE = 256;
        private const int MAX_BYTES_TO_READ = 256;
        /// <summary>
        /// These chunk sizes start at 256, the most one bootloader read or write frame carries,
        /// because the length byte is sent as count minus one.
        /// </summary>
        private int _max_bytes_to_read = MAX_BYTES_TO_READ;
        private int _max_bytes_to_write = MAX_BYTES_TO_WRITE;
        
        public int WriteSegment
        {
            get
            {
                return _max_bytes_to_write;
            }
            set
            {
                _max_bytes_to_write = value;
            }
        }

        public int ReadSegment
        {
            get
            {
                return _max_bytes_to_read;
            }
            set
            {
                _max_bytes_to_read = value;
            }
        }

        /// <summary>
        /// Every command resets this to NOTVALID, so after a call it describes only that call's
        /// last step.
        /// </summary>
        private Stm32f10xxx.CommunicationOutcome _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

        public Stm32f10xxx.CommunicationOutcome Outcome
        {
            get
            {
                return _esitoMicro;
            }
        }

        /// <summary>
        /// Creazione di una nuova istanza di <see cref="SerialConnection"/> (un'istanza alla volta)
        /// </summary>
        /// <param name="port">Porta seriale sulla quale attuare la connessine</param>
        /// <param name="baud">Velocità della comunicazione</param>
        /// <param name="parity">Attivazione del bit di parità</param>
        /// <param name="bits">Numero di stop bits</param>
        /// <param name="delay">Tempo di attesa dalla ricezione di un messaggio all'invio del successivo (default = 5ms)</param>
        public void OpenConnection(string port, int baud, Parity parity, StopBits bits, int delay = 5)
        {
            OpenConnection(port, baud, parity, 8, bits, delay);
        }

        /// <summary>
        /// The serial link allows 3 timeouts of 5000 ms each, so a silent bootloader can block a
        /// single step for about 15 s.
        /// </summary>
        public void OpenConnection(string port, int baud, Parity parity,int dataBits, StopBits bits, int delay = 5)
        {
            _Myconnection = new SerialConnection(port, baud, parity,dataBits, bits);

            _Myconnection.TimeoutBeforeSendingMessage = delay;
            _Myconnection.TimeoutTimeLimit = 5000;
            _Myconnection.TimeoutCounterLimit = 3;
            _Myconnection.OpenConnection();
        }

        /// <summary>
        /// Chiusura della connessione aperta in precednza
        /// </summary>
        public void CloseConnection()
        {
            _Myconnection.CloseConnection();
        }

        /// <summary>
        /// Esecuzione del comando "Boot" sul microcontrollore abilitato in precedenza
        /// </summary>
        public bool Boot()
        {
            bool esito = false;

            // 0x7F is sent alone, with no complement, so the bootloader can detect the baud rate
            // from it; CheckSum leaves it untouched.
            byte[] buffer = new byte[1] { 0x7F };               //Selezione del comando "Boot" del microcontrollore STM32f
            byte[] bufferRet = null;                            //Buffer di esito dopo l'invio del comando 
         
            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            buffer = CheckSum(buffer, true);                            //Utilizzo di parametri di Invert comando

            // The second argument looks like the number of reply bytes to wait for; Boot expects a
            // single ACK.
            _Myconnection.SendSerial(buffer, 1);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)          //Comunicazione andata in timeout
            {
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT;     //Assegnazione esito
                esito = false;
            }
            else                                                    //Dati ricevuti
            {
                bufferRet = _Myconnection.ReceivedFrame;            //Ricezione dei dati inviati dal micro          
                
                if (SendCommand_Outcome(bufferRet, 1) == true)      //Controllo esito invio comando
                {
                    esito = true;
                }
                else
                {
                    esito = false;          //Esito comunicazione
                }
            }
            return esito;
        }
        /// <summary>
        /// Esecuzione del comando "Write Unprotect" sul microcontrollore abilitato in precedenza
        /// </summary>
        public bool WriteUnprotect_Command()
        {
            bool esito = false;
          
            byte[] buffer = new byte[] { 0x73 };                //Selezione del comando "Write Unprotect" del microcontrollore STM32f
            byte[] bufferRet = null;                            //Buffer di esito dopo l'invio del comando 

            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            buffer = CheckSum(buffer, true);                            //Utilizzo di parametri di Invert comando

            // Two reply bytes are awaited and both must be ACK, because this command answers once
            // on receipt and once after it completes.
            _Myconnection.SendSerial(buffer, 2);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)      //Comunicazione andata in timeout
            {
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT;     //Assegnazione esito
                esito = false;
            }
            else                                                    //Dati ricevuti
            {            
                bufferRet = _Myconnection.ReceivedFrame;            //Ricezione dei dati inviati dal micro          
                
                if (SendCommand_Outcome(bufferRet, 2) == false)      //Controllo esito invio comando
                {
                    esito = false;
                }
                else
                {
                    esito = true;
                }
            }
            return esito;
        }
        /// <summary>
        /// Esecuzione del comando "Readout Unprotect" sul microcontrollore abilitato in precedenza
        /// </summary>
        public bool ReadoutUnprotect_Command()
        {
            bool esito = false;
            
            byte[] buffer = new byte[] { 0x92 };                        //Selezione del comando "ReadOut Unprotect" del microcontrollore STM32f
            byte[] bufferRet = null;                                    //Buffer di esito dopo l'invio del comando
            
            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            buffer = CheckSum(buffer, true);                            //Utilizzo di parametri di Invert comando

            // This command also answers twice; the second ACK arrives only after the unprotect has
            // run.
            _Myconnection.SendSerial(buffer, 2);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
            {
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                esito = false;
            }
            else                                                        //Dati ricevuti
            {             
                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          
               
                if (SendCommand_Outcome(bufferRet, 2) == false)        //Controllo esito invio comando
                {
                    esito = false;
                }
                else
                {
                    esito = true;
                }
            }
            return esito;
        }
        /// <summary>
        /// Esecuzione del comando "Erase Memory" sul microcontrollore abilitato in precedenza
        /// </summary>
        public bool EraseMemory_Command(Byte pageToErase)
        {
            bool esito = false;
           
            byte[] buffer = new byte[] { 0x43 };                //Selezione del comando "Erase Memory" del microcontrollore STM32f
            byte[] bufferRet = null;                            //Buffer di esito dopo l'invio del comando                  
         
            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            buffer = CheckSum(buffer, true);                            //Utilizzo di parametri di Invert comando

            _Myconnection.SendSerial(buffer, 1);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
            {
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                esito = false;
            }
            else                                                        //Dati ricevuti
            {             
                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          
                
                if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                {
                    esito = false;
                }
                else
                {
                    #region Indirizzo Pagina da cancellare

                    // A Byte can never exceed 0xFF, so this clamp never fires; the value sent is
                    // the byte as given.
                    if (pageToErase > 0xFF) pageToErase = 0xFF;

                    // 0xFF (global erase) is sent as N with the checksum 0xFF^N; any other value is
                    // sent as a one-page request: count byte 0x00, the page, and their XOR.
                    byte[] eraseRequest = pageToErase == 0xFF ? new byte[] { pageToErase } : new byte[] { 0x00, pageToErase };                   //Indirizzi di memoria da cancellare 

                    eraseRequest = CheckSum(eraseRequest);                              //Checksum indirizzi pagine

                    _Myconnection.SendSerial(eraseRequest, 1);

                    //Attendo la fine della comunicazione
                    while (_Myconnection.Ready == false) Thread.Sleep(1);

                    if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
                    {
                        _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                        esito = false;
                    }
                    else                                                        //Dati ricevuti
                    {                  
                        bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          

                        if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                        {
                            esito = false;
                        }
                        else
                        {
                            esito = true;
                        }
                    }
                    #endregion
                }
            }
            return esito;
        }
        /// <summary>
        /// Esecuzione del comando "Read memory"
        /// </summary>
        /// <param name="startAddress">Indirizzo iniziale da dove effettuare la lettura</param>
        /// <param name="readLine">Buffer di dati letti</param>
        /// <param name="bytes">Quantità di dati da leggere (max 256 Byte)</param>
        public bool ReadMemory_Command(int startAddress, ref Byte[] readLine, int bytes)
        {
            bool esito = false;

            byte[] buffer = new byte[] { 0x11 };  //Selezione del comando "Read Memory" del microcontrollore STM32f
            byte[] bufferRet = null;                            //Buffer di esito dopo l'invio del comando 
            
            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            //Verifica della quantità di Bytes da leggere
            if (bytes > MAX_BYTES_TO_READ) return false;

            buffer = CheckSum(buffer, true);                            //Utilizzo di parametri di Invert comando

            _Myconnection.SendSerial(buffer, 1);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
            {                
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                esito = false;
            }
            else                                                        //Dati ricevuti
            {                
                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          
               
                if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                {
                    esito = false;
                }               
                else
                {
                    #region Specifica indirizzo iniziale

                    // The address is sent as 4 bytes, most significant first, followed by their
                    // XOR, e.g. 0x08000000 becomes 08 00 00 00 08.
                    byte[] bufferReadAddress = ToByteArray(startAddress);

                    bufferReadAddress = CheckSum(bufferReadAddress);     //Calcolo Checksum

                    _Myconnection.SendSerial(bufferReadAddress, 1);

                    //Attendo la fine della comunicazione
                    while (_Myconnection.Ready == false) Thread.Sleep(1);

                    if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
                    {
                        _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                        esito = false;
                    }
                    else                                                        //Dati ricevuti alla fine della sequenza
                    {                  
                        bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          

                        if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                        {
                            esito = false;
                        }
                        else

                        #endregion 

                        {
                            #region Specifica quantità di Bytes da leggere

                            // The bootloader takes the count minus one, so 256 is sent as 0xFF.
                            // bytes = 0 makes Convert.ToByte throw.
                            byte[] bufferReadCount = new byte[] { Convert.ToByte(bytes - 1) };    //Invio quantità di byte da leggere

                            bufferReadCount = CheckSum(bufferReadCount);                        //Calcolo Checksum

                            // The reply is awaited as one ACK followed by the requested data
                            // bytes.
                            _Myconnection.SendSerial(bufferReadCount, (1 + bytes));
                           
                            //Attendo la fine della comunicazione
                            while (_Myconnection.Ready == false) Thread.Sleep(1);

                            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                                esito = false;
                            }
                            else                                                        //Dati ricevuti alla fine della sequenza
                            {                  
                                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          

                                if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                                {
                                    esito = false;
                                }
                                else
                                {
                                    //Salvataggio dati letti
                                    byte[] read = new byte[bufferRet.Length - 1];

                                    // Byte 0 is the ACK, so it is stripped and only the data
                                    // reaches the caller.
                                    Array.Copy(bufferRet, 1, read, 0, bufferRet.Length - 1);

                                    readLine = read;

                                    esito = true;
                                }
                            }    
                            #endregion
                        }
                    }                     
                }
            }
            return esito;
        }

        public bool WriteFirmwareInMemory(IntelHexFile hexFile, GARTENO.Device.Messages.Helpers.IProgressHelper progressHelper = null)
        {
            byte[] bufferToSend = hexFile.TargetMemory;
            int startAddress = hexFile.AddressOffset;

            return WriteMemory_Procedure(bufferToSend, startAddress, progressHelper);
        }

        public bool ReadAndCheckMemoryAgainst(IntelHexFile hexFile, GARTENO.Device.Messages.Helpers.IProgressHelper progressHelper = null)
        {
            byte[] dataBuffer = hexFile.TargetMemory;
            int startAddress = hexFile.AddressOffset;

            return ReadEntireMemory_Procedure(dataBuffer, startAddress, progressHelper);
        }

        #region PROCEDURES

        /// <summary>
        /// Procedura di scrittura in Memoria
        /// </summary>
        /// <param name="bufferToSend">Dati da scrivere in memoria</param>
        /// <param name="startAddress">Indirizzo di inizio scrittura</param>
        protected bool WriteMemory_Procedure(Byte[] bufferToSend, int startAddress, GARTENO.Device.Messages.Helpers.IProgressHelper progressHelper = null)
        {           
            Boolean esito = false;
            byte[] bufferToSendHandle = null;

            int bufferOffSet = 0;
            int bufferWriteCounter = 0;
            int remainToSend = 0;
            // This is the number of chunks: 1000 bytes in 256-byte chunks gives 4, the last one
            // holding 232 bytes.
            int byteToWriteCount = CyclesNumberToDo(bufferToSend.Length, _max_bytes_to_write);

            // Every chunk repeats the whole Write Memory sequence (command, address, data),
            // because the bootloader accepts at most one frame per command.
            do
            {
                #region Comunicazione di scrittura in Memoria STM32

                esito = StartMemoryWriting_SubCommand();

                if (esito == false)
                {
                    esito = false;
                    return false;
                }

                bufferToSendHandle = ToByteArray(startAddress);

                esito = SendStartAddress_SubCommand(bufferToSendHandle);

                if (esito == false)
                {
                    esito = false;
                    return false;
                }

                remainToSend = Math.Min(bufferToSend.Length - bufferOffSet, _max_bytes_to_write);
                bufferToSendHandle = new byte[remainToSend + 1];
                // The first byte is the chunk length minus one, as the bootloader expects,
                // followed by the data; CheckSum then appends the XOR of all of them.
                bufferToSendHandle[0] = (byte)(remainToSend - 1);

                for (int i = 0; i < remainToSend; i++)
                {
                    bufferToSendHandle[i + 1] = bufferToSend[bufferOffSet + i];
                }

                esito = SendByteToWrite_SubCommand(bufferToSendHandle);

                if (esito == false)
                {
                    esito = false;
                    return false;
                }
                #endregion

                bufferOffSet += remainToSend;

                startAddress += remainToSend;

                bufferWriteCounter++;
                remainToSend = 0;
                bufferToSendHandle = null;

                esito = true;

                if (progressHelper != null)
                    progressHelper.NotifyProgress(bufferWriteCounter, byteToWriteCount);
            }
            while (esito == true && bufferWriteCounter < byteToWriteCount);

            return esito;
        }
        /// <summary>
        /// Procedura di lettura di tutta la memoria
        /// </summary>
        /// <param name="dataBuffer">Il buffer di memoria da leggere</param>
        /// <param name="startAddress">Indirizzo di inizio lettura</param>
        protected bool ReadEntireMemory_Procedure(Byte[] dataBuffer, int startAddress, GARTENO.Device.Messages.Helpers.IProgressHelper progressHelper = null)
        {
            Boolean esito = false;

            int bufferReadCounter = 0;
            int byteReadMemory = 0;

            int bufferOffSet = 0;

            byte[] bufferToReceive = null;
            byte[] expectedChunk = null;

            // A failed read is retried up to 3 times in a row at the same address. A data mismatch
            // is not retried and ends verification at once.
            int checkCounter = 0, secureControll = 3;

            int byteToReadCount = CyclesNumberToDo(dataBuffer.Length, _max_bytes_to_read);

            do
            {
                _esitoMicro = CommunicationOutcome.NOTVALID;

                byteReadMemory = Math.Min(dataBuffer.Length - bufferOffSet, _max_bytes_to_read);
                expectedChunk = new byte[byteReadMemory];

                Array.Copy(dataBuffer, bufferOffSet, expectedChunk, 0, byteReadMemory);

                if (ReadMemory_Command(startAddress, ref bufferToReceive, byteReadMemory) == true)
                {
                    if (BufferEquals(bufferToReceive, expectedChunk) == false)
                    {
                        _esitoMicro = CommunicationOutcome.NOTVALID;
                        esito = false;
                    }
                    else
                    {
                        bufferOffSet += byteReadMemory;
                        startAddress += byteReadMemory;

                        Array.Clear(expectedChunk, 0, expectedChunk.Length);

                        checkCounter = 0;

                        bufferReadCounter++;
                        esito = true;

                        if (progressHelper != null)
                            progressHelper.NotifyProgress(bufferReadCounter, byteToReadCount);
                    }
                }
                else
                {
                    if (checkCounter >= secureControll)
                    {
                        esito = false;
                    }
                    else
                    {
                        checkCounter++;

                        // The comparison buffer is rebuilt at the top of the next pass, so nulling
                        // it here costs nothing.
                        expectedChunk = null;

                        esito = true;
                    }
                }
            }
            while (esito == true && bufferReadCounter < byteToReadCount);

            return esito;
        }

        #endregion

        #region SUBCOMMANDS

        /// <summary>
        /// Inizio scrittura in memoria
        /// </summary>
        private Boolean StartMemoryWriting_SubCommand()
        {
            bool esito = false;

            byte[] buffer = new byte[] { 0x31 };                        //Selezione del comando "Write Memory" del microcontrollore STM32f
            byte[] bufferRet = null;                                    //Buffer di esito dopo l'invio del comando
      
            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            buffer = CheckSum(buffer, true);                            //Utilizzo di parametri di Invert comando

            _Myconnection.SendSerial(buffer, 1);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
            {                
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                esito = false;
            }
            else                                                        //Dati ricevuti
            {             
                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          
                
                if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                {
                    esito = false;
                }
                else
                {
                    esito = true;
                }
            }
            return esito;
        }
        /// <summary>
        /// Invio indirizzo iniziale scrittura in memoria
        /// </summary>
        /// <param name="startAddress">Indirizzo di inizio</param>
        private Boolean SendStartAddress_SubCommand(Byte[] startAddress)
        {
            bool esito = false;

            byte[] bufferRet = null;                                    //Buffer di esito dopo l'invio del comando

            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;
          
            startAddress = CheckSum(startAddress);                      //Calcolo Checksum

            _Myconnection.SendSerial(startAddress, 1);

            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
            {                
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                esito = false;
            }
            else                                                        //Dati ricevuti
            {             
                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          
               
                if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                {
                    esito = false;
                }
                else
                {
                    esito = true;
                }
            }
            return esito;
        }
        /// <summary>
        /// Invio del Buffer da scrivere in memoria
        /// </summary>
        /// <param name="dataBuffer">Dati da scrivere in memoria</param>
        private Boolean SendByteToWrite_SubCommand(Byte[] dataBuffer)
        {
            bool esito = false;
            
            byte[] bufferRet = null;                                    //Buffer di esito dopo l'invio del comando

            _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;

            dataBuffer = CheckSum(dataBuffer);                          //Calcolo Checksum

            _Myconnection.SendSerial(dataBuffer, 1);
            
            //Attendo la fine della comunicazione
            while (_Myconnection.Ready == false) Thread.Sleep(1);

            if (_Myconnection.ComunicationTimeout == true)              //Comunicazione andata in timeout
            {                
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.TIMEOUT; //Assegnazione esito
                esito = false;
            }
            else                                                        //Dati ricevuti
            {             
                bufferRet = _Myconnection.ReceivedFrame;                //Ricezione dei dati inviati dal micro          
                
                if (SendCommand_Outcome(bufferRet, 1) == false)        //Controllo esito invio comando
                {
                    esito = false;
                }
                else
                {
                    esito = true;
                }
            }
            return esito;
        }

        #endregion

        #region SUBROUTINS

        /// <summary>
        /// Calcola il checksum di un Buffer di dati seguendo
        /// le specifiche comandi del microcontroller STM32f                
        /// </summary> 
        /// <param name="buffer">Buffer su cui implementare il CHECKSUM</param>
        /// <param name="microCommand">Parametro che rappresenta se il comando da inviare al micro verrà inverito o meno</param>
        private Byte[] CheckSum(byte[] buffer, bool microCommand = false)
        {
            byte[] buff = new byte[buffer.Length + 1];

            byte check = 0;

            // A command byte becomes command plus complement, e.g. 0x11 becomes 11 EE. 0x7F is
            // returned unchanged at its original length.
            if (microCommand == true)                               //Se è un comando generico Invierto il comando e il suo complemento per task di VERIFICA
            {
                if (buffer[0] != 0x7F)
                {
                    check = buffer[0];                              //Comando
                    check = (byte)(0xFF ^ check);                   //Complemento comando

                    //Conversione in bufferBuff (comand + complemento)
                    buff[0] = buffer[0];
                    buff[1] = check;

                    buffer = buff;
                }
            }
            else                                                    //Se invece non è un comando ma un dato devo utilizzare parametri Word e Halfword
            {      
                // A single data byte is XORed with 0xFF, while longer frames use the plain XOR of
                // their bytes; these are the two rules the bootloader checks.
                if (buffer.Length == 1)                             //Buffer composto soli da un dato
                {
                    check = 0xFF;
                }
                else                                                //Buffer composto da 2/4 dati
                {
                    check = 0x00;
                }

                for (int i = 0; i <= buffer.Length - 1; i++)        //Calcolo CHECKSUM
                {
                    check ^= buffer[i];

                    //Conversione in bufferBuff (input + check)
                    buff[i] = buffer[i];
                }

                //Inserimento del Checksum
                buff[buff.Length - 1] = check;
                buffer = buff;
            }
            
            return buffer;
        }
        /// <summary>
        /// Analizza il tipo di comando precedentemente inviato
        /// ed analizza la risposta del microprocessore
        /// (per ogni comando di invio è presente un comando di accettazione o trasmissione)
        /// </summary>
        /// <param name="buffer">Buffer da analizzare</param>
        /// <param name="checkNumber">a = 1 (un comando), b = 2 (due comandi)</param>
        private bool SendCommand_Outcome(Byte[] buffer, int checkNumber = 1)
        {
            bool esito = false;                                 //Risultato

            if (buffer.Length > 0)                              //Buffer pieno
            {
                switch (checkNumber)
                {
                    //Per 1 comando
                    case 1:
                        {
                            if (buffer[0] == (byte)CommunicationOutcome.ACK)              //Comando è stato accettato
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.ACK;      //Invizializzazione STM32 OK
                                esito = true;
                            }
                            else if (buffer[0] == (byte)CommunicationOutcome.NACK)         //Comando è stato rifiutato
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.NACK;     //Invizializzazione STM32 NO
                                esito = false;
                            }
                            else        //Errore non classificato
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;      //Invizializzazione STM32 NO
                                esito = false;
                            }
                            break;
                        }
                    //Per 2 comandi
                    case 2:
                        {
                            if (buffer[0] == (byte)CommunicationOutcome.ACK && buffer[buffer.Length - 1] == (byte)CommunicationOutcome.ACK)         //Comando è stato accettato
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.ACK;             //Invizializzazione STM32 OK
                                esito = true;
                            }
                            else if (buffer[0] == (byte)CommunicationOutcome.NACK || buffer[buffer.Length - 1] == (byte)CommunicationOutcome.NACK)    //Comando è stato rifiutato
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.NACK;             //Invizializzazione STM32 NO
                                esito = false;
                            }
                            else        //Errore non classificato
                            {
                                _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;     //Invizializzazione STM32 NO
                                esito = false;
                            }
                            break;
                        }
                }
            }
            else                                                //Buffer vuoto
            {
                _esitoMicro = Stm32f10xxx.CommunicationOutcome.NOTVALID;                 //Invizializzazione STM32 NO
                esito = false;
            }
            return esito;
        }
        /// <summary>
        /// Serve per suddividere la lunghezza del buffer di dati da inviare
        /// in array con lunghezza 256 byte cosi da poterle integrare con la FLASH memory del microcontroller
        /// </summary>
        /// <param name="bytesToWrite">totale dei Bytes da scrivere</param>
        /// <param name="bytes">Byte da leggere/scrivere per ogni ciclo</param>
        private int CyclesNumberToDo(int bytesToWrite, int bytes)
        {
            int numero = 0;

            // For a chunk size above 256 this returns 256 rather than a chunk count. A chunk size
            // of 0 throws on the division.
            if (bytes > 256)                                    //Se la dimensione dei Bytes è maggiore di 256
            {
                numero = 256;                                   //Imposta 256
            }
            else                                                //SE la dimensione è minore di 256
            {
                numero = bytesToWrite / bytes;                  //Conta il numero di cicli necessari per suddividerlo

                if (bytesToWrite % bytes != 0)                  //Se c'è un resto allora incrementa il ciclo 
                {
                    numero++;
                }
            }

            return numero;
        }
        /// <summary>
        /// Conversione da int32bit a 4 array
        /// </summary>
        /// <param name="address">Indirizzo</param>
        private Byte[] ToByteArray(int address)
        {
            Byte[] bufferRet = new Byte[4];

            string value = Convert.ToString(address, 16).ToUpper();

            int indexValueString = value.Length - 1;
            int offSetValueString = value.Length / 2;
            int positionFromEnd = 0;

            //Ciclo di Byte dispare
            if (value.Length % 2 != 0)
            {                
                bufferRet[0] = Convert.ToByte(value.Substring(0, 1), 16);

                for (int i = 1; i <= bufferRet.Length - 1; i++)
                {
                    bufferRet[i] = 0x00;
                }
            }

            positionFromEnd = 1;
            for (int i = 1; i <= offSetValueString * 2; i += 2)
            {
                //Ciclo di Byte pari
                bufferRet[bufferRet.Length - (positionFromEnd)] = Convert.ToByte(value.Substring(indexValueString - i, 2), 16);
                positionFromEnd++;
            }
            
            return bufferRet;
        }
        /// <summary>
        /// Two empty arrays compare as unequal, because result is set only inside the loop.
        /// </summary>
        private bool BufferEquals(byte[] arrayA, byte[] arrayB)
        {
            bool result = false;

            if (arrayA.Length != arrayB.Length) return false;

            for (int i = 0; i < arrayA.Length; i++ )
            {
                if (arrayA[i] != arrayB[i])
                    return false;

                result = true;
            }

            return result;
        }

        #endregion


        private SerialConnection _Myconnection;
        
    }
}
