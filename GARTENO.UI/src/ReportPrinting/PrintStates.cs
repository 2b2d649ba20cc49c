/*
 * Two-valued state that tells whether a report item can be printed.
 */
using GARTENO.Model;
using GARTENO.UI.Dialogs;
using GARTENO.UI.Interfaces.ReportPrinting;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using System.Diagnostics.Eventing.Reader;
using System.Windows;

using Table = MigraDocCore.DocumentObjectModel.Tables.Table;

namespace GARTENO.UI.ReportPrinting
{
    /// <summary>
    /// Printable is the first member and so equals zero, which makes it the value of any
    /// uninitialised PrintStates field.
    /// </summary>
    internal enum PrintStates
    {
        Printable,
        NotPrintable
    }
}
