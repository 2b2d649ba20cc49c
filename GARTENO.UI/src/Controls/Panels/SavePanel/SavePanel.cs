using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.SavePanel
{
    /// <summary>
    /// Root element of the panels whose changes are applied or dropped on leaving. Its template
    /// (Resources/ControlTemplates.xaml) shows the content above the Save, Don't save and Revert
    /// buttons, bound to the SaveChangesCmd, DontSaveChangesCmd and RevertChangesCmd of its
    /// DataContext (a SavePanelViewModel).
    /// </summary>
    public class SavePanel : ContentControl
    {
    }
}
