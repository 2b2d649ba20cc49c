/*
 * Raises INotifyPropertyChanged.PropertyChanged whenever the PropertySetterBase change hook fires,
 * passing the changed property's name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GARTENO.Model.Utils
{
    public abstract class BindableBase : PropertySetterBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A call from a property setter with no argument receives that property's name.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
