// Stands in for NModbus's transport: the timeouts a master's requests wait for, in milliseconds.
namespace NModbus
{
    public interface IModbusTransport
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
    }
}
