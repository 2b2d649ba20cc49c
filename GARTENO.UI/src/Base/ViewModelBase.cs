/*
 * Gives every view model bindable access to the shared blocking-command tracker singleton.
 */
using GARTENO.Model.Utils;
using GARTENO.UI.Helpers;
using GARTENO.UI.Interfaces.Helpers;

namespace GARTENO.UI.Base
{
    public abstract class ViewModelBase : BindableBase
    {
        public IBlockingCommandTracker BlockingCommandTracker => GARTENO.UI.Helpers.BlockingCommandTracker.Instance;
    }
}
