using GARTENO.Model;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.UI.Base;

namespace GARTENO.UI.Controls.Panels.InfoPanel
{
    /// <summary>
    /// Holds the RS485 frame counters as bindable properties; UpdateDeviceInfo writes into this
    /// instance rather than replacing it.
    /// </summary>
    internal class Rs485DiagnosticsViewModel : ViewModelBase, IRs485DiagnosticsInfo
    {
        private int _numReceivedFrames;
        private int _numErrorFrames;

        /// <summary>
        /// Get or set number of received frames over RS485
        /// </summary>
        public int NumReceivedFrames
        {
            get { return _numReceivedFrames; }
            set
            {
                // Equal counts raise no change notification, so unchanged counters do not refresh
                // the view on each poll.
                if (_numReceivedFrames == value)
                    return;

                SetProperty(ref _numReceivedFrames, value);
            }
        }

        /// <summary>
        /// Get or set number of received frames containing errors
        /// </summary>
        public int NumErrorFrames
        {
            get { return _numErrorFrames; }
            set
            {
                if (_numErrorFrames == value)
                    return;

                SetProperty(ref _numErrorFrames, value);
            }
        }
    }
}
