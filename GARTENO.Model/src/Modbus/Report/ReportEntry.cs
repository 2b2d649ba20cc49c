/*
 * Describes one report item at a register address: its register kind, its table type, its word
 * count (one by default) and a list of mask and description pairs.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Modbus.Report
{
    public class ReportEntry
    {
        public enum EntryTypes
        {
            HoldingRegister,
            InputRegister
        }

        public IoType TableType;
        public EntryTypes EntryType;
        public List<ReportData> Data { get; protected set; }
        public ushort Address;
        public ushort NumWords = 1;
        /// <summary>
        /// Without a mask, the single data item covers all bits, 0xFFFF.
        /// </summary>
        public ReportEntry(ushort address, string description) : this(address, 0xFFFF, description) {}
        /// <summary>
        /// Data starts with exactly one item. TableType and EntryType keep their default values
        /// until they are set.
        /// </summary>
        public ReportEntry(ushort address, ushort dataMask, string description)
        {
            Address = address;
            Data = new List<ReportData>
            {
                new ReportData
                {
                    DataMask = dataMask,
                    Description = description
                }
            };
        }
    }

}
