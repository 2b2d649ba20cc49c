/*
 * Holds title, subject and author metadata for a generated document.
 */
namespace GARTENO.UI.Interfaces.ReportPrinting
{
    internal interface IDocInfoData
    {
        string Title { get; set; }

        string Subject { get; set; }

        string Author { get; set; }
    }
}
