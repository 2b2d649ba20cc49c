/*
 * Holds the state behind one selector row: a title, a group letter with its derived letter pair, a
 * user-editable name with its tooltip and watermark, and a checked flag. Each setter returns early
 * when the value is unchanged and otherwise hands off to SetProperty, so setting Group is the only
 * write that updates another property as well.
 */
using System;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Selectors.Interfaces;

namespace GARTENO.UI.Controls.Selectors
{
    internal class GroupPairSelectorViewModel : ViewModelBase, IGroupPairSelector
    {
        private string       _groupTitle;
        /// <summary>
        /// Starts as '\0' until the constructor assigns the group letter.
        /// </summary>
        private char         _group;
        private string       _groupChars;   // A-B

        private string       _groupName;
        private string       _groupNameToolTip;
        private string       _groupNameWatermark;

        private bool         _isChecked;

        #region Constructors ********************************************************

        /// <summary>
        /// Because _group starts at '\0', the default 'A' passes the equality check and fills
        /// GroupChars with "A-B". Passing '\0' would hit the early return and leave GroupChars
        /// null.
        /// </summary>
        public GroupPairSelectorViewModel(char group = 'A')
        {
            Group = group;
        }
        #endregion


        #region Properties *********************************************************

        public string GroupTitle
        {
            get => _groupTitle;
            set
            {
                // Ordinal comparison counts a change in letter case as a new value. A change from
                // null to an empty string also goes through, because string.Equals treats them as
                // different.
                if (string.Equals(_groupTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _groupTitle, value, nameof(GroupTitle));
            }
        }
        /// <summary>
        /// Group Bit
        /// </summary>
        public char Group
        {
            get => _group;
            set
            {
                if (_group == value)
                {
                    return;
                }

                // _group must be stored first, because the letter pair below is built from the
                // field.
                SetProperty(ref _group, value, nameof(Group));
                // The pair is the stored letter and the next character code, so 'C' gives "C-D".
                var nextGroup = (char)(_group + 1);
                GroupChars    =     $"{_group}-{nextGroup}";
            }
        }

        /// <summary>
        /// Chars A-B for example
        /// </summary>
        public string GroupChars
        {
            get { return _groupChars; }
            set
            {
                if (string.Equals(_groupChars, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _groupChars, value, nameof(GroupChars));
            }
        }

        public string GroupName
        {
            get => _groupName;
            set
            {
                if (string.Equals(_groupName, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _groupName, value, nameof(GroupName));
            }
        }


        public string GroupNameToolTip
        {
            get => _groupNameToolTip;
            set
            {
                if (string.Equals(_groupNameToolTip, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _groupNameToolTip, value, nameof(GroupNameToolTip));
            }
        }


        public string GroupNameWatermark
        {
            get => _groupNameWatermark;
            set
            {
                if (string.Equals(_groupNameWatermark, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _groupNameWatermark, value, nameof(GroupNameWatermark));
            }
        }
        
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // The early return skips SetProperty when a binding writes back the value that is
                // already set.
                if (_isChecked == value)
                {
                    return;
                }

                SetProperty(ref _isChecked, value, nameof(IsChecked));
            }
        }
        #endregion
    }
}
