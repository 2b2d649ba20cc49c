using IXRITOR.Messages;
using GARTENO.Model.Messages.Info;
using GARTENO.UI.Controls.Panels.ReportPanel.LiveData;

namespace GARTENO.UI.Controls.Panels.InfoPanel
{
    /// <summary>
    /// Background poller that repeatedly publishes a request for the info sections still listed in
    /// RequiredInfo.
    /// </summary>
    internal class InfoThread : BackgroundThread
    {
        public InfoThread()
        {
            RequiredInfo = InfoFlags.All;
        }

        /// <summary>
        /// Get or set info flags
        /// </summary>
        public InfoFlags RequiredInfo
        {
            get
            {
                // Stored as an int in the shared settings dictionary; an absent entry reads as
                // None.
                if (_threadIntSettings.TryGetValue(nameof(RequiredInfo), out int val))
                    return (InfoFlags)val;
                return InfoFlags.None;
            }
            set
            {
                // Zero or negative values are ignored, so the request set can never be emptied;
                // the previous flags stay in place.
                if (value <= 0)
                    return;

                _threadIntSettings.AddOrUpdate(nameof(RequiredInfo), (int) value, (key, oldValue) => (int) value);
            }
        }

        public void Start()
        {
            Start(() =>
            {
                // RequiredInfo is read on every cycle, so changes made by the view model take
                // effect on the next request.
                FactoryMessageService.Instance.Publish(new GetDeviceInfoMessage(RequiredInfo));
            });
        }
    }
}
