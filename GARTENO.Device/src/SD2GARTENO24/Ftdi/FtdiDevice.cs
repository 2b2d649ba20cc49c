/*
 * Wraps an FTDI USB-serial bridge that sits in front of an STM32. Static methods list the attached
 * bridges as FtdiDevice instances. Each instance opens the one shared driver handle by serial
 * number, reads the COM port name, sets line parameters and pulses the CBUS and RTS lines to put
 * the microcontroller into boot or run mode. The extension methods chain Connect, the mode switch,
 * optional port setup and Disconnect, so the handle is released when a sequence finishes.
 * FtdiPortParams turns System.IO.Ports settings into the driver's byte codes and throws on values
 * it does not map.
 */
using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Device.Params;
using System.IO.Ports;
using System.Threading;

namespace GARTENO.Device.SD2GARTENO24.Ftdi
{
    /// <summary>
    /// Only one device can be open at a time, because the driver handle is static and shared by
    /// every instance.
    /// </summary>
    internal class FtdiDevice : IFtdiDevice
    {
        /// <summary>
        /// Entry from the driver's device list, captured when the device was listed; SerialNumber
        /// and Description read from it.
        /// </summary>
        private readonly FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE _deviceInfo;

        /// <summary>
        /// Every instance calls this one driver object, so any call acts on whichever device is
        /// currently open.
        /// </summary>
        private static readonly FTD2XX_NET.FTDI _ftdiUsbInterface = new FTD2XX_NET.FTDI();
        /// <summary>
        /// Owner of the open handle. Connect and Disconnect compare against it by reference.
        /// </summary>
        private static IFtdiDevice _openDevice = null;
        private static readonly IEnumerable<IFtdiDevice> EmptyDeviceList = new IFtdiDevice[]{};


        /// <summary>
        /// Returns the empty list if the count query fails, if it finds zero devices, or if reading
        /// the list fails.
        /// </summary>
        public static IEnumerable<IFtdiDevice> GetAvailableFtdiDevices()
        {
            uint numDevices = 0;

            if (_ftdiUsbInterface.GetNumberOfDevices(ref numDevices) != FTDI.FT_STATUS.FT_OK || numDevices == 0)
                return EmptyDeviceList;

            var deviceList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];
            if (_ftdiUsbInterface.GetDeviceList(deviceList) != FTDI.FT_STATUS.FT_OK)
                return EmptyDeviceList;

            // The query is deferred, so each enumeration of the result builds new FtdiDevice
            // objects. Connect's reference check treats instances from two enumerations as
            // different owners, even when they describe the same bridge.
            var ret = from x in deviceList
                      select new FtdiDevice(x) as IFtdiDevice;
            return ret;
        }
        public static IEnumerable<IFtdiDevice> GetAvailableSd2Garteno24Devices()
        {
            // Only bridges whose USB description exactly matches this string are treated as the
            // product.
            return GetAvailableFtdiDevices().Where(x => x.Description == "SD2GARTENO24");
        }

        protected FtdiDevice(FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }
        /// <summary>
        /// The finalizer closes the shared handle only if this instance is the one holding it.
        /// </summary>
        ~FtdiDevice()
        {
            Disconnect();
        }


        public string SerialNumber
        {
            get
            {
                return _deviceInfo?.SerialNumber;
            }
        }
        public string Description
        {
            get
            {
                return _deviceInfo?.Description;
            }
        }
        
        public Boolean Connect()
        {
            // The current owner gets true without the device being reopened.
            if (_openDevice == this)
                return true;

            // Another instance's handle is closed first. If the open below then fails, no instance
            // is left owning the handle.
            if (_openDevice != null)
                _openDevice.Disconnect();

            if (_ftdiUsbInterface.OpenBySerialNumber(SerialNumber) == FTDI.FT_STATUS.FT_OK)
            {
                _openDevice = this;
                return true;
            }

            return false;
        }
        public void Disconnect()
        {
            // An instance that does not own the handle returns without touching it, so its
            // Disconnect or finalizer never closes another instance's device.
            if (_openDevice != this)
                return;

            if ((_ftdiUsbInterface.IsOpen))
                _ftdiUsbInterface.Close();
               
            _openDevice = null;
        }
        public string GetComPort(bool autoConnect = false)
        {
            // If this device is already open, the handle is left as it is; otherwise it is opened
            // just for this query and closed again.
            autoConnect &= (_openDevice != this);
            if (autoConnect)
                Connect();

            string ret;
            // The status of this call is ignored; the caller gets whatever string the driver wrote
            // out.
            _ftdiUsbInterface.GetCOMPort(out ret);

            if (autoConnect)
                Disconnect();

            return ret;
        }
        public bool SetComPortParams(IFtdiPortParams portParams)
        {
            // Only the baud rate status decides the result. The status of the data-characteristics
            // call is not checked.
            if (_ftdiUsbInterface.SetBaudRate(portParams.BaudRate) != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                return false;

            _ftdiUsbInterface.SetDataCharacteristics(portParams.WordLength, portParams.StopBits, portParams.Parity);
            return true;
        }

        public void ForceStm32Mode(Stm32Mode mode)
        {
            // Mask 0xF0 drives the CBUS lines low, which holds the microcontroller in reset while
            // RTS selects boot or run; 0xFF then releases it. Each 100 ms pause lets the lines
            // settle.
            _ftdiUsbInterface.SetBitMode(0xF0, FTD2XX_NET.FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
            Thread.Sleep(100);

            _ftdiUsbInterface.SetRTS(mode == Stm32Mode.Boot);
            Thread.Sleep(100);

            _ftdiUsbInterface.SetBitMode(0xFF, FTD2XX_NET.FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Same low-then-high CBUS pulse as ForceStm32Mode, but RTS is left as it is, so the
        /// restart uses whatever mode RTS already selects.
        /// </summary>
        public void ResetStm32()
        {
            _ftdiUsbInterface.SetBitMode(0xF0, FTD2XX_NET.FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
            Thread.Sleep(100);

            _ftdiUsbInterface.SetBitMode(0xFF, FTD2XX_NET.FTDI.FT_BIT_MODES.FT_BIT_MODE_CBUS_BITBANG);
            Thread.Sleep(100);
        }
    }


    internal static class FtdiDeviceExtensions
    {
        /// <summary>
        /// Returns the COM port name with 38400 baud, 8 data bits, even parity and one stop bit, so
        /// the port can then be opened as an ordinary serial port. The driver handle is closed
        /// again before returning.
        /// </summary>
        public static IConnectionParams PrepareForStm32FwUpdate(this IFtdiDevice ftdiDevice)
        {
            ftdiDevice.Connect();

            ftdiDevice.ForceStm32Mode(Stm32Mode.Boot);

            // The STM32 bootloader runs 8E1, here at 38400 baud; GetComPort(false) needs the
            // handle that Connect opened above.
            var ret = ConnectionParamsFactory.FromSpecificParams(ftdiDevice.GetComPort(false), 38400, 8, StopBits.One, Parity.Even, 0);
            
            // The result of SetComPortParams is ignored, so the settings are returned even if the
            // baud rate was rejected.
            ftdiDevice.SetComPortParams(FtdiPortParams.FromConnectionParams(ret));

            ftdiDevice.Disconnect();

            return ret;
        }

        /// <summary>
        /// Same open, switch and close sequence as the boot path, with RTS released so the
        /// microcontroller restarts into its firmware.
        /// </summary>
        public static void ExitStm32FwUpdateMode(this IFtdiDevice ftdiDevice)
        {
            ftdiDevice.Connect();

            ftdiDevice.ForceStm32Mode(Stm32Mode.Run);

            ftdiDevice.Disconnect();
        }
    }

    internal class FtdiPortParams : IFtdiPortParams
    {
        /// <summary>
        /// These defaults apply only to the private constructor; FromConnectionParams always sets
        /// all four.
        /// </summary>
        public uint BaudRate { get; private set; } = 0;
        public byte WordLength { get; private set; } = 8;
        public byte StopBits { get; private set; } = FTDI.FT_STOP_BITS.FT_STOP_BITS_1;
        public byte Parity { get; private set; } = FTDI.FT_PARITY.FT_PARITY_NONE;

        private FtdiPortParams() { }

        public static IFtdiPortParams FromConnectionParams(IConnectionParams portParams)
        {
            // Math.Abs keeps a negative setting from wrapping to a huge unsigned baud rate.
            var baudRate = (uint)Math.Abs(portParams.BaudRate);

            byte wordLenght;
            // Only 7 or 8 data bits are accepted. The 8 passed by PrepareForStm32FwUpdate maps
            // straight to 8.
            switch (portParams.DataBits)
            {
                case 7:
                    {
                        wordLenght = 7;
                        break;
                    }
                case 8:
                    {
                        wordLenght = 8;
                        break;
                    }
                default:
                    throw new Exception("Invalid value: WordLength");
            }

            byte stopBit;
            // StopBits.None and OnePointFive have no mapping here and throw.
            switch (portParams.StopBits)
            {
                case System.IO.Ports.StopBits.One:
                    {
                        stopBit = FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_1;
                        break;
                    }
                case System.IO.Ports.StopBits.Two:
                    {
                        stopBit = FTD2XX_NET.FTDI.FT_STOP_BITS.FT_STOP_BITS_2;
                        break;
                    }
                default:
                    throw new Exception("Invalid value: StopBits");
            }

            byte parity;
            // Each of the five named Parity values has a matching driver code; the default case
            // catches out-of-range casts.
            switch (portParams.Parity)
            {
                case System.IO.Ports.Parity.Even:
                    {
                        parity = FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_EVEN;
                        break;  
                    }
                case System.IO.Ports.Parity.Mark:
                    {
                        parity = FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_MARK;
                        break;
                    }
                case System.IO.Ports.Parity.None:
                    {
                        parity = FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_NONE;
                        break;
                    }
                case System.IO.Ports.Parity.Odd:
                    {
                        parity = FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_ODD;
                        break;
                    }
                case System.IO.Ports.Parity.Space:
                    {
                        parity = FTD2XX_NET.FTDI.FT_PARITY.FT_PARITY_SPACE;
                        break;
                    }
                default:
                    throw new Exception("Invalid value: Parity");
            }

            return new FtdiPortParams()
            {
                BaudRate = baudRate,
                WordLength = wordLenght,
                StopBits = stopBit,
                Parity = parity
            };
        }
    }
}
