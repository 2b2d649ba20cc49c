using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GARTENO.UI.Controls.Selectors
{
    /// <summary>
    /// Control twin of GroupBitSelectorViewModel: one group of eight bits. Its implicit style
    /// (App resources) binds these properties to an IGroupBitSelector DataContext, so a bit toggled
    /// here reaches the view model's Value.
    /// </summary>
    internal class GroupBitSelector : Control
    {
        public GroupBitSelector()
        {
            ToggleBitCmd = new ToggleBitCommand(this);
            ToggleValueCmd = new ToggleValueCommand(this);
            UpdateBits();
        }

        public ICommand ToggleBitCmd { get; }

        public ICommand ToggleValueCmd { get; }

        /// <summary>
        /// Bits that a click may change: enabled, not forced inactive, and only while bit editing is on.
        /// ForcedActiveBitsMask (the state the device reports) is shown, not locked.
        /// </summary>
        private int EditableBitsMask => BitEditEnabled ? EnabledBitsMask & ~ForcedInactiveBitsMask : 0;

        /// <summary>
        /// The bits as shown: Value with the forced bits applied.
        /// </summary>
        private int ShownValue => (Value | ForcedActiveBitsMask) & ~ForcedInactiveBitsMask;

        /// <summary>
        /// Bit 0 is the first of the eight; a bit that is not editable is left as it is. The new
        /// Value starts from the bits shown, so a bit the device reports on is switched off by one
        /// click and the group's other bits keep the state shown.
        /// </summary>
        public void ToggleBit(int bitNr)
        {
            var bit = 1 << bitNr;
            if ((EditableBitsMask & bit) == 0)
                return;

            Value = ShownValue ^ bit;
        }

        /// <summary>
        /// Sets every editable bit, or clears them all when they are all shown set already.
        /// </summary>
        public void ToggleValue()
        {
            var editable = EditableBitsMask;
            var shown = ShownValue;
            Value = (shown & editable) == editable ? shown & ~editable : shown | editable;
        }

        #region Properties

        public char Group
        {
            get => (char)GetValue(GroupProperty);
            set => SetValue(GroupProperty, value);
        }

        public bool BitEditEnabled
        {
            get => (bool)GetValue(BitEditEnabledProperty);
            set => SetValue(BitEditEnabledProperty, value);
        }

        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int EnabledBitsMask
        {
            get => (int)GetValue(EnabledBitsMaskProperty);
            set => SetValue(EnabledBitsMaskProperty, value);
        }

        public int ForcedInactiveBitsMask
        {
            get => (int)GetValue(ForcedInactiveBitsMaskProperty);
            set => SetValue(ForcedInactiveBitsMaskProperty, value);
        }

        public int ForcedActiveBitsMask
        {
            get => (int)GetValue(ForcedActiveBitsMaskProperty);
            set => SetValue(ForcedActiveBitsMaskProperty, value);
        }

        /// <summary>
        /// State of each of the eight bits as shown: forced bits show their forced value.
        /// </summary>
        public BitStates[] Bits => (BitStates[])GetValue(BitsProperty);

        public static readonly DependencyProperty GroupProperty =
            DependencyProperty.Register("Group", typeof(char), typeof(GroupBitSelector),
                new PropertyMetadata('A'));

        public static readonly DependencyProperty BitEditEnabledProperty =
            DependencyProperty.Register("BitEditEnabled", typeof(bool), typeof(GroupBitSelector),
                new PropertyMetadata(true, OnBitsPropertyChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(GroupBitSelector),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBitsPropertyChanged));

        public static readonly DependencyProperty EnabledBitsMaskProperty =
            DependencyProperty.Register("EnabledBitsMask", typeof(int), typeof(GroupBitSelector),
                new PropertyMetadata(0xFF, OnBitsPropertyChanged));

        public static readonly DependencyProperty ForcedInactiveBitsMaskProperty =
            DependencyProperty.Register("ForcedInactiveBitsMask", typeof(int), typeof(GroupBitSelector),
                new PropertyMetadata(0, OnBitsPropertyChanged));

        public static readonly DependencyProperty ForcedActiveBitsMaskProperty =
            DependencyProperty.Register("ForcedActiveBitsMask", typeof(int), typeof(GroupBitSelector),
                new PropertyMetadata(0, OnBitsPropertyChanged));

        private static readonly DependencyPropertyKey BitsPropertyKey =
            DependencyProperty.RegisterReadOnly("Bits", typeof(BitStates[]), typeof(GroupBitSelector),
                new PropertyMetadata(null));

        public static readonly DependencyProperty BitsProperty = BitsPropertyKey.DependencyProperty;

        #endregion

        private static void OnBitsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            (d as GroupBitSelector).UpdateBits();

        private void UpdateBits()
        {
            var shown = ShownValue;
            var editable = EditableBitsMask;
            var bits = new BitStates[8];
            for (int i = 0; i < bits.Length; i++)
            {
                var bit = 1 << i;
                bits[i] = ((shown & bit) != 0 ? BitStates.Active : BitStates.Inactive)
                          | ((editable & bit) == 0 ? BitStates.Disabled : 0);
            }
            SetValue(BitsPropertyKey, bits);
        }
    }
}
