/*
 * Resets and copies serial settings, and converts them to and from device connection parameters.
 * The two conversions cast enum values by their numbers, map stop bits by a two-or-one test and
 * map parity with a switch. Each conversion returns null for null input.
 */
using System;
using System.IO.Ports;
using System.Linq;
using GARTENO.Device.Params;
using GARTENO.Model.Interfaces.Rs485;

namespace GARTENO.Model.Rs485
{
    public static class Rs485SettingsExtensions
    {
        /// <summary>
        /// The baud rate comes from this parameter, not from DefaultValues, so a caller can reset
        /// to the USB rate by passing BaudRates._115200.
        /// </summary>
        public static void Reset(this IRs485Settings settings, BaudRates baudRate = BaudRates._9600)
        {
            settings.ComPort = Rs485Settings.DefaultValues.ComPort;
            settings.ModbusAddress = Rs485Settings.DefaultValues.ModbusAddress;
            settings.BaudRate = baudRate;
            settings.DataLength = Rs485Settings.DefaultValues.DataLength;
            settings.Parity = Rs485Settings.DefaultValues.Parity;
            settings.StopBit = Rs485Settings.DefaultValues.StopBit;
        }

        public static void CopyFrom(this IRs485Settings settings, IRs485Settings otherSettings)
        {
            if(settings == null || otherSettings == null) { return; }
            if (settings == otherSettings) { return; }

            settings.ComPort = otherSettings.ComPort;
            settings.ModbusAddress = otherSettings.ModbusAddress;
            settings.BaudRate = otherSettings.BaudRate;
            settings.DataLength = otherSettings.DataLength;
            settings.Parity = otherSettings.Parity;
            settings.StopBit = otherSettings.StopBit;
        }

        /// <summary>
        /// Convert Driver settings to a ConnectionParams object (DriverDial).
        /// </summary>
        /// <param name="settings">Driver Settings</param>
        /// <returns>Connection Params object</returns>
        public static IConnectionParams ToConnectionParams(this IRs485Settings settings)
        {
            if(settings == null) { return null; }

            // The byte casts keep only the low byte, so address 300 becomes 44. BaudRate passes
            // the enum's underlying number. Any stop bit value other than Two maps to One.
            var connectionParams = new ConnectionParams
            {
                ComPort = settings.ComPort,
                Address = (byte)settings.ModbusAddress,
                BaudRate = (int)settings.BaudRate,
                DataBits = (byte)settings.DataLength,
                StopBits = (settings.StopBit == Rs485.StopBits.Two) ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One
            };

            switch (settings.Parity)
            {
                case Parities.Odd: connectionParams.Parity = System.IO.Ports.Parity.Odd; break;
                case Parities.Even: connectionParams.Parity = System.IO.Ports.Parity.Even; break;
                // Any parity value other than Odd or Even becomes None.
                default: connectionParams.Parity = System.IO.Ports.Parity.None; break;
            }

            return connectionParams;
        }

        /// <summary>
        /// Convert the Driver Dial connection params to a Driver Settings
        /// </summary>
        /// <param name="_params">Connecton params from Driver Dial</param>
        /// <returns>Driver Settings Model</returns>
        public static IRs485Settings ToRs485Settings(this IConnectionParams _params)
        {
            if(_params == null) { return null; }

            // The constructor's reset and flag clearing run first, then the initializer sets every
            // field except Parity. The enum casts do no range check, so a baud rate or data bit
            // count with no matching member still yields an enum holding that number. OnePointFive
            // and None stop bits become One.
            var rs485 = new Rs485Settings
            {
                ComPort = _params.ComPort,
                ModbusAddress = _params.Address,
                BaudRate = (BaudRates)_params.BaudRate,
                DataLength = (DataLengths)_params.DataBits,
                StopBit = (_params.StopBits == System.IO.Ports.StopBits.Two) ? Rs485.StopBits.Two : Rs485.StopBits.One
            };

            switch (_params.Parity)
            {
                case Parity.Odd: rs485.Parity = Parities.Odd; break;
                case Parity.Even: rs485.Parity = Parities.Even; break;
                // Port parities such as Mark or Space have no case here and fall back to None, so
                // a round trip through both conversions can lose them.
                default: rs485.Parity = Parities.None; break;
            }

            return rs485;
        }
    }
}
