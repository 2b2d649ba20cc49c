/*
 * Holds the group letter and IO type for a channel group view, raising PropertyChanged only when a
 * value actually changes.
 */
using GARTENO.Model;
using GARTENO.UI.Base;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelsGroup
{
    /// <summary>
    /// ViewModel for the view ChannelsGroup
    /// </summary>
    public class ChannelsGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// ChannelsGroupView uses this as the default of its Group dependency property, so the view
        /// and the model start with the same letter.
        /// </summary>
        public static readonly char DefaultGroup = 'A';

        #region Properties binding

        private char _group;
        public char Group
        {
            get { return _group; }
            set
            {
                if (_group == value)
                {
                    return;
                }

                // The field is set before the notification, so handlers read the new value.
                _group = value;
                OnPropertyChanged(nameof(Group));
            }
        }

        private IoType _groupType;
        public IoType GroupType
        {
            get { return _groupType; }
            set
            {
                if (_groupType == value)
                {
                    return;
                }

                _groupType = value;
                OnPropertyChanged(nameof(GroupType));
            }
        }

        #endregion Properties binding

        public ChannelsGroupViewModel()
        {
            // Going from '\0' to DefaultGroup raises PropertyChanged once, during construction.
            Group = DefaultGroup;
        }
    }
}
