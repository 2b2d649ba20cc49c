/*
 * Turns report rows into plain string cells for printing, with every cell keyed by the int value
 * of a PrintColumns member. FromReportEntry builds one entry per view row, and the static Headers
 * entry gives the header row using the same keys, so header and data cells line up by key. Column
 * visibility is kept in one static dictionary that every entry shares. The static Headers and
 * Visibilities values are built once, when the class is first used.
 */
using GARTENO.UI.Interfaces;
using System;
using System.Collections.Generic;
using L = GARTENO.Localization;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Printing
{
    class ReportPrintEntry : IReportPrintEntry
    {
        /// <summary>
        /// Cell text keyed by (int)PrintColumns; it is filled only by the two factory methods,
        /// because the constructor leaves it null.
        /// </summary>
        private Dictionary<int, string> _columns;

        public static IReportPrintEntry Headers { get => _headers; }
        public Dictionary<int, string> Columns { get => _columns; }

        public static Dictionary<int, bool> Visibilities { get => _visibilities; }
        /// <summary>
        /// Returns the same static dictionary as Visibilities, so a change made through any one
        /// entry is seen by all entries and by the header row.
        /// </summary>
        public Dictionary<int, bool> Visibility { get => _visibilities; }

        /// <summary>
        /// Builds the header row: each column key gets its value from
        /// L.Keys.Windows.ReportsPanel.Columns, and the key set is the same nine columns that
        /// FromReportEntry fills.
        /// </summary>
        private static IReportPrintEntry UpdateHeaders()
        {
            ReportPrintEntry reportEntry = new ReportPrintEntry();
            reportEntry._columns = new Dictionary<int, string>();
            reportEntry._columns[(int)PrintColumns.EntryType] = L.Keys.Windows.ReportsPanel.Columns.RegisterType;
            reportEntry._columns[(int)PrintColumns.TableType] = L.Keys.Windows.ReportsPanel.Columns.IoType;
            reportEntry._columns[(int)PrintColumns.Address] = L.Keys.Windows.ReportsPanel.Columns.Address;
            reportEntry._columns[(int)PrintColumns.DataMask] = L.Keys.Windows.ReportsPanel.Columns.DataMask;
            reportEntry._columns[(int)PrintColumns.Address_Hex] = L.Keys.Windows.ReportsPanel.Columns.AddressHex;
            reportEntry._columns[(int)PrintColumns.DataMask_Hex] = L.Keys.Windows.ReportsPanel.Columns.DataMaskHex;
            reportEntry._columns[(int)PrintColumns.NumWords] = L.Keys.Windows.ReportsPanel.Columns.NumWords;
            reportEntry._columns[(int)PrintColumns.Description] = L.Keys.Windows.ReportsPanel.Columns.Description;
            reportEntry._columns[(int)PrintColumns.LiveData] = L.Keys.Windows.ReportsPanel.Columns.LiveData;
            return reportEntry;
        }

        /// <summary>
        /// Every PrintColumns value starts visible except LiveData, which is turned off after the
        /// loop so that it overrides the default.
        /// </summary>
        private static Dictionary<int, bool> UpdateVisibilities()
        {
            Dictionary<int, bool> visibilities = new Dictionary<int, bool>();
            foreach (PrintColumns columnType in Enum.GetValues(typeof(PrintColumns)))
            {
                // ALL COLUMNS VISIBLE BY DEFAULT
                visibilities[(int)columnType] = true;
            }
            // NOT PRINT LIVE DATA COLUMN BY DEFAULT
            visibilities[(int)PrintColumns.LiveData] = false;
            return visibilities;
        }



        /// <summary>
        /// Static field initializers run in the order they are written, when the class is first
        /// used; neither of these two depends on the other.
        /// </summary>
        private static IReportPrintEntry _headers = UpdateHeaders();
        private static Dictionary<int, bool> _visibilities = UpdateVisibilities();

        /// <summary>
        /// TableType and the numeric fields go through ToString, while EntryType, Description and
        /// LiveData are copied as they are, so LiveData stays null until the row has had a live
        /// update.
        /// </summary>
        public static IReportPrintEntry FromReportEntry(IReportViewEntry viewEntry)
        {
            ReportPrintEntry reportEntry = new ReportPrintEntry();
            reportEntry._columns = new Dictionary<int, string>();
            reportEntry._columns[(int)PrintColumns.EntryType] = viewEntry.EntryType;
            reportEntry._columns[(int)PrintColumns.TableType] = viewEntry.TableType.ToString();
            reportEntry._columns[(int)PrintColumns.Address] = viewEntry.Address.ToString();
            reportEntry._columns[(int)PrintColumns.DataMask] = viewEntry.DataMask.ToString();
            reportEntry._columns[(int)PrintColumns.Address_Hex] = viewEntry.Address_Hex.ToString();
            reportEntry._columns[(int)PrintColumns.DataMask_Hex] = viewEntry.DataMask_Hex.ToString();
            reportEntry._columns[(int)PrintColumns.NumWords] = viewEntry.NumWords.ToString();
            reportEntry._columns[(int)PrintColumns.Description] = viewEntry.Description;
            reportEntry._columns[(int)PrintColumns.LiveData] = viewEntry.LiveData;
            return reportEntry;
        }
    }
}
