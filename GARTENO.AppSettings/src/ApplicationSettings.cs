using System.ComponentModel;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace GARTENO.AppSettings {
    /// <summary>
    /// User settings kept by ApplicationSettingsBase (LocalFileSettingsProvider, user.config).
    /// A subclass holds its values in plain properties marked [PropertySetting] and registers them
    /// with Settings.AddAll(this); Save copies them into the store, Load copies the stored values
    /// (or each property's Default when none is stored) back into them.
    /// </summary>
    public class ApplicationSettings : ApplicationSettingsBase {
        public ApplicationSettings() : base() {
        }

        /// <summary>
        /// The postfix is the settings key, so instances of one class with different postfixes are
        /// stored apart.
        /// </summary>
        public ApplicationSettings(string postfix) : base(postfix) {
        }

        /// <summary>
        /// With reload true the store is read again first, dropping values cached since the last
        /// read.
        /// </summary>
        public void Load(bool reload = false) {
            if (reload) {
                Reload();
            }
            foreach (var property in Settings.Settings.MarkedProperties(this)) {
                property.SetValue(this, this[property.Name]);
            }
        }

        public override void Save() {
            foreach (var property in Settings.Settings.MarkedProperties(this)) {
                this[property.Name] = property.GetValue(this);
            }
            base.Save();
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
