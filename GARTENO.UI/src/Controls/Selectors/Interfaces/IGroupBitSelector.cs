/*
 * Binds a group of bits as one integer Value, with masks for the bits that are enabled, forced
 * inactive or forced active.
 */
using System.ComponentModel;

namespace GARTENO.UI.Controls.Selectors.Interfaces
{
    interface IGroupBitSelector : INotifyPropertyChanged
    {
        string GroupTitle { get; set; }

        char Group { get; set; }

        bool BitEditEnabled { get; set; }

        int Value { get; set; }

        int EnabledBitsMask { get; set; }

        int ForcedInactiveBitsMask { get; set; }

        int ForcedActiveBitsMask { get; set; }
    }
}
