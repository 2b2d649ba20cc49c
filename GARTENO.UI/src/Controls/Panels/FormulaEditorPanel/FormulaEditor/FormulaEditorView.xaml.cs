/*
 * Code-behind of the formula editor view; its constructor only loads the XAML content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.FormulaEditorPanel.FormulaEditor
{
    /// <summary>
    /// Interaction logic for FormulaEditorView.xaml
    /// </summary>
    public partial class FormulaEditorView : UserControl
    {
        public FormulaEditorView()
        {
            InitializeComponent();
        }
    }
}
