/*
 * Exposes a PrintSettings object, created with the given name postfix, as bindable properties.
 * Each getter reads directly from Settings, and each setter writes to it and raises
 * PropertyChanged only when the value differs. Load and Save pass straight through to Settings,
 * and the setters never call either of them.
 */
using GARTENO.UI.Base;
using GARTENO.UI.Interfaces.ReportPrinting;
using System;

namespace GARTENO.UI.Controls.Panels.ReportPanel.UserSettings
{
    internal class PrintSettingsViewModel : ViewModelBase, IDocPrintSettings
    {
        public PrintSettingsViewModel(string settingsPostfix)
        {
            Settings = new PrintSettings(settingsPostfix);
        }

        public PrintSettings Settings { get; }

        /// <summary>
        /// This class raises no PropertyChanged after loading, so views bound before Load are not
        /// notified of the loaded values from here.
        /// </summary>
        public void Load()
        {
            Settings.Load(true);
        }

        public void Save()
        {
            Settings.Save();
        }

        public string FilePath
        {
            get
            {
                return Settings.FilePath;
            }
            set
            {
                // The comparison is ordinal, so a path that differs only in letter case counts as
                // a change.
                if (string.Equals(FilePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                Settings.FilePath = value;
                OnPropertyChanged(nameof(FilePath));
            }
        }

        public bool PrintRegisterEntries
        {
            get
            {
                return Settings.PrintRegisterEntries;
            }
            set
            {
                // The current value is read first, so an unchanged value neither touches Settings
                // nor raises a notification.
                if (PrintRegisterEntries == value)
                {
                    return;
                }

                Settings.PrintRegisterEntries = value;
                OnPropertyChanged(nameof(PrintRegisterEntries));
            }
        }

        public bool PrintCoilEntries
        {
            get
            {
                return Settings.PrintCoilEntries;
            }
            set
            {
                if (PrintCoilEntries == value)
                {
                    return;
                }

                Settings.PrintCoilEntries = value;
                OnPropertyChanged(nameof(PrintCoilEntries));
            }
        }

        public bool OpenFileWhenCompleted
        {
            get
            {
                return Settings.OpenFileWhenCompleted;
            }
            set
            {
                if (OpenFileWhenCompleted == value)
                {
                    return;
                }

                Settings.OpenFileWhenCompleted = value;
                OnPropertyChanged(nameof(OpenFileWhenCompleted));
            }
        }
    }
}
