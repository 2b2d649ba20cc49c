using GARTENO.Model;
using GARTENO.UI.Dialogs;
using GARTENO.UI.Interfaces.ReportPrinting;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Diagnostics.Eventing.Reader;
using System.Windows;

using Table = MigraDoc.DocumentObjectModel.Tables.Table;

namespace GARTENO.UI.ReportPrinting
{
    /// <summary>
    /// Only two states exist, so any entry that is not Printable is excluded from the report.
    /// </summary>
    internal enum PrintStates
    {
        Printable,
        NotPrintable
    }
}
