/*
 * Holds the wizard panel's selected tab as an integer for binding, and creates the tab-selection,
 * import and abort commands, each given this view model. The constructor builds the commands first
 * and then subscribes to a reset message through the shared message service. Receiving that
 * message sends the wizard back to the start tab.
 */
using IXRITOR.Messages;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.WizardPanel.Commands;
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;

namespace GARTENO.UI.Controls.Panels.WizardPanel
{
    public class WizardPanelViewModel : ViewModelBase
    {
        /// <summary>
        /// The values are the tab positions 0, 1 and 2; DefaultTab is an alias with the same value
        /// as StartTab.
        /// </summary>
        public enum TabIndex
        {
            StartTab,
            DipSwitchTab,
            RotaryTab,

            DefaultTab = StartTab,
        }

        private int _selectedTabIndex;

        public WizardPanelViewModel()
        {
            SetupTabCommands();
            SetupImportCommands();

            SubscribeMessages();
        }

        #region -------------------- Tab Handling --------------------

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            // Only this class and its subclasses can set the tab directly; other code has to go
            // through the public ActivateTab.
            protected set
            {
                if (_selectedTabIndex == value) return;

                _selectedTabIndex = value;

                OnPropertyChanged();
            }
        }

        private SelectTabCommand _selectTabCmd;

        public SelectTabCommand SelectTabCmd
        {
            get => _selectTabCmd;
            set
            {
                if (Equals(_selectTabCmd, value)) return;

                _selectTabCmd = value;

                OnPropertyChanged();
            }
        }

        #endregion

        #region -------------------- METHODS --------------------

        private void SetupTabCommands()
        {
            // The field already starts at 0, which is StartTab's value, so at construction this
            // call returns early and raises no notification.
            ActivateTab(TabIndex.StartTab);
            SelectTabCmd = new SelectTabCommand(this);
        }

        public void ActivateTab(TabIndex tabIndex)
        {
            // The enum value is stored as its integer, e.g. RotaryTab → 2.
            SelectedTabIndex = (int)tabIndex;
        }

        #endregion


        #region -------------------- Import from file--------------------

        private ImportDipSwitchCommand _importDipSwitchCmd;

        public ImportDipSwitchCommand ImportDipSwitchCmd
        {
            get => _importDipSwitchCmd;
            set
            {
                if (Equals(_importDipSwitchCmd, value)) return;

                _importDipSwitchCmd = value;

                OnPropertyChanged();
            }
        }

        private ImportRotaryCommand _importRotaryCmd;

        public ImportRotaryCommand ImportRotaryCmd
        {
            get => _importRotaryCmd;
            set
            {
                if (Equals(_importRotaryCmd, value)) return;

                _importRotaryCmd = value;

                OnPropertyChanged();
            }
        }

        private AbortCommand _abortCmd;

        public AbortCommand AbortCmd
        {
            get => _abortCmd;
            set
            {
                if (Equals(_abortCmd, value)) return;

                _abortCmd = value;

                OnPropertyChanged();
            }
        }

        private void SetupImportCommands()
        {
            ImportDipSwitchCmd = new ImportDipSwitchCommand(this);
            ImportRotaryCmd = new ImportRotaryCommand(this);
            AbortCmd = new AbortCommand(this);
        }

        #endregion

        private void SubscribeMessages()
        {
            // The topic string is passed with the exact-match rule and high priority, and the
            // handler re-checks the message type on arrival.
            FactoryMessageService.Instance.Subscribe(ResetWizardMsg, "GARTENO.UI.Messages.Wizard.ResetWizard", BaseMessageFilter.FilterRules.Match, MessagePriority.High);
        }

        private void ResetWizardMsg(IMessageArgs msgArgs)
        {
            // Null arguments and any other message type are ignored.
            if (msgArgs?.Message is not ResetWizardMessage) return;
            
            ActivateTab(TabIndex.StartTab);
        }
    }
}
