/*
 * Writes a configuration like a normal register write, bracketed by writing PassKeyOn and then
 * PassKeyOff to the PassKey register of the same slave.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.Tokens;
using static GARTENO.Device.SD2GARTENO24.Modbus.Values;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    class DownloadConfigurationStrategy : WriteModbusStrategy
    {
        public DownloadConfigurationStrategy(IModbusInterface modbusInterface) : base(modbusInterface)
        {}


        protected override void OnExecute(ActionContainer<WriteModbusToken> container)
        {
            Modbus.Master.WriteSingleRegister(Modbus.SlaveAddress, Addresses.PassKey, PassKeyOn);
            base.OnExecute(container);
            // Reached only if the writes before it succeed. Otherwise the exception goes to
            // BaseStrategy.Execute without this write.
            Modbus.Master.WriteSingleRegister(Modbus.SlaveAddress, Addresses.PassKey, PassKeyOff);
        }
    }
}
