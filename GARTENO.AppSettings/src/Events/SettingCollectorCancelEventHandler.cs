using System.ComponentModel;

namespace GARTENO.AppSettings.Events {
    /// <summary>
    /// Raised by an ISettingCollector for each setting it gathers; a listener sets Cancel to leave
    /// that setting out.
    /// </summary>
    public delegate void SettingCollectorCancelEventHandler(object sender, SettingCollectorCancelEventArgs e);

    public class SettingCollectorCancelEventArgs : CancelEventArgs {
    }
}
