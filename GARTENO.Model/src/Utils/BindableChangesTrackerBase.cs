/*
 * Raises PropertyChanged from the ChangesTrackerBase change hook, after the base handler runs.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GARTENO.Model.Utils
{
    public abstract class BindableChangesTrackerBase : ChangesTrackerBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            // The base handler runs first; if it throws, listeners are never notified.
            base.OnPropertyChanged(propertyName);
            // The ?. skips raising when no handler is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
