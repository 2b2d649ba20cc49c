/*
 * Controls the device's FTDI USB bridge and flashes its STM32 firmware. EnterMode uses the D2XX
 * wrapper to find the bridge by description and configure it. In Boot mode it also rewrites EEPROM
 * words and their checksum, then sets RTS through CBUS bit-bang and closes the handle.
 * UpdateFirmware drives an STM32F10xxx programmer step by step over the token's serial settings
 * and closes its connection on every return. Both report progress and errors as messages published
 * on FactoryMessageService's singleton through the SendFeedback overloads, each keyed by the
 * caller's reference id.
 */
using IXRITOR.Messages;
using GARTENO.Device.Messages;
using GARTENO.Device.SD2GARTENO24.STM32F10xxx_Programming;
using GARTENO.Device.SD2GARTENO24.Tokens;
using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GARTENO.Device.SD2GARTENO24
{
    /// <summary>
    /// Stateless helpers; every method here works only on its arguments and the message service
    /// singleton.
    /// </summary>
    internal static class DeviceHelper
    {
        /// <summary>
        /// Finds the bridge whose description is "SD2GARTENO24", opens it and drives RTS through
        /// CBUS bit-bang to choose the mode. In boot mode it also rewrites EEPROM words 13 and 5
        /// and then the checksum. Returns false at the first failing step, sending a message only
        /// when sendFeedback is true.
        /// </summary>
        public static bool EnterMode(int refId, Mode mode, bool sendFeedback = true)
        {
            // Each call creates its own FTDI object; no handle is kept between calls.
            UInt32 ftdiDeviceCount = 0;
            FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;
            FTDI ftdiDevice = new FTDI();

            // Determine the number of FTDI devices connected
            ftStatus = ftdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            // Check status
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error retrieving number of FTDI devices connected to the machine");
                return false;
            }

            // A successful query that finds no devices is handled apart from a failed query, with
            // its own message.
            if (ftdiDeviceCount == 0)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error: no devices available");
                return false;
            }

            // Allocate storage for device info list
            FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];

            // Populate our device list
            ftStatus = ftdiDevice.GetDeviceList(ftdiDeviceList);

            //check for device description
            UInt32 ii = 0;
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                // Linear scan that stops at the first node whose description matches, so with
                // several matching bridges the first listed is used; if none matches, ii ends
                // equal to the count and the check below fails.
                for (ii = 0; ii < ftdiDeviceCount; ii++)
                {
                    if (ftdiDeviceList[ii].Description.ToString() == "SD2GARTENO24")
                    {
                        break;
                    }
                }
            }
            if (ii == ftdiDeviceCount)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error: no FT230X micro available");
                return false;
            }

            //Open device
            ftStatus = ftdiDevice.OpenBySerialNumber(ftdiDeviceList[ii].SerialNumber);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error opening device");
                return false;
            }
            // Line settings are fixed at 9600 baud, 8 data bits, one stop bit and no parity,
            // whatever any ConnectionParams holds.
            ftStatus = ftdiDevice.SetBaudRate(9600);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error setting baud rate");
                return false;
            }
            ftStatus = ftdiDevice.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error setting data characteristics");
                return false;
            }
            // Read timeout 5000 ms, write timeout 0.
            ftStatus = ftdiDevice.SetTimeouts(5000, 0);
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error setting timeout");
                return false;
            }

            //Config 16bit word register USBCfg0x05, CBUS0 strcap setting. Warning if need modify these settings please verify all contents
            if (mode == Mode.Boot)
            {
                UInt16 EEPromValue = 0x0808;
                // Word 13 is overwritten whole with the fixed value, whereas word 5 below is read,
                // changed and written back.
                ftStatus = ftdiDevice.WriteEEPROMLocation(13, EEPromValue); //write CBUS0
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    if (sendFeedback)
                        SendFeedback(refId, "Error writing CBUS0 setting");
                    return false;
                }

                // The read reuses EEPromValue as its ref target, replacing the value just written
                // to word 13.
                ftStatus = ftdiDevice.ReadEEPROMLocation(5, ref EEPromValue);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    if (sendFeedback)
                        SendFeedback(refId, "Failed to read Device & Peripheral Control Setting (error " + ftStatus.ToString() + ")");
                    return false;
                }

                // Only bit 10 is set and the rest of word 5 is kept, so a read of 0x0008 is
                // written back as 0x0408.
                EEPromValue |= 0x400;
                ftStatus = ftdiDevice.WriteEEPROMLocation(5, EEPromValue);
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    if (sendFeedback)
                        SendFeedback(refId, "Failed to write Device & Peripheral Control Setting (error " + ftStatus.ToString() + ")");
                    return false;
                }

                // The checksum is computed last because it reads back the EEPROM, including the
                // new words 5 and 13; word 127 lies outside the summed ranges, so writing it does
                // not change the result.
                EEPromValue = ftdiDevice.CalculateCheckSum();
                ftStatus = ftdiDevice.WriteEEPROMLocation(127, EEPromValue); //write CheckSum
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    if (sendFeedback)
                        SendFeedback(refId, "Error writing checksum");
                    return false;
                }
            }

            // This sequence runs in both modes: RTS is asserted only for Mode.Boot and cleared for
            // any other mode, with a 100 ms pause after each of the three calls, about 300 ms in
            // all.
            ftdiDevice.SetBitMode(0xF0, (byte)FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
            Thread.Sleep(100);
            ftdiDevice.SetRTS(mode == Mode.Boot);
            Thread.Sleep(100);
            ftdiDevice.SetBitMode(0xFF, (byte)FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
            Thread.Sleep(100);

            // A close failure returns false even though the RTS sequence has already run.
            ftStatus = ftdiDevice.Close();
            if (ftStatus != FTDI.FT_STATUS.FT_OK)
            {
                if (sendFeedback)
                    SendFeedback(refId, "Error closing device");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sums EEPROM words 0 to 17 and 64 to 126, 81 reads in all: each word is XORed into the
        /// running value, which is then rotated left by one bit. Starting from 0xAAAA, a word 0 of
        /// 0x0000 gives 0xAAAA, rotated to 0x5555. Returns 0 when the device is not open.
        /// </summary>
        private static UInt16 CalculateCheckSum(this FTDI ftdiDevice)
        {
            const UInt16 USBC_INITIAL_VALUE = 0xAAAA;
            byte myLoop = 0;
            UInt16 myRetVal = 0;
            UInt16 myTmpVal = 0;
            // Exclusive bound: the last word read is 126, leaving the checksum word 127 out of the
            // sum.
            UInt16 EEPROMSIZE = 127;

            if (!ftdiDevice.IsOpen)
                return 0;

            myRetVal = USBC_INITIAL_VALUE;    // Initial value according to FTDI documentation

            for (myLoop = 0; myLoop < EEPROMSIZE; myLoop++)
            {
                // The jump happens before the read, so word 64 is read in this same pass and words
                // 18 to 63 are never read.
                if (myLoop == 18)
                    myLoop = 0x40;

                ftdiDevice.ReadEEPROMLocation(myLoop, ref myTmpVal);

                myTmpVal = (UInt16)(myTmpVal ^ myRetVal);
                myRetVal = (UInt16)((myTmpVal << 1) | (myTmpVal >> 15));

            }
            return myRetVal;
        }

        /// <summary>
        /// Full flash sequence: load the hex file, boot, lift read and write protection, erase,
        /// write, and read back if asked. It stops and reports at the first failing step; the
        /// connection is closed whether the steps succeed or fail.
        /// </summary>
        internal static bool UpdateFirmware(ActionContainer<UpdateFirmwareToken> ac)
        {
            // The token supplies the port settings, the hex file path and the read-back flag;
            // ac.ReferenceId tags every message.
            var token = ac.Action;
            var prog = new STM32F10xxx(token.ComPort, (int)token.BaudRate, token.Parity, (int)token.DataBits, token.StopBits, 5);
            // Progress messages report 0 percent until the read-back step, which reports 50.
            SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 0, "Loading firmware file");
            // Each step below follows one pattern: on failure, send an error message, close the
            // connection and return false. The hex file is loaded first, so a bad file fails
            // before Boot runs.
            if (!prog.ConvertFromINTEL_hex(token.Path))
            {
                SendFeedback(ac.ReferenceId, "Error loading firmware file");
                prog.CloseConnection();
                return false;
            }
            SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 0, "Init");
            if (!prog.Boot())
            {
                SendFeedback(ac.ReferenceId, "Error init");
                prog.CloseConnection();
                return false;
            }

            SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 0, "Disable protection read");
            // Both unprotect commands run before either result is checked, so write unprotection
            // is still attempted when readout unprotection fails; one combined error covers both.
            bool retCodeProtRead = prog.ReadoutUnprotect_Command();
            SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 0, "Disable protection write");
            bool retCodeProtWrite = prog.WriteUnprotect_Command();
            if (!(retCodeProtRead & retCodeProtWrite))
            {
                SendFeedback(ac.ReferenceId, "Error disabling protection read/write");
                prog.CloseConnection();
                return false;
            }

            SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 0, "Erase memory");
            // Erase runs after unprotection and before the write.
            if (!prog.EraseMemory_Command(0xFF))
            {
                SendFeedback(ac.ReferenceId, "Error erasing memory");
                prog.CloseConnection();
                return false;
            }

            SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 0, "Write firmware");
            // Writes the ByteMap image at StartAddress, both filled by ConvertFromINTEL_hex above,
            // which must have succeeded first.
            if (!prog.WriteMemory_Procedure(prog.ByteMap, prog.StartAddress, ac.ReferenceId, token.CheckAfterWrite))
            {
                SendFeedback(ac.ReferenceId, "Error writing firmware");
                prog.CloseConnection();
                return false;
            }

            if (token.CheckAfterWrite)
            {
                SendFeedback(ac.ReferenceId, FeedbackMessage.States.Feedback, 50, "Read firmware");
                // The read-back gets the same image and start address as the write.
                if (!prog.ReadEntireMemory_Procedure(prog.ByteMap, prog.StartAddress, ac.ReferenceId))
                {
                    SendFeedback(ac.ReferenceId, "Error reading firmware");
                    prog.CloseConnection();
                    return false;
                }

            }
            // The success path closes the connection too, so every return leaves it closed.
            prog.CloseConnection();
            return true;
        }

        public static bool Connect()
        {
            return false;
        }

        /// <summary>
        /// Each SendFeedback overload wraps the matching FeedbackMessage constructor and publishes
        /// the result via FactoryMessageService.Instance.
        /// </summary>
        internal static void SendFeedback(int id, FeedbackMessage.States state)
        {
            var msg = new FeedbackMessage(id, state);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendFeedback(int id, FeedbackMessage.States state, byte percentage)
        {
            // percentage is a byte, so values 101 to 255 are clamped, e.g. 150 is sent as 100.
            if (percentage > 100)
                percentage = 100;

            var msg = new FeedbackMessage(id, state, percentage);
            FactoryMessageService.Instance.Publish(msg);
        }

        /// <summary>
        /// Every error report in this file goes through this string overload.
        /// </summary>
        internal static void SendFeedback(int id, string error)
        {
            var msg = new FeedbackMessage(id, error);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendFeedback(int id, FeedbackMessage.States state, byte percentage, string log)
        {
            // Same clamp as above, applied before the log text is attached.
            if (percentage > 100)
                percentage = 100;

            var msg = new FeedbackMessage(id, state, percentage, log);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendFeedback(int id, IDictionary<ushort, ushort> data)
        {
            var msg = new FeedbackMessage(id, data);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendFeedback(FeedbackMessage msg)
        {
            FactoryMessageService.Instance.Publish(msg);
        }

        /// <summary>
        /// The discovery overloads publish AutoScanFeedbackMessage instead of FeedbackMessage.
        /// </summary>
        internal static void SendDiscoveryFeedback(int id, string error)
        {
            var msg = new AutoScanFeedbackMessage(id, error);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendDiscoveryFeedback(int id, ConnectionParams cp, string comport)
        {
            var msg = new AutoScanFeedbackMessage(id, cp);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendDiscoveryFeedback(int id, FeedbackMessage.States state)
        {
            var msg = new AutoScanFeedbackMessage(id, state);
            FactoryMessageService.Instance.Publish(msg);
        }

        internal static void SendDiscoveryTryingPortFeedback(int id, ConnectionParams cp)
        {
            // The cast picks the ConnectionParams constructor, since a bare null would be
            // ambiguous with the string one; the port being tried travels in TryingPort instead.
            var msg = new AutoScanFeedbackMessage(id, (ConnectionParams)null) { TryingPort = cp };
            FactoryMessageService.Instance.Publish(msg);
        }
    }

}
