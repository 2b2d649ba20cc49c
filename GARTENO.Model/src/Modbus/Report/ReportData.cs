/*
 * Pairs a description with a bit mask, all sixteen bits by default.
 */
namespace GARTENO.Model.Modbus.Report
{
    public class ReportData
    {
        public ushort DataMask = 0xFFFF;
        public string Description;
    }
}
