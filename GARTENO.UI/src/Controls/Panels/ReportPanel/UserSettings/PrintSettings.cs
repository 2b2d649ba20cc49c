/*
 * Persisted print options for one output format: the target file path, whether register entries
 * and coil entries are printed, and whether the file is opened when done. The constructor hands
 * settingsPostfix to the base class and then registers the [PropertySetting] properties. Instances
 * of this class differ only in that postfix value.
 */
using GARTENO.AppSettings;
using GARTENO.AppSettings.Settings;

namespace GARTENO.UI.Controls.Panels.ReportPanel.UserSettings
{
    internal class PrintSettings : ApplicationSettings
    {
        public PrintSettings(string settingsPostfix) : base(settingsPostfix)
        {
            Settings.AddAll(this);
        }

        private string _filepath;
        [PropertySetting(Default = "")]
        public string FilePath
        {
            get => _filepath;
            set
            {
                if (_filepath == value) { return; }
                _filepath = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// The field initializers match the attribute defaults, so a fresh instance prints both
        /// tables and opens the file even before any Load.
        /// </summary>
        private bool _printReg = true;
        [PropertySetting(Default = true)]
        public bool PrintRegisterEntries
        {
            get => _printReg;
            set
            {
                if (_printReg == value) { return; }
                _printReg = value;
                OnPropertyChanged();
            }
        }

        private bool _printCoil = true;
        [PropertySetting(Default = true)]
        public bool PrintCoilEntries
        {
            get => _printCoil;
            set
            {
                if (_printCoil == value) { return; }
                _printCoil = value;
                OnPropertyChanged();
            }
        }

        private bool _openFileWhenCompleted = true;
        [PropertySetting(Default = true)]
        public bool OpenFileWhenCompleted
        {
            get => _openFileWhenCompleted;
            set
            {
                if (_openFileWhenCompleted == value) { return; }
                _openFileWhenCompleted = value;
                OnPropertyChanged();
            }
        }
    }

}
