/*
 * Extension methods on an NModbus master, each reading one holding register and turning failures
 * into false or null instead of an exception. IsConnectedToRightDevice compares the register read
 * at the given slave address with a fixed value. ReadConnectionParams reads from slave 0 and
 * unpacks one packed word into address, baud rate, parity, stop bits and data bits.
 */
using System;
using System.IO.Ports;
using GARTENO.Device.Params;
using NModbus;

namespace GARTENO.Device.SD2GARTENO24.Modbus
{
    internal static class ModbusMasterExtensions
    {
        internal static Boolean IsConnectedToRightDevice(this IModbusMaster modbusMaster, Byte slaveAddress)
        {
            // A null master yields false rather than an exception.
            if (modbusMaster == null)
            {
                return false;
            }

            UInt16[] read;
            try
            {
                read = modbusMaster.ReadHoldingRegisters(slaveAddress, (UInt16)0x0B3A, 1);
            }
            catch (Exception)
            {
                // Any read error, including a timeout, counts as the wrong device.
                return false;
            }

            // A null or empty reply also counts as the wrong device.
            return read != null && read.Length > 0 && read[0] == 0xABCD;
        }
        internal static IConnectionParams ReadConnectionParams(this IModbusMaster modbusMaster)
        {
            if (modbusMaster == null)
            {
                return null;
            }

            UInt16[] read;
            try
            {
                // Reads from slave address 0, not from a caller-supplied address.
                read = modbusMaster.ReadHoldingRegisters(0x00, (UInt16)0x0A01, 1);
            }
            catch (Exception)
            {
                return null;
            }

            if (read == null || read.Length == 0)
            {
                return null;
            }

            var ret = new ConnectionParams();
            // Word layout: bits 0-7 address, 8-11 baud code, 12-13 parity, 14 stop bits, 15 data
            // bits; e.g. 0x4203 gives address 3, 9600 baud, no parity, two stop bits, 8 data bits.
            ret.Address = (Byte)(read[0] & 0xFF);       // Byte meno significativo
            // Codes 7 to 15 match no case and leave BaudRate at the ConnectionParams default.
            switch ((read[0] >> 8) & 0x0F)              // Low nibbl del byte più significativo
            {
                case 0:
                    {
                        ret.BaudRate = 2400;
                        break;
                    }
                case 1:
                    {
                        ret.BaudRate = 4800;
                        break;
                    }
                case 2:
                    {
                        ret.BaudRate = 9600;
                        break;
                    }
                case 3:
                    {
                        ret.BaudRate = 19200;
                        break;
                    }
                case 4:
                    {
                        ret.BaudRate = 38400;
                        break;
                    }
                case 5:
                    {
                        ret.BaudRate = 57600;
                        break;
                    }
                case 6:
                    {
                        ret.BaudRate = 115200;
                        break;
                    }
            }
            // Code 3 matches no case, so Parity keeps its default.
            switch ((read[0] >> 12) & 0x03)
            {
                case 0:
                    {
                        ret.Parity = Parity.None;
                        break;
                    }
                case 1:
                    {
                        ret.Parity = Parity.Odd;
                        break;
                    }
                case 2:
                    {
                        ret.Parity = Parity.Even;
                        break;
                    }
            }
            switch ((read[0] >> 14) & 0x01)
            {
                case 0:
                    {
                        ret.StopBits = StopBits.One;
                        break;
                    }
                case 1:
                    {
                        ret.StopBits = StopBits.Two;
                        break;
                    }
            }
            // Bit 15 set selects 7 data bits; clear selects 8.
            switch ((read[0] >> 15) & 0x01)
            {
                case 0:
                    {
                        ret.DataBits = 8;
                        break;
                    }
                case 1:
                    {
                        ret.DataBits = 7;
                        break;
                    }
            }
            return ret;
        }
    }
}
