/*
 * Merges Modbus address ranges into fewer blocks. It walks the ranges in start order. A range
 * joins the current block while the distance from the block start to the range end stays within
 * the maximum size; otherwise it opens a new block keyed by its own start address.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Modbus
{
    public class ModbusRangeOptimizer
    {
        public static Dictionary<int, int> RangesToDataBlocks(IDictionary<int, int> ranges, int _maxBlockSize = -1)
        {
            Dictionary<int, int> newDataBlocks = new Dictionary<int, int>();

            int maxBlock = _maxBlockSize != -1 ? _maxBlockSize : 125;
            // Starts far below any address, so with the default limit of 125 the first range with
            // a non-negative address opens a new block.
            int lastFrom = -1000;

            foreach (var rItem in ranges.OrderBy(x => x.Key))
            {
                int addrFrom = rItem.Key;
                // An end of 0 means a single address, and a reversed pair is swapped below.
                int addrTo = rItem.Value == 0 ? rItem.Key : rItem.Value;

                if (addrFrom > addrTo)
                {
                    int aux = addrTo;
                    addrTo = addrFrom;
                    addrFrom = aux;
                }

                // Example with limit 125: ranges 0–10 and 100–130 give 130 - 0 = 130 > 125, so two
                // blocks {0:10, 100:130}; ranges 0–10 and 50–60 merge into {0:60}.
                if (addrTo - lastFrom > maxBlock)
                {
                    lastFrom = addrFrom;
                    newDataBlocks[lastFrom] = addrTo;
                }
                else
                {
                    // Keeps the higher end, so a range that ends before the current end leaves the
                    // block as it is.
                    newDataBlocks[lastFrom] = Math.Max(newDataBlocks[lastFrom], addrTo);
                }
            }

            return newDataBlocks;
        }   
    }
}
