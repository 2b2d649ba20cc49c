/*
 * UserControl that wraps a templated DataGrid with a text filter, an optional expander and option
 * buttons. OnApplyTemplate finds the template parts, copies the Columns collection into the inner
 * grid and wires the clear, highlight-only and case buttons to toggle dependency properties.
 * Filtering works only when ItemsSource is an ICollectionView: its Filter is set to
 * CollectionViewFilter, which asks each IFilterGridItem row whether it matches a FilterSettings
 * snapshot of this control, and changes to FilterString or CaseInsensitive refresh the view. The
 * internally set CanShowFilter and CanShowFilterOptions flags are recomputed whenever a visibility
 * property changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GARTENO.UI.Controls.GeometryButton;
using System.Collections;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System;

namespace GARTENO.UI.Controls.FilterGrid
{
    public class FilterGrid : UserControl
    {
        public FilterGrid()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Grid stays null if the template has no PART_DataGrid, and column syncing then does
            // nothing.
            Grid = (DataGrid)Template?.FindName("PART_DataGrid", this);

            // Columns may have been set before the template existed, when SyncGridColumnsWith had
            // no grid yet, so the copy is repeated here.
            SyncGridColumnsWith(this.Columns);

            // Each button part is optional; a missing part leaves that option without a click
            // handler.
            var clearFilterButton = (GeometryButton.GeometryButton)Template?.FindName("PART_ClearFilterBtn", this);
            if (clearFilterButton != null)
                clearFilterButton.Click += ClearFilterBtn_Click;

            var highlightOnlyButton = (GeometryButton.GeometryButton)Template?.FindName("PART_HighlightOnlyBtn", this);
            if (highlightOnlyButton != null)
                highlightOnlyButton.Click += HighlightOnlyBtn_Click;

            var caseInsensitiveButton = (GeometryButton.GeometryButton)Template?.FindName("PART_CaseInsensitiveBtn", this);
            if (caseInsensitiveButton != null)
            {
                caseInsensitiveButton.Click += CaseInsensitiveBtn_Click;
            }
        }

        /// <summary>
        /// The inner DataGrid from the template, null until OnApplyTemplate finds it.
        /// </summary>
        public DataGrid Grid { get; private set; }

        #region HeaderBrush

        public static readonly DependencyProperty HeaderBrushProperty = DependencyProperty.Register(
            nameof(HeaderBrush), typeof(Brush), typeof(FilterGrid), new PropertyMetadata(default(Brush)));

        public Brush HeaderBrush
        {
            get { return (Brush)GetValue(HeaderBrushProperty); }
            set { SetValue(HeaderBrushProperty, value); }
        }

        #endregion HeaderBrush

        #region ShowExpander

        public static readonly DependencyProperty ShowExpanderProperty = DependencyProperty.Register(
            nameof(ShowExpander), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true, OnShowExpanderChanged));

        public bool ShowExpander
        {
            get { return (bool)GetValue(ShowExpanderProperty); }
            set { SetValue(ShowExpanderProperty, value); }
        }

        /// <summary>
        /// Expander state, filter and option visibility all feed the derived flags, so each of
        /// these callbacks recomputes both flags.
        /// </summary>
        static void OnShowExpanderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => (d as FilterGrid).UpdateFlags_CanShowXXX();

        #endregion ShowExpander

        #region IsExpanded

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true, OnIsExpandedChanged));

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => (d as FilterGrid).UpdateFlags_CanShowXXX();

        #endregion IsExpanded

        #region ShowTitle

        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register(
            nameof(ShowTitle), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true));

        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        #endregion ShowTitle

        #region TitleString

        public static readonly DependencyProperty TitleStringProperty = DependencyProperty.Register(
            nameof(TitleString), typeof(string), typeof(FilterGrid), new PropertyMetadata(default(string)));

        public string TitleString
        {
            get { return (string)GetValue(TitleStringProperty); }
            set { SetValue(TitleStringProperty, value); }
        }

        #endregion TitleString

        #region TitleStyle

        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register(
            nameof(TitleStyle), typeof(Style), typeof(FilterGrid), new PropertyMetadata(default(Style)));

        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        #endregion TitleStyle

        #region ShowFilter

        public static readonly DependencyProperty ShowFilterProperty = DependencyProperty.Register(
            nameof(ShowFilter), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true, OnShowFilterChanged));

        public bool ShowFilter
        {
            get { return (bool)GetValue(ShowFilterProperty); }
            set { SetValue(ShowFilterProperty, value); }
        }

        static void OnShowFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => (d as FilterGrid).UpdateFlags_CanShowXXX();

        #endregion ShowFilter

        #region FilterWatermark

        public static readonly DependencyProperty FilterWatermarkProperty = DependencyProperty.Register(
            nameof(FilterWatermark), typeof(string), typeof(FilterGrid), new PropertyMetadata(default(string)));

        public string FilterWatermark
        {
            get { return (string)GetValue(FilterWatermarkProperty); }
            set { SetValue(FilterWatermarkProperty, value); }
        }

        #endregion FilterWatermark

        #region FilterString

        public static readonly DependencyProperty FilterStringProperty = DependencyProperty.Register(
            nameof(FilterString), typeof(string), typeof(FilterGrid), new PropertyMetadata(null, OnFilterStringChanged));

        public string FilterString
        {
            get { return (string)GetValue(FilterStringProperty); }
            set { SetValue(FilterStringProperty, value); }
        }

        /// <summary>
        /// Only a refresh is needed: the installed predicate reads FilterString each time it runs,
        /// so it need not be replaced.
        /// </summary>
        static void OnFilterStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => (d as FilterGrid).RefreshView();

        private void ClearFilterBtn_Click(object sender, RoutedEventArgs e)
        {
            // Null counts as no filter, so every row passes again.
            FilterString = null;
        }

        #endregion FilterString

        #region ShowOptions

        public static readonly DependencyProperty ShowOptionsProperty = DependencyProperty.Register(
            nameof(ShowOptions), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true, OnShowOptionsChanged));

        static void OnShowOptionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => (d as FilterGrid).UpdateFlags_CanShowXXX();

        public bool ShowOptions
        {
            get { return (bool)GetValue(ShowOptionsProperty); }
            set { SetValue(ShowOptionsProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so matching ignores case until it is turned off.
        /// </summary>
        public static readonly DependencyProperty CaseInsensitiveProperty = DependencyProperty.Register(
            nameof(CaseInsensitive), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true, OnCaseInsensitiveChanged));

        public bool CaseInsensitive
        {
            get { return (bool)GetValue(CaseInsensitiveProperty); }
            set { SetValue(CaseInsensitiveProperty, value); }
        }

        /// <summary>
        /// Case affects matching, so the view is refreshed just as for a text change.
        /// </summary>
        static void OnCaseInsensitiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => (d as FilterGrid).RefreshView();

        private void CaseInsensitiveBtn_Click(object sender, RoutedEventArgs e)
        {
            CaseInsensitive = !CaseInsensitive;
        }

        public static readonly DependencyProperty HighlightOnlyProperty = DependencyProperty.Register(
            nameof(HighlightOnly), typeof(bool), typeof(FilterGrid), new PropertyMetadata(false, OnHighlightOnlyChanged));

        public bool HighlightOnly
        {
            get { return (bool)GetValue(HighlightOnlyProperty); }
            set { SetValue(HighlightOnlyProperty, value); }
        }

        static void OnHighlightOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterGrid @this = d as FilterGrid;
            bool newValue = (bool)e.NewValue;
            // HighlightOnly removes the view filter so every row stays visible while the cell
            // converter still colours matches; turning it off puts the row filter back. Setting
            // Filter on a collection view re-applies it, so no extra Refresh is needed.
            @this.SetViewFilter(newValue ? null : @this.CollectionViewFilter);
        }

        private void HighlightOnlyBtn_Click(object sender, RoutedEventArgs e)
        {
            HighlightOnly = !HighlightOnly;
        }

        public static readonly DependencyProperty OtherFilterOptionsProperty = DependencyProperty.Register(
            nameof(OtherFilterOptions), typeof(FrameworkElement), typeof(FilterGrid), new PropertyMetadata(default(FrameworkElement)));

        public FrameworkElement OtherFilterOptions
        {
            get { return (FrameworkElement)GetValue(OtherFilterOptionsProperty); }
            set { SetValue(OtherFilterOptionsProperty, value); }
        }

        public static readonly DependencyProperty OptionsMarginProperty = DependencyProperty.Register(
            nameof(OptionsMargin), typeof(Thickness), typeof(FilterGrid), new PropertyMetadata(default(Thickness)));

        public Thickness OptionsMargin
        {
            get { return (Thickness)GetValue(OptionsMarginProperty); }
            set { SetValue(OptionsMarginProperty, value); }
        }

        #endregion ShowOptions

        #region Columns

        /// <summary>
        /// Columns are declared on the control and mirrored into the inner DataGrid's own Columns
        /// collection.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            nameof(Columns), typeof(ObservableCollection<DataGridColumn>), typeof(FilterGrid), new PropertyMetadata(default, OnColumnsChanged));

        public ObservableCollection<DataGridColumn> Columns
        {
            get { return (ObservableCollection<DataGridColumn>)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterGrid @this = d as FilterGrid;
            // Moves the change subscription to the new collection first, then rebuilds the grid's
            // columns from it, so later edits to the collection are mirrored one by one.
            @this.SyncColumnsCallback(e.OldValue as ObservableCollection<DataGridColumn>, e.NewValue as ObservableCollection<DataGridColumn>);
            @this.SyncGridColumnsWith(e.NewValue as ObservableCollection<DataGridColumn>);
        }

        void SyncColumnsCallback(ObservableCollection<DataGridColumn> oldColumns, ObservableCollection<DataGridColumn> newColumns)
        {
            // The same instance keeps its existing subscription, avoiding a second handler.
            if (oldColumns == newColumns)
                return;

            if (oldColumns != null)
                oldColumns.CollectionChanged -= Columns_CollectionChanged;
            if (newColumns != null)
                newColumns.CollectionChanged += Columns_CollectionChanged;
        }

        void SyncGridColumnsWith(ObservableCollection<DataGridColumn> columns)
        {
            // Before the template is applied there is no grid; OnApplyTemplate calls this again.
            if (Grid?.Columns == null)
                return;

            // If the source is the grid's own collection, clearing it would also empty the source,
            // so nothing is done.
            if (columns == Grid.Columns)
                return;

            Grid.Columns.Clear();

            if (columns != null)
                foreach (var item in columns)
                {
                    Grid.Columns.Add(item);
                }
        }

        /// <summary>
        /// Mirrors each change of Columns into the grid. Move and Replace reuse the source indexes,
        /// which stay valid only while the grid holds the same columns in the same order, so
        /// columns should not be added to the grid directly.
        /// </summary>
        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var dg = this.Grid;
            if (dg == null)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    dg.Columns.Clear();
                    if (e.NewItems != null)
                        foreach (DataGridColumn item in e.NewItems)
                        {
                            dg.Columns.Add(item);
                        }
                    break;

                case NotifyCollectionChangedAction.Add:
                    foreach (DataGridColumn item in e.NewItems)
                    {
                        dg.Columns.Add(item);
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    dg.Columns.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (DataGridColumn item in e.OldItems)
                    {
                        dg.Columns.Remove(item);
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is copied, at the position where the replacement
                    // happened; ObservableCollection's indexer replaces one item at a time.
                    dg.Columns[e.NewStartingIndex] = e.NewItems[0] as DataGridColumn;
                    break;

                default:
                    return;
            }
        }

        #endregion Columns

        #region ItemsSource

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(FilterGrid), new PropertyMetadata(default, OnItemsSourceChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as FilterGrid;

            // A new ItemsSource gets the filter matching the current HighlightOnly setting; a
            // source that is not an ICollectionView is shown unfiltered.
            @this.SetViewFilter(@this.HighlightOnly ? null : @this.CollectionViewFilter);
        }

        /// <summary>
        /// A new delegate is built on each read. Rows that are not IFilterGridItem always pass, and
        /// so does every row while FilterString is null or empty; otherwise the row decides, given
        /// settings with no column field, which FilterHelper.CheckAllColumns treats as all columns.
        /// </summary>
        Predicate<object> CollectionViewFilter => x =>
        {
            if (FilterHelper.IsNullFilter(FilterString))
                return true;

            if (x is not IFilterGridItem row)
                return true;

            return row.MatchesFilter(new FilterSettings(null, this, FilterRequestType.FilterRows));
        };

        /// <summary>
        /// A plain list or array gives null here, so refreshing and filtering then do nothing.
        /// </summary>
        ICollectionView ItemsView => ItemsSource as ICollectionView;

        void RefreshView()
        {
            ItemsView?.Refresh();
        }

        void SetViewFilter(Predicate<object> filter)
        {
            var view = ItemsView;
            if (view != null)
                view.Filter = filter;
        }

        #endregion ItemsSource

        #region Flags

        /// <summary>
        /// Defaults to true, matching the value computed from the all-true defaults of ShowFilter,
        /// ShowExpander, IsExpanded and ShowOptions.
        /// </summary>
        public static readonly DependencyProperty CanShowFilterProperty = DependencyProperty.Register(
            nameof(CanShowFilter), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true));

        public bool CanShowFilter
        {
            get { return (bool)GetValue(CanShowFilterProperty); }
            internal set { SetValue(CanShowFilterProperty, value); }
        }

        public static readonly DependencyProperty CanShowFilterOptionsProperty = DependencyProperty.Register(
            nameof(CanShowFilterOptions), typeof(bool), typeof(FilterGrid), new PropertyMetadata(true));

        public bool CanShowFilterOptions
        {
            get { return (bool)GetValue(CanShowFilterOptionsProperty); }
            internal set { SetValue(CanShowFilterOptionsProperty, value); }
        }

        #endregion Flags

        /// <summary>
        /// Copies the computed values into the dependency properties so bindings see them.
        /// </summary>
        void UpdateFlags_CanShowXXX()
        {
            CanShowFilter = _canShowFilter;
            CanShowFilterOptions = _canShowFilterOptions;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool _canShowFilter
        {
            get
            {
                // ShowFilter, further limited to IsExpanded only while ShowExpander is on:
                // ShowFilter true, ShowExpander true and IsExpanded false give false, while
                // ShowExpander false with the same values gives true.
                var res = ShowFilter;
                // show filter conditions:
                if (ShowExpander)
                    res &= IsExpanded;
                return res;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool _canShowFilterOptions
        {
            get
            {
                // Options show only where the filter itself shows: ShowOptions true but IsExpanded
                // false under a shown expander gives false.
                return _canShowFilter && ShowOptions;
            }
        }
    }
}
