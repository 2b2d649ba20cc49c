/*
 * Base view model for a save-changes panel. The constructor creates save, don't-save and revert
 * commands bound to this instance and exposes them through change-notifying properties.
 * ApplyChanges and RevertChanges are empty virtual methods here. RequestDataUpdate publishes the
 * message from RequestDataUpdateMessage through the message service, but only while the panel is
 * visible or an update is forced. It skips publishing when that message is null, as it is in this
 * class.
 */
using IXRITOR.Messages;
using GARTENO.Localization;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.SavePanel.Commands;
using GARTENO.UI.Interfaces.Panel;
using GARTENO.UI.Windows.Main;
using GARTENO.UI.Windows.Main.Messages.Panel;

namespace GARTENO.UI.Controls.Panels.SavePanel
{
    internal class SavePanelViewModel : ViewModelBase, ISaveChangesViewModel, IDataUpdateViewModel
    {
        public SavePanelViewModel()
        {
            SetupChangesCommands();
        }

        #region Properties

        public SaveChangesCommand SaveChangesCmd
        {
            get => _saveChangesCmd;
            set
            {
                // Setting the same instance again raises no PropertyChanged.
                if (Equals(_saveChangesCmd, value))
                {
                    return;
                }

                _saveChangesCmd = value;
                OnPropertyChanged(nameof(SaveChangesCmd));
            }
        }

        public DontSaveChangesCommand DontSaveChangesCmd
        {
            get => _dontSaveChangesCmd;
            set
            {
                if (Equals(_dontSaveChangesCmd, value))
                {
                    return;
                }

                _dontSaveChangesCmd = value;
                OnPropertyChanged(nameof(DontSaveChangesCmd));
            }
        }

        public RevertChangesCommand RevertChangesCmd
        {
            get => _revertChangesCmd;
            set
            {
                if (Equals(_revertChangesCmd, value))
                {
                    return;
                }

                _revertChangesCmd = value;
                OnPropertyChanged(nameof(RevertChangesCmd));
            }
        }

        #region Properties - Relay commands

        private void SetupChangesCommands()
        {
            // Each command receives this instance, which BaseChangesCommand casts back to
            // ISaveChangesViewModel.
            SaveChangesCmd = new SaveChangesCommand(this);
            DontSaveChangesCmd = new DontSaveChangesCommand(this);
            RevertChangesCmd = new RevertChangesCommand(this);
        }

        #endregion

        #region Methods

        public virtual void ApplyChanges()
        {
        }

        public virtual void RevertChanges()
        {
        }

        /// <summary>
        /// Virtual, unlike CanRevertChanges, which is always true.
        /// </summary>
        public virtual bool CanApplyChanges => true;

        public bool CanRevertChanges => true;

        /// <summary>
        /// Null by default, so RequestDataUpdate publishes nothing unless this is overridden.
        /// </summary>
        protected virtual IMessageModel RequestDataUpdateMessage => null;

        public virtual void RequestDataUpdate(bool forceUpdate = false)
        {
            // Non-short-circuit OR of two bools. For example, a hidden panel with forceUpdate true
            // still publishes, while a hidden panel with forceUpdate false does not.
            if (PanelIsVisible | forceUpdate)
            {
                var message = RequestDataUpdateMessage;

                if (message == null)
                {
                    return;
                }

                FactoryMessageService.Instance.Publish(message);
            }
        }

        public bool PanelIsVisible
        {
            get => _panelIsVisible;
            set
            {
                // Repeated assignments of the same visibility raise no PropertyChanged.
                if (_panelIsVisible == value)
                {
                    return;
                }

                _panelIsVisible = value;
                OnPropertyChanged(nameof(PanelIsVisible));
            }
        }

        #endregion

        private SaveChangesCommand _saveChangesCmd;
        private DontSaveChangesCommand _dontSaveChangesCmd;
        private RevertChangesCommand _revertChangesCmd;

        private bool _panelIsVisible;

        #endregion
    }
}
