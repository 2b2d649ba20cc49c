/*
 * Multi-value converter that returns a yellow brush for a DataGrid cell whose text matches the
 * enclosing FilterGrid's filter and a white brush otherwise. It takes the first DataGridCell among
 * the bound values, walks up the visual tree with FindParent to reach the FilterGrid, and asks the
 * row item to match using HighlightCell settings limited to the cell's column field.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace GARTENO.UI.Controls.FilterGrid
{
    public class HighlightCellColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Evaluated once when the type is initialised; in the designer every cell is white.
        /// </summary>
        static readonly bool IsInDesignMode = System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject());

        static readonly SolidColorBrush HighlightBrush = new SolidColorBrush(Colors.Yellow);

        static readonly SolidColorBrush NoHighlightBrush = new SolidColorBrush(Colors.White);

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (IsInDesignMode)
                return NoHighlightBrush;

            var cell = values.Where(x => x is DataGridCell)
                .Select(x => x as DataGridCell)
                .FirstOrDefault();

            // Rows that are not IFilterGridItem are never highlighted.
            if (cell.DataContext is not IFilterGridItem row)
                return NoHighlightBrush;

            var grid = FindParent<FilterGrid>(cell);

            // No enclosing FilterGrid gives a null filter string here, so the cell stays white.
            if (FilterHelper.IsNullFilter(grid?.FilterString))
                return NoHighlightBrush;

            bool flag = false;

            // Only columns implementing IFieldColumn can be highlighted, since their FieldName
            // limits the match to one column.
            if(cell.Column is IFieldColumn column)
            {
                string columnName = column.FieldName;
                // Uses the HighlightCell request type, which FilterHelper.MatchesFilter does not
                // short-circuit in highlight-only mode.
                flag = row.MatchesFilter(new FilterSettings(columnName, grid, FilterRequestType.HighlightCell));
            }
            if (!flag)
                return NoHighlightBrush;

            return HighlightBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Highlighting is one-way; nothing is converted back.
            return null;
        }

        #endregion IMultiValueConverter

        #region Find DG Parent

        /// <summary>
        /// Starts at the parent, so the child itself is never returned; null means no ancestor of
        /// type T up to the root.
        /// </summary>
        public static T FindParent<T>(DependencyObject child)
                where T : DependencyObject
        {
            // get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            // we've reached the end of the tree
            if (parentObject == null) return null;

            // check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                // use recursion to proceed with next level
                return FindParent<T>(parentObject);
            }
        }

        #endregion Find DG Parent
    }
}
