/*
 * Passes each visibility change of this WPF control to the view model on rootElement's
 * DataContext, recording the new state before requesting a data update.
 */
using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.FormulaEditorPanel
{
    /// <summary>
    /// Interaction logic for FormulaEditorPanel.xaml
    /// </summary>
    public partial class FormulaEditorPanel : UserControl
    {
        public FormulaEditorPanel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Read on each access, so a later DataContext change is seen.
        /// </summary>
        private FormulaEditorPanelViewModel ViewModel => rootElement.DataContext as FormulaEditorPanelViewModel;

        private void FormulaEditorPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel.PanelIsVisible = (bool)e.NewValue;
            ViewModel.RequestDataUpdate(false);
        }

    }
}
