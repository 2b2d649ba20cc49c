/*
 * Exposes change-notifying flags for whether a blocking command runs and whether live data is
 * enabled.
 */
using System.ComponentModel;

namespace GARTENO.UI.Interfaces.Helpers
{
    public interface IBlockingCommandTracker : INotifyPropertyChanged
    {
        bool HasSomeCommandRunning { get; }

        bool IsLiveDataEnabled { get; }
    }
}
