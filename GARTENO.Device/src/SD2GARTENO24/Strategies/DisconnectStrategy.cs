/*
 * Closes the open Modbus connection and replaces the device's Modbus interface, so the next access
 * builds a new one. It then stops the background worker. It does nothing unless a connection is
 * open.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Tokens;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    class DisconnectStrategy : BaseDeviceStrategy<ActionContainer<DisconnectToken>, DisconnectToken>
    {
        public DisconnectStrategy(IDeviceInternal device) : base(device)
        { }

        protected override bool CanExecute { get { return (Device?.Modbus != null && Device.Modbus.IsConnected); } }

        protected override void OnExecute(ActionContainer<DisconnectToken> container)
        {
            Device.Modbus.CloseConnection();

            Device.ResetModbusInterface();

            Device.StopBackgroundThread();
        }
    }
}
