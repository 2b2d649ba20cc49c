using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.WizardPanel
{
    /// <summary>
    /// Interaction logic for WizardPanel.xaml
    /// </summary>
    public partial class WizardPanel : UserControl
    {
        public WizardPanel()
        {
            InitializeComponent();
        }
    }
}
