// Stands in for NModbus's IModbusMaster: the holding-register requests GARTENO.Device sends.
using System;

namespace NModbus
{
    public interface IModbusMaster : IDisposable
    {
        IModbusTransport Transport { get; }

        /// <summary>Function 03.</summary>
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>Function 06.</summary>
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);

        /// <summary>Function 16.</summary>
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
    }
}
