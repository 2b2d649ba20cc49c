/*
 * ObservableCollection that also listens to PropertyChanged on every item it holds and re-raises
 * each item notification as ItemPropertyChanged, tagged with the item's current index.
 * Subscriptions follow membership: the list constructors hook the initial items,
 * OnCollectionChanged hooks added items and unhooks removed or replaced ones, and ClearItems
 * unhooks everything before the reset. A Control property holds an associated UIElement and raises
 * PropertyChanged when it changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using GARTENO.UI.Collections.Interfaces;

namespace GARTENO.UI.Collections
{
    public class ChildObservableCollection<T> : ObservableCollection<T>, IUIElementCollection
        where T : INotifyPropertyChanged
    {
        #region constructors

        /// <summary>
        /// Starts empty, so there is nothing to observe yet.
        /// </summary>
        public ChildObservableCollection()
        {
        }

        public ChildObservableCollection(List<T> list)
            : base(list)
        {
            ObserveAll();
        }

        public ChildObservableCollection(IEnumerable<T> enumerable)
            : base(enumerable)
        {
            ObserveAll();
        }

        #endregion constructors

        private UIElement _control;

        public UIElement Control
        {
            get
            {
                return _control;
            }
            set
            {
                // Equals skips the notification when the same element is assigned again.
                if (Equals(_control, value))
                    return;
                _control = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Control)));
            }
        }


        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Handlers are moved before base.OnCollectionChanged raises the event, so listeners
            // already see new items observed. Move needs no change, and Reset is covered by
            // ClearItems.
            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (T item in e.OldItems)
                    item.PropertyChanged -= OnChildPropertyChanged;
            }
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (T item in e.NewItems)
                    item.PropertyChanged += OnChildPropertyChanged;
            }

            base.OnCollectionChanged(e);
        }

        private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            T item = (T)sender;
            // IndexOf returns the first position, and an item added twice is subscribed twice: an
            // item at positions 0 and 3 raises ItemPropertyChanged twice per change, both times
            // with CollectionIndex 0.
            int index = this.Items.IndexOf(item);
            if (index < 0)
            {
                // sanity-check
                throw new System.ArgumentException(
                        "Received property notification from item not in collection");
            }

            // Bubbling-up event handling at this level
            OnItemPropertyChanged(index, e);
        }

        public event System.EventHandler<ItemPropertyChangedEventArgs> ItemPropertyChanged;
        protected void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(this, e);
        }

        protected void OnItemPropertyChanged(int index, PropertyChangedEventArgs e)
        {
            OnItemPropertyChanged(new ItemPropertyChangedEventArgs(index, e));
        }

        protected override void ClearItems()
        {
            // Unhooks before base.ClearItems, because the Reset notification it raises carries no
            // OldItems to unhook.
            foreach (T item in this.Items)
                item.PropertyChanged -= OnChildPropertyChanged;
            base.ClearItems();
        }

        void ObserveAll()
        {
            foreach (T item in this.Items)
                item.PropertyChanged += OnChildPropertyChanged;
        }
    }

    /// <summary>
    /// Carries the changed property's name together with the item's position in the collection when
    /// the change was reported.
    /// </summary>
    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public int CollectionIndex { get; }

        public ItemPropertyChangedEventArgs(int index, string name)
            : base(name)
        {
            CollectionIndex = index;
        }
        public ItemPropertyChangedEventArgs(int index, PropertyChangedEventArgs args)
            : this(index, args.PropertyName)
        {
        }

    }
}
