/*
 * Base for strategies that work through a Modbus interface passed in. They run only while that
 * interface exists and reports a connection; otherwise BaseStrategy.Execute stops them before
 * OnExecute.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.Tokens;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    abstract class BaseModbusStrategy<C, T> : BaseStrategy<C, T>
        where C : ActionContainer<T>
        where T : IActionToken
    {
        protected IModbusInterface Modbus;

        internal BaseModbusStrategy(IModbusInterface modbusInterface)
        {
            Modbus = modbusInterface;
        }

        protected override bool CanExecute { get { return Modbus != null && Modbus.IsConnected; } }

    }
}
