/*
 * Holds the title, subject and author text for a printed report document; each field starts as an
 * empty string.
 */
namespace GARTENO.UI.Controls.Panels.ReportPanel.Printing
{
    class DocumentInfoData
    {
        public string Title = string.Empty;
        public string Subject = string.Empty;
        public string Author = string.Empty;
    }
}
