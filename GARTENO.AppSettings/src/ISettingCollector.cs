/*
 * Declares a contract for gathering settings into an ApplicationSettings instance, with an event
 * whose handler type suggests cancellation.
 */
using GARTENO.AppSettings.Events;

namespace GARTENO.AppSettings.Interfaces {
    public interface ISettingCollector {
        event SettingCollectorCancelEventHandler CollectingSetting;
        ApplicationSettings ApplicationSettings {
            get;
            set;
        }

        void Collect();
    }
}
