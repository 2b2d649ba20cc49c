/*
 * Exposes the device connection status with change notification.
 */
using GARTENO.Model.GartenoDevice;
using System.ComponentModel;

namespace GARTENO.UI.Interfaces.Helpers
{
    interface IDeviceHelper : INotifyPropertyChanged
    {
        GartenoConnectionStatus ConnectionStatus { get; }
    }
}
