/*
 * Base for strategies that need the device itself, such as its Modbus property, interface reset or
 * background thread control, rather than only a Modbus interface.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.Tokens;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    abstract class BaseDeviceStrategy<C, T> : BaseStrategy<C, T>
        where C : ActionContainer<T>
        where T : IActionToken
    {
        protected readonly IDeviceInternal Device;

        public BaseDeviceStrategy(IDeviceInternal device)
        {
            Device = device;
        }
    }
}
