/*
 * Lets a view model be asked to refresh its data, optionally forced.
 */
namespace GARTENO.UI.Interfaces.Panel
{
    interface IDataUpdateViewModel
    {
        void RequestDataUpdate( bool forceUpdate = false );
    }
}
