/*
 * Register-to-value map for a queued write.
 */
using System.Collections.Generic;

namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class WriteModbusToken : IActionToken, IBackgroundActionToken
    {
        public IDictionary<ushort, ushort> ModbusMap { get; private set; }

        public WriteModbusToken(IDictionary<ushort, ushort> data)
        {
            // A null map leaves ModbusMap null instead of throwing.
            if (data == null) return;

            // Copies the caller's map, so later changes to it do not reach the queued write.
            ModbusMap = new Dictionary<ushort, ushort>();
            foreach (var pair in data)
            {
                ModbusMap.Add(pair.Key, pair.Value);
            }
        }


    }
}
