/*
 * Chooses whether a filter request highlights matching cells or filters rows.
 */
namespace GARTENO.UI.Controls.FilterGrid
{
    public enum FilterRequestType
    {
        HighlightCell,
        FilterRows
    }
}
