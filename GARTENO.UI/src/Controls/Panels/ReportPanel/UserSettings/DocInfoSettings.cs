/*
 * Holds the report's title, subject and author as persisted application settings. The constructor
 * registers the [PropertySetting] properties with the base class's Settings, and DocInfoViewModel
 * reads, writes, loads and saves them.
 */
using GARTENO.AppSettings;
using GARTENO.AppSettings.Settings;

namespace GARTENO.UI.Controls.Panels.ReportPanel.UserSettings
{
    internal class DocInfoSettings : ApplicationSettings
    {
        public DocInfoSettings() : base()
        {
            Settings.AddAll(this);
        }

        /// <summary>
        /// No default is given, so Title, Subject and Author start null until loaded or set.
        /// DocInfoViewModel then falls back to its watermarks.
        /// </summary>
        private string _title;
        [PropertySetting]
        public string Title
        {
            get => _title;
            set
            {
                if (_title == value) { return; }
                _title = value;
                OnPropertyChanged();
            }
        }

        private string _subject;
        [PropertySetting]
        public string Subject
        {
            get => _subject;
            set
            {
                if (_subject == value) { return; }
                _subject = value;
                OnPropertyChanged();
            }
        }

        private string _author;
        [PropertySetting]
        public string Author
        {
            get => _author;
            set
            {
                if (_author == value) { return; }
                _author = value;
                OnPropertyChanged();
            }
        }

    }
}
