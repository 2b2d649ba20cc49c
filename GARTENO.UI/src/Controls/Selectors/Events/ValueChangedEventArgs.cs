/*
 * Holds one reported value change: the group's letter, the changed property's name, its old and
 * new integer values, and the selector that raised it.
 */
namespace GARTENO.UI.Controls.Selectors.Events {

    public class ValueChangedEventArgs {

        /// <summary>
        /// Internal, so only this assembly can create one; every value is fixed here.
        /// </summary>
        internal ValueChangedEventArgs(char group, string propertyName, int oldValue, int newValue, GroupBitSelector control) {
            Group = group;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
            Control = control;
        }

        public char Group { get; private set; }
        public string PropertyName { get; private set; }
        public int OldValue { get; private set; }
        public int NewValue { get; private set; }

        /// <summary>
        /// Internal, so outside subscribers see only the letter, name and values.
        /// </summary>
        internal GroupBitSelector Control { get; private set; }

    }

}
