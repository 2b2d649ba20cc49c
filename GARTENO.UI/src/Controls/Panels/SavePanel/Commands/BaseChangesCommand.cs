/*
 * Base for the save panel's commands. It exposes the command's view model as ISaveChangesViewModel
 * and lets a command leave the panel by publishing a message that activates the channels panel.
 */
using GARTENO.Localization;
using GARTENO.UI.Base;
using GARTENO.UI.Interfaces.Panel;
using GARTENO.UI.Windows.Main;
using GARTENO.UI.Windows.Main.Messages;
using GARTENO.UI.Windows.Main.Messages.Panel;
using System.ComponentModel;
using System.Windows.Threading;
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.SavePanel.Commands
{
    internal abstract class BaseChangesCommand : BaseCommand
    {
        #region | Constructors |

        public BaseChangesCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
        }

        #endregion

        #region | Properties |

        /// <summary>
        /// Uses an "as" cast, so this is null when the view model given to the constructor does not
        /// implement ISaveChangesViewModel.
        /// </summary>
        protected ISaveChangesViewModel ViewModel => BaseViewModel as ISaveChangesViewModel;

        #endregion

        #region | Methods |

        protected void HidePanel()
        {
            // Switches away by activating the channels panel rather than by acting on this panel
            // directly.
            var message = new ActivatePanelMessage(PanelIndex.ChannelsPanel);
            FactoryMessageService.Instance.Publish(message);
        }

        #endregion
    }
}
