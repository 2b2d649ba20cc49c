/*
 * Holds what every report table needs before a format-specific subclass lays it out: the title,
 * the columns to print in order, and the entries. The constructor copies the columns and the
 * entries into new lists. HeaderText turns a column into its Keys header entry, which the
 * subclasses write into their header rows.
 */
using GARTENO.UI.Interfaces.ReportPrinting;
using System.Collections.Generic;
using Keys = GARTENO.Localization.Keys;

namespace GARTENO.UI.ReportPrinting.Printers.Base
{
    /// <summary>
    /// One titled table of a report: the given columns, in the given order, one row per entry.
    /// </summary>
    internal abstract class BaseReportTable
    {
        protected BaseReportTable(string titleString, IEnumerable<PrintColumns> columns, IEnumerable<IReportPrintEntry> entries)
        {
            TitleString = titleString;
            // The copy keeps the table's column order fixed even if the caller's sequence changes
            // later; a null columns argument makes the List constructor throw.
            PrintedColumns = new List<PrintColumns>(columns);
            // A null entries argument gives an empty table, which prints its headers and no rows.
            Entries = new List<IReportPrintEntry>(entries ?? new IReportPrintEntry[0]);
        }

        public string TitleString { get; }

        public List<PrintColumns> PrintedColumns { get; }

        public List<IReportPrintEntry> Entries { get; }

        /// <summary>
        /// Writes one row per entry; a column the entry lacks stays empty.
        /// </summary>
        public abstract void FillContents();

        /// <summary>
        /// Header text of a column, in the panel's language.
        /// </summary>
        protected static string HeaderText(PrintColumns column)
        {
            switch (column)
            {
                case PrintColumns.RegisterType:
                    return Keys.Windows.ReportsPanel.Columns.RegisterType;
                case PrintColumns.ReadWriteType:
                    return Keys.Windows.ReportsPanel.Columns.ReadWriteType;
                case PrintColumns.ModbusReadFx:
                    return Keys.Windows.ReportsPanel.Columns.ModbusReadFx;
                case PrintColumns.ModbusWriteFx:
                    return Keys.Windows.ReportsPanel.Columns.ModbusWriteFx;
                case PrintColumns.Address:
                    return Keys.Windows.ReportsPanel.Columns.Address;
                case PrintColumns.Address_Hex:
                    return Keys.Windows.ReportsPanel.Columns.AddressHex;
                case PrintColumns.Mask_Hex:
                    return Keys.Windows.ReportsPanel.Columns.DataMaskHex;
                case PrintColumns.NumWords:
                    return Keys.Windows.ReportsPanel.Columns.NumWords;
                case PrintColumns.Description:
                    return Keys.Windows.ReportsPanel.Columns.Description;
                // LiveData, and any value not listed above, falls here and gets the live data
                // header.
                default:
                    return Keys.Windows.ReportsPanel.Columns.LiveData;
            }
        }
    }
}
