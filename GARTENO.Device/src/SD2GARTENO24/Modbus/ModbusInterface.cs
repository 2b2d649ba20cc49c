/*
 * Opens a Modbus RTU link over a serial port, checks that the expected device answers, and keeps a
 * copy of the parameters as the connected state. OpenConnection must succeed before Master is
 * usable. CloseConnection closes the port, clears Params, then disposes the master, adapter and
 * port. TestAutoScanParams tries one candidate setting through OpenConnection, then reads the
 * device's own configuration register.
 */
using GARTENO.Device.Params;
using NModbus;
using NModbus.Serial;
using System;
using System.IO.Ports;

namespace GARTENO.Device.SD2GARTENO24.Modbus
{
    internal class ModbusInterface : DisposableObject, IModbusInterface
    {
        private SerialPortAdapter _adapter;
        private SerialPort _port;

        public IModbusMaster Master { get; private set; } = null;
        public IConnectionParams Params { get; private set; } = null;
        /// <summary>
        /// Params is set only by OpenConnection after the device check passes, and CloseConnection
        /// resets it.
        /// </summary>
        public Boolean IsConnected { get { return Params != null; } }
        /// <summary>
        /// Reads as 0 while no connection is open.
        /// </summary>
        public Byte SlaveAddress { get { return Params?.Address ?? 0; } }

        public Boolean OpenConnection(IConnectionParams openParams)
        {
            try
            {
                _port = new SerialPort(openParams.ComPort)
                {
                    BaudRate = openParams.BaudRate,
                    DataBits = (int)openParams.DataBits,
                    Parity = openParams.Parity,
                    StopBits = openParams.StopBits,
                };
                _port.Open();
            }
            catch(Exception ex)
            {
                throw ex;
            }

            _adapter = new SerialPortAdapter(_port);

            var factory = new ModbusFactory();
            Master = factory.CreateRtuMaster(_adapter);

            // A 100 ms timeout keeps the identity probe short when the settings or the device are
            // wrong; later traffic gets 500 ms.
            Master.Transport.ReadTimeout = 100;
            // On a wrong device the port is closed and an exception thrown, so Params stays null.
            if (!Master.IsConnectedToRightDevice(openParams.Address))
            {
                _port.Close();
                throw new Exception("WrongDevice");
            }

            Master.Transport.ReadTimeout = 500;
            Master.Transport.WriteTimeout = 500;

            Params = new ConnectionParams()
            {
                ComPort = openParams.ComPort,
                BaudRate = openParams.BaudRate,
                DataBits = openParams.DataBits,
                Parity = openParams.Parity,
                StopBits = openParams.StopBits,
                Address = openParams.Address
            };

            // Every shown path either returns true or throws.
            return true;
        }
        public void CloseConnection()
        {
            EnsurePortClosed();

            Params = null;
            // Params is cleared first, so IsConnected already reads false.
            Dispose(true);
        }
        private void EnsurePortClosed()
        {
            if (_port != null && _port.IsOpen)
            {
                _port.Close();
            }
        }

        protected override void DisposeManagedComponents()
        {
            // Pulizia risorse alla distruzione dell'oggetto
            EnsurePortClosed();
            
            // Each field is nulled after disposal, so a second run finds nothing to close or
            // dispose.
            Master?.Dispose();
            Master = null;

            _adapter?.Dispose();
            _adapter = null;
            _port?.Dispose();
            _port = null;
        }

        public TestAutoScanResult TestAutoScanParams(IConnectionParams paramsToTest, out IConnectionParams foundParams)
        {
            foundParams = null;

            try
            {
                if (!OpenConnection(paramsToTest))
                    return TestAutoScanResult.ParamsNotOk;
            }
            catch (UnauthorizedAccessException ex)
            {
                // SerialPort.Open raises UnauthorizedAccessException when another process holds
                // the port.
                return TestAutoScanResult.PortAlreadyInUse;
            }
            catch (Exception ex)
            {
                return TestAutoScanResult.ParamsNotOk;
            }

            var readParams = Master.ReadConnectionParams(); // Eseguo la prima lettura stando attento a possibili inconsistenze dei parametri proposti
            if (readParams == null)
                return TestAutoScanResult.ParamsNotOk;

            // The address comes from the device and the serial settings from the candidate that
            // worked; the connection stays open afterwards.
            foundParams = new ConnectionParams()
            {
                Address = readParams.Address,
                BaudRate = paramsToTest.BaudRate,
                DataBits = paramsToTest.DataBits,
                Parity = paramsToTest.Parity,
                StopBits = paramsToTest.StopBits,
                ComPort = paramsToTest.ComPort,
            };
            return TestAutoScanResult.ParamsOk;
        }
    }
}
