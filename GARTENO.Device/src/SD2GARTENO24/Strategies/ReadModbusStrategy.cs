/*
 * Reads a run of holding registers in blocks of at most 125 and keys each value by its register
 * address. It reports progress after each block and finally sends the whole map.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.Tokens;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    class ReadModbusStrategy : BaseModbusStrategy<ActionContainer<ReadModbusToken>, ReadModbusToken>
    {
        public ReadModbusStrategy(IModbusInterface modbusInterface) : base(modbusInterface)
        {}

        protected override void OnExecute(ActionContainer<ReadModbusToken> container)
        {
            var progress = Messages.Helpers.ProgressHelper.CreateFrom(FeedbackHelper);

            Dictionary<ushort, ushort> readCollection = new Dictionary<ushort, ushort>(container.Action.NumberOfRegisters);

            //Read in chunks of 125 registers per time...
            ushort currentAddress = container.Action.StartAddress;
            ushort numberOfRegistersToRead = container.Action.NumberOfRegisters;
            ushort remainingReads = numberOfRegistersToRead;

            // A count of zero skips the loop and sends an empty map.
            while (remainingReads > 0)
            {
                // For example, 300 registers from address 100 are read as 125 at 100, 125 at 225
                // and 50 at 350, with progress 125, 250 and 300 of 300.
                ushort nReads = Math.Min(remainingReads, (ushort)125);

                var regResults = Modbus.Master.ReadHoldingRegisters(Modbus.SlaveAddress, currentAddress, nReads);

                foreach (var dat in regResults)
                {
                    // The address advances once per returned value, so the keys follow the
                    // registers actually returned.
                    readCollection.Add(currentAddress, dat);
                    currentAddress++;
                }

                remainingReads -= nReads;

                progress.NotifyProgress(numberOfRegistersToRead - remainingReads, numberOfRegistersToRead);
            }

            FeedbackHelper.Send.ModbusDataMsg(readCollection);

        }

    }
}
