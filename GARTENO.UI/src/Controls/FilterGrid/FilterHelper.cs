/*
 * Static helpers behind the filter: extension checks for an empty filter and for whole-row scope,
 * and MatchesFilter, which reports whether any column text in a name-to-text map contains the
 * filter string.
 */
using System.Collections.Generic;

namespace GARTENO.UI.Controls.FilterGrid
{
    internal static class FilterHelper
    {
        #region StringExtensions

        public static bool Contains(this string source, string toCheck, System.StringComparison comp)
        {
            // A null source makes the lifted comparison null >= 0, which is false, so null text
            // never matches.
            return source?.IndexOf(toCheck, comp) >= 0;
        }

        #endregion StringExtensions

        #region Filter Validation

        public static bool IsNullFilter(this string filterString) => string.IsNullOrEmpty(filterString);

        public static bool IsNullFilter(this FilterSettings filterSettings) => IsNullFilter(filterSettings?.FilterString);

        public static bool IsValidFilter(this FilterSettings filterSettings) => !IsNullFilter(filterSettings);

        public static bool CheckAllColumns(this FilterSettings filterSettings) => string.IsNullOrEmpty(filterSettings?.ColumnField);

        #endregion Filter Validation

        #region MatchFilter

        public static bool MatchesFilter(IDictionary<string, string> currentColumnsText, FilterSettings filterSettings)
        {
            if (IsNullFilter(filterSettings))
                return true;
            // In highlight-only mode every row passes the row filter, while cell-highlight
            // requests are still matched.
            if (filterSettings.HighlightOnly && filterSettings.RequestType == FilterRequestType.FilterRows)
                return true;

            bool checkAllColumns = CheckAllColumns(filterSettings);
            var comparison = filterSettings.CaseInsensitive
                ? System.StringComparison.CurrentCultureIgnoreCase
                : System.StringComparison.CurrentCulture;

            // With {Name: "Apple", City: "Paris"} and filter "pp", no column field matches through
            // Name, while column field "City" checks only "Paris" and returns false.
            foreach(var item in currentColumnsText) 
            {
                if (checkAllColumns || filterSettings.ColumnField == item.Key)
                {
                    if (!string.IsNullOrEmpty(item.Value) && item.Value.Contains(filterSettings.FilterString, comparison))
                        return true;
                }
            }
            return false;
        }

        #endregion MatchFilter
    }
}
