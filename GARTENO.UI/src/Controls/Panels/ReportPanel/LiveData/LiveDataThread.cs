/*
 * Polls Modbus register blocks one at a time from a map of start address to end address. On each
 * tick of the background loop it publishes a ReadModbusDataMessage for one block, then advances
 * BlockIndex, returning to the first block after the last. Start copies the map into a new
 * concurrent dictionary, so later changes to the caller's map do not affect polling.
 */
using IXRITOR.Messages;
using GARTENO.Model.Messages.Modbus;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.UI.Controls.Panels.ReportPanel.LiveData
{
    internal class LiveDataThread : BackgroundThread
    {
        protected ConcurrentDictionary<int, int> _blocksToRead;

        public LiveDataThread()
        {
            BlockIndex = 0;
        }

        public int BlockIndex
        {
            get
            {
                if (!_threadIntSettings.TryGetValue("BlockIndex", out var blockIndex))
                {
                    // Reads as 1 if the key is missing, although the constructor stores 0.
                    return 1;
                }

                return blockIndex;
            }

            set
            {
                if (value < 0)
                {
                    return;
                }

                _threadIntSettings.AddOrUpdate("BlockIndex", value, (key, oldValue) => { return value; });
            }
        }

        protected void MainThreadAction()
        {
            if (_blocksToRead == null || _blocksToRead.Count == 0)
            {
                return;
            }

            var blockIndex = BlockIndex;
            if (blockIndex < 0 || blockIndex >= _blocksToRead.Count)
            {
                blockIndex = 0;
            }

            // Blocks are chosen by position in the key enumeration, and ConcurrentDictionary does
            // not guarantee any particular order.
            var startAddress = _blocksToRead.Keys.ElementAt(blockIndex);
            // The end address is inclusive, so a block from 100 to 109 reads 10 registers.
            var numRegs = (_blocksToRead[startAddress] - startAddress) + 1;

            #region Publish Read Command

            var readRegsMessage = new ReadModbusDataMessage(startAddress, numRegs);

            FactoryMessageService.Instance.Publish(readRegsMessage);

            #endregion Publish Read Command

            // After the last block the stored index points past the end; the range check above
            // resets it to 0 on the next tick.
            BlockIndex = ++blockIndex;
        }

        public void Start(IDictionary<int, int> blocksToRead)
        {
            if (blocksToRead == null || blocksToRead.Count == 0)
            {
                return;
            }

            _blocksToRead = new ConcurrentDictionary<int, int>(blocksToRead);

            BlockIndex = 0;
            Start(() =>
            {
                MainThreadAction();
            });
        }
    }
}
