/*
 * Named ObservableCollection of DataGridColumn with the same three constructors and no added
 * behavior, usable as the collection given to FilterGrid.Columns.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.FilterGrid
{
    public class FilterGridColumnCollection : ObservableCollection<DataGridColumn>
    {
        public FilterGridColumnCollection()
        {
        }

        public FilterGridColumnCollection(IEnumerable<DataGridColumn> collection)
            : base(collection)
        {
        }

        public FilterGridColumnCollection(List<DataGridColumn> list)
            : base(list)
        {
        }
    }
}
