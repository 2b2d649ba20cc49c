// Stands in for NModbus's ModbusFactory: builds the RTU master over a stream resource.
namespace NModbus
{
    public class ModbusFactory
    {
        public IModbusMaster CreateRtuMaster(IStreamResource streamResource)
        {
            return new ModbusRtuMaster(new ModbusRtuTransport(streamResource));
        }
    }
}
