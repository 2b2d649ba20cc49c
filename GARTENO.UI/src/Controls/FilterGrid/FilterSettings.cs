/*
 * Snapshot of a FilterGrid's filter text, case option and highlight option taken at construction,
 * plus the column to check and whether rows are being filtered or a cell highlighted.
 */
namespace GARTENO.UI.Controls.FilterGrid
{
    public class FilterSettings
    {
        public FilterRequestType RequestType { get; private set; } = FilterRequestType.FilterRows;
        /// <summary>
        /// The grid must not be null, and later changes to the grid do not update this snapshot.
        /// </summary>
        public FilterSettings(string columnField, FilterGrid grid, FilterRequestType requestType)
        {
            ColumnField = columnField;
            FilterString = grid.FilterString;
            CaseInsensitive = grid.CaseInsensitive;
            HighlightOnly = grid.HighlightOnly;
            RequestType = requestType;
        }

        public string ColumnField { get; private set; }
        public string FilterString { get; private set; }
        public bool CaseInsensitive { get; private set; }
        public bool HighlightOnly { get; private set; }
    }
}
