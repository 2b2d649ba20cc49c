/*
 * Opens the Modbus connection from the token's serial settings and then starts the device's
 * background worker. It refuses to run while a connection is already open.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Tokens;
using System;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    class ConnectStrategy : BaseDeviceStrategy<ActionContainer<ConnectToken>, ConnectToken>
    {
        public ConnectStrategy(IDeviceInternal device) : base(device)
        { }

        protected override bool CanExecute { get { return (Device?.Modbus != null && !Device.Modbus.IsConnected); } }

        protected override void OnExecute(ActionContainer<ConnectToken> container)
        {
            var connectParams = Params.ConnectionParamsFactory.FromConnectToken(container.Action);

            Device.Modbus.OpenConnection(connectParams);

            // Reached only after a successful open; if OpenConnection throws, the worker is not
            // started.
            Device.StartBackgroundThread();
        }
    }
}
