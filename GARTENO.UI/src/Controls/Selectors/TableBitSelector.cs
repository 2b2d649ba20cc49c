/*
 * Holds a collection of bit-selector groups, sixteen lettered A to P by default, and mirrors the
 * first sixteen items into dependency properties GroupA through GroupP so bindings can use fixed
 * names. Setting Groups attaches static handlers to the collection and stores this control in the
 * collection's Control field, which is how those handlers find the instance again. A collection
 * change rewrites every slot, while a property change inside one item rewrites only that item's
 * slot and is then forwarded as control events. IsExpanded forwards its own changes as a separate
 * event.
 */
using System;
using GARTENO.UI.Collections;
using GARTENO.UI.Controls.Selectors.Interfaces;
using System.Collections.Specialized;
using System.Windows;

namespace GARTENO.UI.Controls.Selectors {
    internal class TableBitSelector : System.Windows.Controls.Control {
        /// <summary>
        /// The old value is the null default, so this assignment fires OnGroupsPropertyChanged,
        /// which attaches the handlers and fills GroupA–GroupP before the constructor returns.
        /// </summary>
        public TableBitSelector() {
            Groups = CreateDefaultGroups();
        }

        #region Reusable properties

        /// <summary>
        /// Title string, null until set; no logic in this class reads it.
        /// </summary>
        public static readonly DependencyProperty TableTitleProperty =
            DependencyProperty.Register("TableTitle", typeof(string), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public string TableTitle {
            get => (string) GetValue(TableTitleProperty);
            set => SetValue(TableTitleProperty, value);
        }

        /// <summary>
        /// Defaults to Visible; like TableTitle it is only stored, with no change callback.
        /// </summary>
        public static readonly DependencyProperty ToggleButtonsVisibilityProperty =
            DependencyProperty.Register("ToggleButtonsVisibility", typeof(Visibility), typeof(TableBitSelector),
                new PropertyMetadata(Visibility.Visible));

        public Visibility ToggleButtonsVisibility {
            get => (Visibility) GetValue(ToggleButtonsVisibilityProperty);
            set => SetValue(ToggleButtonsVisibilityProperty, value);
        }

        #region Groups Properties

        /// <summary>
        /// The slots GroupA–GroupP default to null and are written by UpdateGroupValue from the
        /// item at the matching index, so A is index 0 and P is index 15.
        /// </summary>
        public static readonly DependencyProperty GroupAProperty =
            DependencyProperty.Register("GroupA", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        /// <summary>
        /// Setting a slot directly leaves Groups unchanged, and the slot is overwritten on the next
        /// collection change or the next property change of the item at index 0.
        /// </summary>
        public IGroupBitSelector GroupA {
            get => (IGroupBitSelector) GetValue(GroupAProperty);
            set => SetValue(GroupAProperty, value);
        }

        public static readonly DependencyProperty GroupBProperty =
            DependencyProperty.Register("GroupB", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupB {
            get => (IGroupBitSelector) GetValue(GroupBProperty);
            set => SetValue(GroupBProperty, value);
        }

        public static readonly DependencyProperty GroupCProperty =
            DependencyProperty.Register("GroupC", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupC {
            get => (IGroupBitSelector) GetValue(GroupCProperty);
            set => SetValue(GroupCProperty, value);
        }

        public static readonly DependencyProperty GroupDProperty =
            DependencyProperty.Register("GroupD", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupD {
            get => (IGroupBitSelector) GetValue(GroupDProperty);
            set => SetValue(GroupDProperty, value);
        }

        public static readonly DependencyProperty GroupEProperty =
            DependencyProperty.Register("GroupE", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupE {
            get => (IGroupBitSelector) GetValue(GroupEProperty);
            set => SetValue(GroupEProperty, value);
        }

        public static readonly DependencyProperty GroupFProperty =
            DependencyProperty.Register("GroupF", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupF {
            get => (IGroupBitSelector) GetValue(GroupFProperty);
            set => SetValue(GroupFProperty, value);
        }

        public static readonly DependencyProperty GroupGProperty =
            DependencyProperty.Register("GroupG", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupG {
            get => (IGroupBitSelector) GetValue(GroupGProperty);
            set => SetValue(GroupGProperty, value);
        }

        public static readonly DependencyProperty GroupHProperty =
            DependencyProperty.Register("GroupH", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupH {
            get => (IGroupBitSelector) GetValue(GroupHProperty);
            set => SetValue(GroupHProperty, value);
        }

        public static readonly DependencyProperty GroupIProperty =
            DependencyProperty.Register("GroupI", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupI {
            get => (IGroupBitSelector) GetValue(GroupIProperty);
            set => SetValue(GroupIProperty, value);
        }

        public static readonly DependencyProperty GroupJProperty =
            DependencyProperty.Register("GroupJ", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupJ {
            get => (IGroupBitSelector) GetValue(GroupJProperty);
            set => SetValue(GroupJProperty, value);
        }

        public static readonly DependencyProperty GroupKProperty =
            DependencyProperty.Register("GroupK", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupK {
            get => (IGroupBitSelector) GetValue(GroupKProperty);
            set => SetValue(GroupKProperty, value);
        }

        public static readonly DependencyProperty GroupLProperty =
            DependencyProperty.Register("GroupL", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupL {
            get => (IGroupBitSelector) GetValue(GroupLProperty);
            set => SetValue(GroupLProperty, value);
        }

        public static readonly DependencyProperty GroupMProperty =
            DependencyProperty.Register("GroupM", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupM {
            get => (IGroupBitSelector) GetValue(GroupMProperty);
            set => SetValue(GroupMProperty, value);
        }

        public static readonly DependencyProperty GroupNProperty =
            DependencyProperty.Register("GroupN", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupN {
            get => (IGroupBitSelector) GetValue(GroupNProperty);
            set => SetValue(GroupNProperty, value);
        }

        public static readonly DependencyProperty GroupOProperty =
            DependencyProperty.Register("GroupO", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        public IGroupBitSelector GroupO {
            get => (IGroupBitSelector) GetValue(GroupOProperty);
            set => SetValue(GroupOProperty, value);
        }

        public static readonly DependencyProperty GroupPProperty =
            DependencyProperty.Register("GroupP", typeof(IGroupBitSelector), typeof(TableBitSelector),
                new PropertyMetadata(null));

        /// <summary>
        /// Last slot: items at index 16 or beyond have no property and are not mirrored.
        /// </summary>
        public IGroupBitSelector GroupP {
            get => (IGroupBitSelector) GetValue(GroupPProperty);
            set => SetValue(GroupPProperty, value);
        }

        #endregion

        #region Groups Collection Management

        /// <summary>
        /// Builds a new collection on each call, so every control owns its own groups; a collection
        /// given as the metadata default would be shared by all instances. Each of the 16 items
        /// gets its letter plus the arguments 0 and 255.
        /// </summary>
        public static ChildObservableCollection<IGroupBitSelector> CreateDefaultGroups() {
            var newGroups = new ChildObservableCollection<IGroupBitSelector>();
            // The char counts 'A' through 'P' inclusive, so the items sit at indices 0..15,
            // matching GroupA–GroupP.
            for (char c = 'A'; c <= 'P'; c++)
                newGroups.Add(new GroupBitSelectorViewModel(c, 0, 255));
            return newGroups;
        }

        /// <summary>
        /// Wrapper over GroupsProperty; any assignment, from code or a binding, goes through
        /// OnGroupsPropertyChanged.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public ChildObservableCollection<IGroupBitSelector> Groups {
            get {
                return (ChildObservableCollection<IGroupBitSelector>) GetValue(GroupsProperty);
            }
            set => SetValue(GroupsProperty, value);
        }

        /// <summary>
        /// The default is null and the constructor supplies the real collection; the callback runs
        /// only when the reference changes, so assigning the same collection again rewires nothing.
        /// </summary>
        static public readonly DependencyProperty GroupsProperty =
            DependencyProperty.Register("Groups", typeof(ChildObservableCollection<IGroupBitSelector>),
                typeof(TableBitSelector),
                new PropertyMetadata(null, OnGroupsPropertyChanged));

        /// <summary>
        /// Moves the handlers and the back-reference from the old collection to the new one, then
        /// replays a Reset so every slot reflects the new items. The metadata needs a static
        /// callback, so the instance arrives as d.
        /// </summary>
        static public void OnGroupsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var view = d as TableBitSelector;

            // Detach old event handlers
            if (e.OldValue is ChildObservableCollection<IGroupBitSelector> oldGroups) {
                // Without unhooking, the old collection would keep pushing updates into this
                // control's slots and events after being replaced.
                oldGroups.CollectionChanged -= Groups_CollectionChanged;
                oldGroups.ItemPropertyChanged -= Groups_ItemPropertyChanged;
                // Drops the old collection's link back to this control.
                oldGroups.Control = null;
            }

            if (e.NewValue is ChildObservableCollection<IGroupBitSelector> newGroups) {
                newGroups.CollectionChanged += Groups_CollectionChanged;
                newGroups.ItemPropertyChanged += Groups_ItemPropertyChanged;
                // The handlers are static and have no instance, so they read this field to find
                // which control to update.
                newGroups.Control = view;
            }
            // e.NewValue is the sender; if Groups became null the handler returns at once and
            // GroupA–GroupP keep their previous items.
            Groups_CollectionChanged(e.NewValue,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Rewrites slots from the current items whatever the action, whether Add, Remove, Replace
        /// or Reset.
        /// </summary>
        static private void Groups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            var groups = sender as ChildObservableCollection<IGroupBitSelector>;
            if (groups == null)
                return;


            // A collection not attached to any TableBitSelector has a null Control and is ignored.
            var bitView = groups.Control as TableBitSelector;
            if (bitView == null)
                return;

            //Update properties A - P if they exist
            int count = groups.Count;
            // Slots past Count are never cleared. Example: removing one item from the default 16
            // rewrites indices 0..14, and GroupP keeps its previous item. Items beyond index 15
            // reach UpdateGroupValue but match no case.
            for (int i = 0; i < count; i++)
                bitView.UpdateGroupValue(i, groups[i]);
        }

        /// <summary>
        /// Runs when a property of a single item changes; e.CollectionIndex identifies the item.
        /// </summary>
        static private void Groups_ItemPropertyChanged(object sender, ItemPropertyChangedEventArgs e) {
            var groups = sender as ChildObservableCollection<IGroupBitSelector>;

            if (groups.Control == null)
                return;

            var bitView = groups.Control as TableBitSelector;
            if (bitView == null)
                return;

            // Only this one slot is refreshed; for example, index 4 reassigns GroupE.
            int index = e.CollectionIndex;
            bitView.UpdateGroupValue(index, groups[index]);

            // Events are raised after the slot update, so subscribers already see the current item
            // in its lettered property.
            bitView.RaiseGroupPropertiesEvents(e);
        }

        /// <summary>
        /// Maps a zero-based collection index to its lettered slot: 0 goes to GroupA and 15 to
        /// GroupP. Any index outside 0..15 matches no case and changes nothing.
        /// </summary>
        private void UpdateGroupValue(int groupIndex, IGroupBitSelector value) {
            switch (groupIndex) {
                case 0: {
                    GroupA = value; break;
                }
                case 1: {
                    GroupB = value; break;
                }
                case 2: {
                    GroupC = value; break;
                }
                case 3: {
                    GroupD = value; break;
                }
                case 4: {
                    GroupE = value; break;
                }
                case 5: {
                    GroupF = value; break;
                }
                case 6: {
                    GroupG = value; break;
                }
                case 7: {
                    GroupH = value; break;
                }
                case 8: {
                    GroupI = value; break;
                }
                case 9: {
                    GroupJ = value; break;
                }
                case 10: {
                    GroupK = value; break;
                }
                case 11: {
                    GroupL = value; break;
                }
                case 12: {
                    GroupM = value; break;
                }
                case 13: {
                    GroupN = value; break;
                }
                case 14: {
                    GroupO = value; break;
                }
                case 15: {
                    GroupP = value; break;
                }
            }
        }

        #endregion

        #region Raising Groups Property Events

        /// <summary>
        /// At most one specific event follows the general one, chosen by comparing PropertyName
        /// with nameof of the interface member. Example: a Value change raises
        /// GroupPropertyChanged, then GroupValueChanged; a GroupTitle change raises only
        /// GroupPropertyChanged.
        /// </summary>
        private void RaiseGroupPropertiesEvents(ItemPropertyChangedEventArgs e) {
            //This forwards any group property changes via an event. 

            //Always notify about property change
            RaiseGroupPropertyChangedEvent(e);

            //Raise separate events for some commonly used properties
            if (e.PropertyName == nameof(IGroupBitSelector.BitEditEnabled))
                RaiseGroupBitEditEnabledChangedEvent(e);

            else if (e.PropertyName == nameof(IGroupBitSelector.Value))
                RaiseGroupValueChangedEvent(e);

            else if (e.PropertyName == nameof(IGroupBitSelector.EnabledBitsMask))
                RaiseGroupEnabledBitsMaskChangedEvent(e);

            else if (e.PropertyName == nameof(IGroupBitSelector.ForcedInactiveBitsMask))
                RaiseGroupForcedInactiveBitsMaskChangedEvent(e);

            else if (e.PropertyName == nameof(IGroupBitSelector.ForcedActiveBitsMask))
                RaiseGroupForcedActiveBitsMaskChangedEvent(e);
        }

        /// <summary>
        /// Every group event passes this control as sender and the item's
        /// ItemPropertyChangedEventArgs unchanged, so handlers use CollectionIndex and PropertyName
        /// to locate the change.
        /// </summary>
        public event EventHandler<ItemPropertyChangedEventArgs> GroupPropertyChanged;

        /// <summary>
        /// With no subscribers the null-conditional invoke does nothing.
        /// </summary>
        private void RaiseGroupPropertyChangedEvent(ItemPropertyChangedEventArgs e) =>
            GroupPropertyChanged?.Invoke(this, e);

        /// <summary>
        /// Raised only when PropertyName is BitEditEnabled, always after GroupPropertyChanged.
        /// </summary>
        public event EventHandler<ItemPropertyChangedEventArgs> GroupBitEditEnabledChanged;

        private void RaiseGroupBitEditEnabledChangedEvent(ItemPropertyChangedEventArgs e) =>
            GroupBitEditEnabledChanged?.Invoke(this, e);

        /// <summary>
        /// Raised for Value changes; the args carry the index and name, so the current value is
        /// read from the item at that index.
        /// </summary>
        public event EventHandler<ItemPropertyChangedEventArgs> GroupValueChanged;

        private void RaiseGroupValueChangedEvent(ItemPropertyChangedEventArgs e) =>
            GroupValueChanged?.Invoke(this, e);

        public event EventHandler<ItemPropertyChangedEventArgs> GroupEnabledBitsMaskChanged;

        private void RaiseGroupEnabledBitsMaskChangedEvent(ItemPropertyChangedEventArgs e) =>
            GroupEnabledBitsMaskChanged?.Invoke(this, e);

        public event EventHandler<ItemPropertyChangedEventArgs> GroupForcedInactiveBitsMaskChanged;

        private void RaiseGroupForcedInactiveBitsMaskChangedEvent(ItemPropertyChangedEventArgs e) =>
            GroupForcedInactiveBitsMaskChanged?.Invoke(this, e);

        /// <summary>
        /// The three mask events follow the same pattern, each raised after GroupPropertyChanged.
        /// </summary>
        public event EventHandler<ItemPropertyChangedEventArgs> GroupForcedActiveBitsMaskChanged;

        private void RaiseGroupForcedActiveBitsMaskChangedEvent(ItemPropertyChangedEventArgs e) =>
            GroupForcedActiveBitsMaskChanged?.Invoke(this, e);
        #endregion

        #endregion

        #region OverlayButton

        /// <summary>
        /// Defaults to true; each change is forwarded as IsExpandedChanged.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(Boolean), typeof(TableBitSelector),
            new PropertyMetadata(true, OnIsExpandedChanged));

        public bool IsExpanded {
            get => (bool) GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// The property is registered to this owner type, so d is a TableBitSelector here, and the
        /// callback runs only when the value actually differs.
        /// </summary>
        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            (d as TableBitSelector).NotifyIsExpandedChanged(e);

        /// <summary>
        /// Carries the raw DependencyPropertyChangedEventArgs, so OldValue and NewValue arrive
        /// boxed as bool.
        /// </summary>
        public event DependencyPropertyChangedEventHandler IsExpandedChanged;

        private void NotifyIsExpandedChanged(DependencyPropertyChangedEventArgs e) =>
            IsExpandedChanged?.Invoke(this, e);

        #endregion

    }


}
