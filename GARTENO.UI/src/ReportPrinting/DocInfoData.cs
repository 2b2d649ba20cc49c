/*
 * Holds a report's title, subject and author; title and subject share one default text.
 */
using GARTENO.UI.Interfaces.ReportPrinting;

namespace GARTENO.UI.ReportPrinting
{
    class DocInfoData : IDocInfoData
    {
        public string Title { get; set; } = "Modbus Report";

        public string Subject { get; set; } = "Modbus Report";

        public string Author { get; set; } = string.Empty;
    }
}
