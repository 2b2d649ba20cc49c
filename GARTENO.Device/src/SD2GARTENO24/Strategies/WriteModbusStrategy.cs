/*
 * Writes a map of register address to value using Write Multiple Registers. Runs of consecutive
 * addresses are grouped, and each request carries at most 123 registers, the most that one such
 * Modbus request can carry. Progress is reported per register and ends at 100 percent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Modbus;
using GARTENO.Device.SD2GARTENO24.Tokens;
using GARTENO.Device.Messages;
using GARTENO.Device.Messages.Helpers;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    internal class WriteModbusStrategy : BaseModbusStrategy<ActionContainer<WriteModbusToken>, WriteModbusToken>
    {
        public WriteModbusStrategy(IModbusInterface modbusInterface) : base(modbusInterface) { }

        protected override void OnExecute(ActionContainer<WriteModbusToken> container)
        {
            var progressHelper = ProgressHelper.CreateFrom(FeedbackHelper);
            // A null map returns before any progress is reported; an empty map sends nothing but
            // still reports 100 percent.
            if (container.Action.ModbusMap == null)
            {
                return;
            }

            // try create multiple writes
            ushort firstAddress = 0;
            ushort lastSentAddress = 0;
            var valuesToWrite = new List<ushort>();
            int index = 0, size = container.Action.ModbusMap.Count;
            // Keys are walked in ascending order. For keys 10, 11, 12 and 20, a gap at 20 flushes
            // three values starting at 10, and the final flush writes one value at 20.
            foreach (var item in container.Action.ModbusMap.OrderBy(k=>k.Key))
            {
                if(valuesToWrite.Count == 0)
                {
                    // The first register of a new batch sets the start address that the whole
                    // batch is written to.
                    firstAddress = item.Key;
                }
                else
                    if (item.Key != lastSentAddress + 1 || valuesToWrite.Count == 123)
                {
                    // Sent when the address breaks the run or the batch already holds 123 values;
                    // the current item then starts the next batch.
                    Modbus.Master.WriteMultipleRegisters(Modbus.SlaveAddress, firstAddress, valuesToWrite.ToArray());
                    valuesToWrite.Clear();
                    firstAddress = item.Key;
                }
                valuesToWrite.Add(item.Value);
                lastSentAddress = item.Key;
                progressHelper.NotifyProgress(index++, size);
            }
            if(valuesToWrite.Count > 0)
            {
                Modbus.Master.WriteMultipleRegisters(Modbus.SlaveAddress, firstAddress, valuesToWrite.ToArray());
                valuesToWrite.Clear();
            }
            progressHelper.NotifyPercentage(100);
        }
    }
}
