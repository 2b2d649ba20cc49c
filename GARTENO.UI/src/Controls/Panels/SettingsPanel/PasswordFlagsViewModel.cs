/*
 * Holds three boolean password-protection flags and exposes them as IPasswordProtectionFlags. Each
 * property reads its private field directly and writes it through SetProperty from ViewModelBase,
 * after an equality check. Reset runs in the constructor, so the flags are in their start state
 * before any binding reads them.
 */
using System.Runtime.CompilerServices;
using GARTENO.UI.Base;
using GARTENO.Model.Settings;
using GARTENO.Model.Interfaces.Passwords;
using IXRITOR.Messages;
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;

namespace GARTENO.UI.Controls.Panels.SettingsPanel
{
    internal class PasswordFlagsViewModel : GARTENO.UI.Base.ViewModelBase, IPasswordProtectionFlags
    {
        #region Members
        /// <summary>
        /// Backing fields for the three flags, changed here only by the property setters, so every
        /// change made in this class goes through SetProperty.
        /// </summary>
        private bool _overwriteCfgInController;
        private bool _readCfgFromController;
        private bool _readCfgFromFile;
        #endregion // Members

        #region Constructors

        public PasswordFlagsViewModel() : base()
        {
            // Puts the three flags into their start state as soon as the object is built.
            this.Reset();
        }

        #endregion // Constructors

        #region Properties
        public bool OverwriteCfgInController
        {
            get {return _overwriteCfgInController;}
            set  {
                // Skipping equal values keeps PropertyChanged from being raised when nothing
                // changed.
                if (_overwriteCfgInController == value) {return;}
                SetProperty(ref _overwriteCfgInController, value);
            }
        }
        public bool ReadCfgFromController
        {
            get {return _readCfgFromController;}
            set  {
                // Same equality guard as OverwriteCfgInController, so SetProperty is reached only
                // with a new value.
                if (_readCfgFromController == value) {return;}
                SetProperty(ref _readCfgFromController, value);
            }
        }

        public bool ReadCfgFromFile
        {
            get {return _readCfgFromFile;}
            set  {
                if (_readCfgFromFile == value) {return;}
                SetProperty(ref _readCfgFromFile, value);
            }
        }

        #endregion // Properties
    }
}
