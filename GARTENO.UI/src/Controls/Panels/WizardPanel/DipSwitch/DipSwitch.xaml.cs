/*
 * Code-behind for a toggle-button control whose look comes from its markup; the constructor only
 * loads that markup, and the on/off state is the toggle button's own.
 */
using IXRITOR.Messages;
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;
using System.Windows;
using IXRITORMsg = IXRITOR.Messages;
using Rectangle = System.Windows.Shapes.Rectangle;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using UserControl = System.Windows.Controls.UserControl;

namespace GARTENO.UI.Controls.Panels.WizardPanel.DipSwitch
{
    /// <summary>
    /// Interaction logic for DipSwitch.xaml
    /// </summary>
    public partial class DipSwitch : ToggleButton
    {
        public DipSwitch()
        {
            InitializeComponent();
        }
    }
}
