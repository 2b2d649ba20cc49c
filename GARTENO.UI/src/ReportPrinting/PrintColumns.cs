/*
 * Lists the columns a printed report row can fill. IReportPrintEntry keys its cell text by these
 * values, so each row supplies at most one text per column.
 */
using GARTENO.Model;
using GARTENO.UI.Interfaces.ReportPrinting;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Table = MigraDocCore.DocumentObjectModel.Tables.Table;

namespace GARTENO.UI.ReportPrinting
{
    internal enum PrintColumns
    {
        RegisterType,
        ReadWriteType,
        ModbusReadFx, 
        ModbusWriteFx, 
        Address,
        Address_Hex,
        /// <summary>
        /// The mask appears only in hex form; there is no decimal mask column.
        /// </summary>
        Mask_Hex,
        NumWords,
        Description, 
        LiveData,
    }
}
