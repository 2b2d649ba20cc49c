/*
 * Describes a change-notifying selector for a lettered group, exposing its title, characters,
 * editable name with tooltip and watermark, and a checked state.
 */
using System.ComponentModel;

namespace GARTENO.UI.Controls.Selectors.Interfaces
{
    interface IGroupPairSelector : INotifyPropertyChanged
    {
        string GroupTitle { get; set; }

        char Group { get; set; }


        string GroupChars { get; set; }


        string GroupName { get; set; }

        string GroupNameToolTip { get; set; }

        string GroupNameWatermark { get; set; }

        bool IsChecked { get; set; }
    }
}
