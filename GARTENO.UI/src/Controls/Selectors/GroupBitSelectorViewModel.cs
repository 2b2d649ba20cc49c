/*
 * Holds the state behind one lettered group's bit selector: a title, a group letter, an edit
 * switch, an integer value and three integer masks. Every setter returns early when the new value
 * equals the stored one, and otherwise hands the field, the value and the property name to the
 * inherited SetProperty. No member here combines the masks with the value or with each other; any
 * meaning they have comes from whatever reads these properties.
 */
using System;
using GARTENO.UI.Controls.Selectors.Interfaces;
using GARTENO.UI.Base;
using System.ComponentModel;

namespace GARTENO.UI.Controls.Selectors
{
    internal class GroupBitSelectorViewModel : ViewModelBase, IGroupBitSelector, INotifyPropertyChanged
    {
        private string _groupTitle;
        private char _group;
        private bool _bitEditEnabled = true;
        private int _value;
        private int _enabledBitsMask;
        private int _forcedInactiveBitsMask;
        private int _forcedActiveBitsMask;

        /// <summary>
        /// The defaults make a group 'A' with value 0 and mask 0xFF (the low eight bits set).
        /// Because the setters skip equal values, assigning 0 to Value and to both forced masks
        /// leaves fields that already hold 0 untouched and never reaches SetProperty, while Group
        /// ('\0' before) and EnabledBitsMask (0 before) do go through SetProperty. GroupTitle stays
        /// null.
        /// </summary>
        public GroupBitSelectorViewModel(char group = 'A', int value = 0x00, int enabledBitsMask = 0xFF)
        {
            Group = group;
            Value = value;
            EnabledBitsMask = enabledBitsMask;
            ForcedInactiveBitsMask = 0x00;
            ForcedActiveBitsMask = 0x00;
        }

        public string GroupTitle
        {
            get => _groupTitle;
            set
            {
                // Ordinal comparison treats two null titles as equal and compares characters
                // exactly, so only a real text change reaches SetProperty.
                if (string.Equals(_groupTitle, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _groupTitle, value, "GroupTitle");
            }
        }

        public char Group
        {
            get => _group;
            set
            {
                if (_group == value)
                    return;

                SetProperty(ref _group, value, "Group");
            }
        }

        public bool BitEditEnabled
        {
            get => _bitEditEnabled;
            set
            {
                if (_bitEditEnabled == value)
                    return;

                SetProperty(ref _bitEditEnabled, value, "BitEditEnabled");
            }
        }

        public int Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;

                SetProperty(ref _value, value, "Value");
            }
        }

        public int EnabledBitsMask
        {
            get => _enabledBitsMask;
            set
            {
                if (_enabledBitsMask == value)
                    return;

                SetProperty(ref _enabledBitsMask, value, "EnabledBitsMask");
            }
        }

        public int ForcedInactiveBitsMask
        {
            get => _forcedInactiveBitsMask;
            set
            {
                if (_forcedInactiveBitsMask == value)
                    return;

                SetProperty(ref _forcedInactiveBitsMask, value, "ForcedInactiveBitsMask");
            }
        }

        public int ForcedActiveBitsMask
        {
            get => _forcedActiveBitsMask;
            set
            {
                if (_forcedActiveBitsMask == value)
                    return;

                SetProperty(ref _forcedActiveBitsMask, value, "ForcedActiveBitsMask");
            }
        }
    }
}
