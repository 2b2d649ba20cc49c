/*
 * Lists candidate COM ports, and only while no connection is open. Ports of matching FTDI devices
 * come first, followed by the remaining system ports.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Tokens;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    class GetAutoScanPortsStrategy : BaseDeviceStrategy<ActionContainer<GetAutoScanPortsToken>, GetAutoScanPortsToken>
    {
        public GetAutoScanPortsStrategy(IDeviceInternal device) : base(device)
        {}

        protected override bool CanExecute { get { return (Device?.Modbus != null && !Device.Modbus.IsConnected); } }

        protected override void OnExecute(ActionContainer<GetAutoScanPortsToken> container)
        {
            List<string> ftdiPorts = Ftdi.FtdiDevice.GetAvailableSd2Garteno24Devices()
                .Select(dev => dev.GetComPort(true))
                .Where(x => !string.IsNullOrEmpty(x))
                .ToList();

            HashSet<string> knownPorts = new HashSet<string>(ftdiPorts);

            // System ports already found through FTDI are skipped, and the rest are sorted as
            // strings. With FTDI port COM7 and system ports COM7, COM3 and COM10, the list is
            // COM7, COM10, COM3.
            var portsInSystem = System.IO.Ports.SerialPort.GetPortNames()
                .Where(x => !knownPorts.Contains(x))
                .OrderBy(x => x);

            ftdiPorts.AddRange(portsInSystem);

            // An empty list sends a no-ports message instead of an empty port list.
            if (ftdiPorts.Any())
            {
                FeedbackHelper.Send.AutoScan.AvailablePortsMsg(ftdiPorts);
            }
            else
            {
                FeedbackHelper.Send.NoAvailablePortsMsg();
            }
        }
    }
}
