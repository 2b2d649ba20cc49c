/*
 * Mirrors this control's visibility into the view model on rootElement's DataContext, then lets
 * that view model start or stop its info updates.
 */
using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.InfoPanel
{
    /// <summary>
    /// Interaction logic for InfoPanel.xaml
    /// </summary>
    public partial class InfoPanel : UserControl
    {
        public InfoPanel()
        {
            InitializeComponent();
        }

        private InfoPanelViewModel ViewModel => rootElement.DataContext as InfoPanelViewModel;

        private void InfoPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Set first, so the call below runs with the new state already stored.
            ViewModel.PanelIsVisible = (bool)e.NewValue;
            ViewModel.StartOrStopInfoUpdate();
        }
    }
}
