/*
 * Adds a copy operation that moves title, letter, value and the three bit masks from one group bit
 * selector to another, one interface setter at a time.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using GARTENO.UI.Collections;

namespace GARTENO.UI.Controls.Selectors.Interfaces {
    internal static class IGroupBitSelectorExtensions {

        public static void CopyFrom(this IGroupBitSelector group, IGroupBitSelector otherGroup) {
            // A null source or target makes the call do nothing.
            if (group == null || otherGroup == null)
                return;

            // Copying a group onto itself is skipped.
            if (group == otherGroup)
                return;

            // Setters run in this fixed order: title, letter, value, then the enabled,
            // forced-inactive and forced-active masks.
            group.GroupTitle = otherGroup.GroupTitle;
            group.Group = otherGroup.Group;
            group.Value = otherGroup.Value;
            group.EnabledBitsMask = otherGroup.EnabledBitsMask;
            group.ForcedInactiveBitsMask = otherGroup.ForcedInactiveBitsMask;
            group.ForcedActiveBitsMask = otherGroup.ForcedActiveBitsMask;
        }
    }
}
