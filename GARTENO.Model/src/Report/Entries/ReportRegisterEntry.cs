/*
 * Report entry for a register at a ushort address, with a list of described masked parts. The word
 * count defaults to 1 and access defaults to ReadOnly.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Report;

namespace GARTENO.Model.Report.Entries
{
    public class ReportRegisterEntry : IReportRegisterEntry
    {
        public IoType TableType { get; set; }
        public ushort Address { get; set; }
        public ushort NumWords { get; set; } = 1;
        public List<IReportRegisterData> Data { get; protected set; }
        public ReadWriteTypes ReadWriteType { get; set; } = ReadWriteTypes.ReadOnly;

        /// <summary>
        /// Passes 0xFFFF to the mask constructor, so the single data part covers the whole 16-bit
        /// register.
        /// </summary>
        public ReportRegisterEntry(ushort address, string description)
            : this(address, 0xFFFF, description)
        {
        }

        /// <summary>
        /// Each constructor seeds Data with exactly one part. TableType is left at its enum
        /// default.
        /// </summary>
        public ReportRegisterEntry(ushort address, ushort dataMask, string description)
        {
            Address = address;
            Data = new List<IReportRegisterData>
            {
                new ReportRegisterData {DataMask = dataMask, Description = description}
            };
        }
    }
}
