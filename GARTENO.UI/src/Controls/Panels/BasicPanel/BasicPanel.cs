using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.BasicPanel
{
    /// <summary>
    /// Root element of the dialogs; it shows its content as it is.
    /// </summary>
    public class BasicPanel : ContentControl
    {
    }
}
