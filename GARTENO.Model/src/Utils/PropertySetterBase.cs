/*
 * Gives subclasses a setter helper: SetProperty stores a value only when the default equality
 * comparer sees a difference, then calls the OnPropertyChanged hook with the caller's property
 * name and returns true; an equal value returns false without calling it.
 */
namespace GARTENO.Model.Utils
{
    #region references

    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    #endregion

    public abstract class PropertySetterBase
    {
        #region Methods

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
        }

        #endregion
    }
}
