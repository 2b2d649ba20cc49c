/*
 * Probes one COM port for the device by trying serial settings in turn. Each try uses a throwaway
 * ModbusInterface that is disposed after the attempt. A message goes out before each try, and one
 * found or not-found message goes out at the end.
 */
using GARTENO.Device.Params;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.Tokens;
using FTD2XX_NET;
using System;
using System.IO.Ports;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    class AutoScanStrategy : BaseStrategy<Actions.ActionContainer<AutoScanToken>, AutoScanToken>
    {
        protected override void OnExecute(Actions.ActionContainer<AutoScanToken> container)
        {
            int[] baudRates = new int[] { 9600, 115200, 57600, 38400, 19200, 4800, 2400 };
            int[] dataBitsAll = new int[] { 8, 7 };
            Parity[] parities = new Parity[] { Parity.None, Parity.Even, Parity.Odd };
            StopBits[] stopBits = new StopBits[] { StopBits.One, StopBits.Two };

            IConnectionParams foundParams = null;

            try
            {
                // Parity is the outermost loop and baud rate the innermost. The first try is no
                // parity, 8 data bits and one stop bit at 9600 baud, and at most 3 × 2 × 2 × 7 =
                // 84 combinations are tried.
                foreach (Parity parity in parities)
                {
                    foreach (int dataBits in dataBitsAll)
                    {
                        foreach (StopBits stopBit in stopBits)
                        {
                            foreach (int baudRate in baudRates)
                            {

                                using (var modbus = new ModbusInterface())
                                {
                                    ConnectionParams param = new ConnectionParams
                                    {
                                        ComPort = container.Action.ComPort,
                                        BaudRate = baudRate,
                                        DataBits = (byte)dataBits,
                                        Parity = parity,
                                        StopBits = stopBit,

                                    };

                                    FeedbackHelper.Send.AutoScan.TryingComPortMsg(param);

                                    var result = modbus.TestAutoScanParams(param, out foundParams);

                                    // Throwing leaves all four loops at once. The empty catch
                                    // below also swallows any exception raised by a probe, which
                                    // likewise ends the scan.
                                    if (result == TestAutoScanResult.PortAlreadyInUse)
                                        throw new Exception(); //Break waiting for other attempts...

                                    // foundParams is an out argument overwritten on every try, so
                                    // after the loops it holds whatever the last call wrote. That
                                    // value alone decides the final message.
                                    if (result == TestAutoScanResult.ParamsOk && foundParams != null)
                                        throw new Exception(); //Break waiting for other attempts...
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Break by exception
            }


            if (foundParams != null)
            {
                FeedbackHelper.Send.AutoScan.DeviceFoundMsg(foundParams);
            }
            else
            {
                FeedbackHelper.Send.AutoScan.DeviceNotFoundMsg(container.Action.ComPort);
            }
        }
    }
}
