/*
 * A control that shows eight group pairs, A-B through O-P, kept as items of a
 * ChildObservableCollection in GroupPairs. Whenever GroupPairs is replaced, the change callback
 * moves the collection and item-change handlers from the old collection to the new one and points
 * the collection's Control at this control. It then copies every item by position into the eight
 * slot properties GroupAB through GroupOP. Later collection changes repeat that copy, and an item
 * property change refreshes the slot at that item's index and is passed on through
 * GroupPropertyChanged. Changes to IsExpanded are passed on through IsExpandedChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using GARTENO.UI.Base;
using GARTENO.UI.Collections;
using GARTENO.UI.Controls.Selectors.Interfaces;
using System.Collections.Specialized;

namespace GARTENO.UI.Controls.Selectors
{
    internal class TablePairSelector : Control
    {
        #region Construction

        public TablePairSelector()
            :base()
        {
            // GroupPairs starts as null, so this assignment fires OnGroupPairsPropertyChanged and
            // the eight slots are filled during construction. Creating the collection here gives
            // each instance its own collection rather than one shared registered default.
            GroupPairs = CreateDefaultGroupPairs();
        }

        #endregion

        #region Properties

        public string TableTitle
        {
            get { return (string)GetValue(TableTitleProperty); }
            set { SetValue(TableTitleProperty, value); }
        }

        public Visibility ToggleButtonsVisibility
        {
            get { return (Visibility)GetValue(ToggleButtonsVisibilityProperty); }
            set { SetValue(ToggleButtonsVisibilityProperty, value); }
        }

        public IGroupPairSelector GroupAB
        {
            get { return (IGroupPairSelector)GetValue(GroupABProperty); }
            set { SetValue(GroupABProperty, value); }
        }

        public IGroupPairSelector GroupCD
        {
            get { return (IGroupPairSelector)GetValue(GroupCDProperty); }
            set { SetValue(GroupCDProperty, value); }
        }

        public IGroupPairSelector GroupEF
        {
            get { return (IGroupPairSelector)GetValue(GroupEFProperty); }
            set { SetValue(GroupEFProperty, value); }
        }

        public IGroupPairSelector GroupGH
        {
            get { return (IGroupPairSelector)GetValue(GroupGHProperty); }
            set { SetValue(GroupGHProperty, value); }
        }

        public IGroupPairSelector GroupIJ
        {
            get { return (IGroupPairSelector)GetValue(GroupIJProperty); }
            set { SetValue(GroupIJProperty, value); }
        }

        public IGroupPairSelector GroupKL
        {
            get { return (IGroupPairSelector)GetValue(GroupKLProperty); }
            set { SetValue(GroupKLProperty, value); }
        }

        public IGroupPairSelector GroupMN
        {
            get { return (IGroupPairSelector)GetValue(GroupMNProperty); }
            set { SetValue(GroupMNProperty, value); }
        }

        public IGroupPairSelector GroupOP
        {
            get { return (IGroupPairSelector)GetValue(GroupOPProperty); }
            set { SetValue(GroupOPProperty, value); }
        }

        public static ChildObservableCollection<IGroupPairSelector> CreateDefaultGroupPairs()
        {
            var groupPairs = new ChildObservableCollection<IGroupPairSelector>();
            // g takes the values 'A', 'C', 'E', 'G', 'I', 'K', 'M' and 'O', giving eight view
            // models, one for the first letter of each pair. After 'O' g becomes 'Q', which is
            // past 'P', and the loop ends.
            for (char g = 'A'; g <= 'P'; g += (char)2)
            {
                groupPairs.Add(new GroupPairSelectorViewModel(g));
            }
            return groupPairs;
        }

        [System.ComponentModel.Bindable(true)]
        public ChildObservableCollection<IGroupPairSelector> GroupPairs
        {
            get { return (ChildObservableCollection<IGroupPairSelector>)GetValue(GroupPairsProperty); }
            set { SetValue(GroupPairsProperty, value); }
        }

        /// <summary>
        /// The handlers are static and shared by every instance, so each finds its control through
        /// the collection's Control property. Detaching from the old collection and clearing its
        /// Control stops it from driving this control. The direct call with a Reset argument then
        /// copies the new items into the slots. If the new value is null, that handler returns at
        /// once and GroupAB through GroupOP keep their previous values.
        /// </summary>
        public static void OnGroupPairsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tps = d as TablePairSelector;

            var oldGroupPairs = e.OldValue as ChildObservableCollection<IGroupPairSelector>;
            var newGroupPairs = e.NewValue as ChildObservableCollection<IGroupPairSelector>;

            if (oldGroupPairs != null)
            {
                oldGroupPairs.CollectionChanged -= GroupPairs_CollectionChanged;
                oldGroupPairs.ItemPropertyChanged -= GroupPairs_ItemPropertyChanged;
                oldGroupPairs.Control = null;
            }
            if (newGroupPairs != null)
            {
                newGroupPairs.CollectionChanged += GroupPairs_CollectionChanged;
                newGroupPairs.ItemPropertyChanged += GroupPairs_ItemPropertyChanged;
                newGroupPairs.Control = tps;
            }
            GroupPairs_CollectionChanged(newGroupPairs, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Every kind of change (add, remove, move, replace or reset) is handled the same way, by
        /// copying all items into the slots by position. For example, after the first item is
        /// removed, GroupAB receives the item that was at index 1. Items past index 7 are ignored,
        /// and slots beyond a shorter collection keep their previous values.
        /// </summary>
        private static void GroupPairs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var groupPairs = sender as ChildObservableCollection<IGroupPairSelector>;
            if (groupPairs == null)
                return;

            var ctrl = groupPairs.Control as TablePairSelector;
            if (ctrl == null)
                return;

            for (int n = 0, nLen = groupPairs.Count; n < nLen; n++)
            {
                ctrl.UpdateGroupValue(n, groupPairs[n]);
            }
        }

        private static void GroupPairs_ItemPropertyChanged(object sender, ItemPropertyChangedEventArgs e)
        {
            var groupPairs = sender as ChildObservableCollection<IGroupPairSelector>;
            
            if (groupPairs.Control == null)
                return;

            var ctrl = groupPairs.Control as TablePairSelector;
            if (ctrl == null)
                return;

            // CollectionIndex picks the item to re-copy. The same event arguments are then raised
            // again with this control, rather than the collection, as the sender.
            var groupIndex = e.CollectionIndex;
            ctrl.UpdateGroupValue(groupIndex, groupPairs[groupIndex]);
            ctrl.RaiseGroupPropertyChangedEvent(e);
        }

        /// <summary>
        /// Maps an index to its slot: 0 is GroupAB, 1 GroupCD, through 7 GroupOP. For example,
        /// index 3 sets GroupGH. Any other index does nothing.
        /// </summary>
        private void UpdateGroupValue(int groupIndex, IGroupPairSelector value)
        {
            switch (groupIndex)
            {
                case 0: GroupAB = value; break;
                case 1: GroupCD = value; break;
                case 2: GroupEF = value; break;
                case 3: GroupGH = value; break;
                case 4: GroupIJ = value; break;
                case 5: GroupKL = value; break;
                case 6: GroupMN = value; break;
                case 7: GroupOP = value; break;
                default: break;
            }
        }


        /// <summary>
        /// Raised after the matching slot has been refreshed, so handlers reading GroupAB through
        /// GroupOP see the item that reported the change.
        /// </summary>
        public event EventHandler<ItemPropertyChangedEventArgs> GroupPropertyChanged;

        private void RaiseGroupPropertyChangedEvent(ItemPropertyChangedEventArgs e)
        {
            GroupPropertyChanged?.Invoke(this, e);
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Registered only on IsExpandedProperty, so d is always a TablePairSelector here. The
        /// instance method passes the change arguments on unchanged.
        /// </summary>
        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TablePairSelector).NotifyIsExpandedChanged(e);
        }

        public event DependencyPropertyChangedEventHandler IsExpandedChanged;

        private void NotifyIsExpandedChanged(DependencyPropertyChangedEventArgs e)
        {
            IsExpandedChanged?.Invoke(this, e);
        }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty TableTitleProperty =
            DependencyProperty.Register("TableTitle", typeof(string), typeof(TablePairSelector),
                new PropertyMetadata(null));

        /// <summary>
        /// Starts as Visibility.Visible.
        /// </summary>
        public static readonly DependencyProperty ToggleButtonsVisibilityProperty =
            DependencyProperty.Register("ToggleButtonsVisibility", typeof(Visibility), typeof(TablePairSelector),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The eight slot properties start as null and are written by UpdateGroupValue. A value set
        /// on one directly is replaced the next time the collection changes or the item at that
        /// index reports a change.
        /// </summary>
        public static readonly DependencyProperty GroupABProperty =
            DependencyProperty.Register("GroupAB", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupCDProperty =
            DependencyProperty.Register("GroupCD", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupEFProperty =
            DependencyProperty.Register("GroupEF", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupGHProperty =
            DependencyProperty.Register("GroupGH", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupIJProperty =
            DependencyProperty.Register("GroupIJ", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupKLProperty =
            DependencyProperty.Register("GroupKL", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupMNProperty =
            DependencyProperty.Register("GroupMN", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupOPProperty =
            DependencyProperty.Register("GroupOP", typeof(IGroupPairSelector), typeof(TablePairSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty GroupPairsProperty =
            DependencyProperty.Register("GroupPairs", typeof(ChildObservableCollection<IGroupPairSelector>), typeof(TablePairSelector),
                new PropertyMetadata(null , OnGroupPairsPropertyChanged));

        /// <summary>
        /// IsExpanded starts as true. WPF does not call the change callback for the registered
        /// default, so IsExpandedChanged fires only when the value is actually changed.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(TablePairSelector),
                new PropertyMetadata(true, OnIsExpandedChanged));

        #endregion
    }
}
