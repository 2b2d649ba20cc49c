/*
 * Code-behind for a WPF panel that forwards user actions to the view model found in rootElement's
 * DataContext. Grid row buttons copy or delete the current row of either the Em24 grid or the
 * formula grid. Symbol buttons append marker characters to the Em24 filter text. Combo boxes hand
 * typed text to the view model when they lose focus. GUID buttons and the GUID selector call the
 * view model only when one is present.
 */
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers;
using GARTENO.UI.Controls.Panels.XmlDriverPanel.Formula;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel
{
    /// <summary>
    /// Interaction logic for XmlDriverPanel.xaml
    /// </summary>
    public partial class XmlDriverPanel : UserControl
    {
        public XmlDriverPanel() { InitializeComponent(); }

        //Typed DataContext.
        XmlDriverPanelViewModel ViewModel { get { return rootElement.DataContext as XmlDriverPanelViewModel; } }

        //Update data as soon as the page becomes visible.
        private void XmlDriverPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //1. Determine if this panel is the one that is now visible and save that value.
            var thisIsVisible = (bool)e.NewValue;
            // The flag is stored before the update request, and the event fires on both showing
            // and hiding, so RequestDataUpdate(false) runs in both cases.
            ViewModel.PanelIsVisible = thisIsVisible;

            //2. Update data.
            ViewModel.RequestDataUpdate(false);
        }

        //***************
        //**** Em24 ****
        //*************
        #region Em24

        Em24VariableViewModel Em24CurrentItem
        {
            get
            {
                // Reading the current item is guarded so that any exception is written to the
                // console and the property yields null. The "as" cast also gives null when the
                // current item is not an Em24VariableViewModel.
                try
                {
                    return em24VarsGrid.Grid.CurrentItem as Em24VariableViewModel;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return null;
            }
        }

        private void Em24CopyRowBtn_Click(object sender, RoutedEventArgs e)
        {
            // The row under the grid's current cell is copied; with no current row, null is passed
            // on.
            ViewModel.AddEm24VariableCopy(Em24CurrentItem);
        }

        private void Em24DeleteRowBtn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveEm24Variable(Em24CurrentItem);
        }

        private void Em24SymbolBtn_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds a keyword naming the symbol. For example, a Tag of "star"
            // appends MeasureTypeHelper.Star to the end of the filter text.
            string insertStr = (sender as GeometryButton.GeometryButton).Tag as string;

            if (insertStr is null)
                return;

            // Each known keyword appends one symbol and returns; any other Tag leaves the filter
            // unchanged.
            if (insertStr == "triangle")
            {
                em24VarsGrid.FilterString += MeasureTypeHelper.Triangle;
                return;
            }
            if (insertStr == "star")
            {
                em24VarsGrid.FilterString += MeasureTypeHelper.Star;
                return;
            }
            if (insertStr == "epsilon")
            {
                em24VarsGrid.FilterString += MeasureSubTypeHelper.SumSign;
                return;
            }
        }
        
        private void Em24NameComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text typed into the editable combo box is offered to the view model when focus
            // leaves, so a name that was typed but never picked from the list is still submitted.
            var comboBox = sender as System.Windows.Controls.ComboBox;

            //Trigger a `text changed` event.
            ViewModel.TryAddEm24Name(comboBox.Text);
        }

        #endregion

        //****************
        //**** Formula ****
        //****************
        #region Measuring unit

        FormulaVariableViewModel FormulaCurrentItem
        {
            get
            {
                // Same guard as the Em24 getter: exceptions are logged to the console, and a wrong
                // item type or a failure both yield null.
                try
                {
                    return formulaVarsGrid.Grid.CurrentItem as FormulaVariableViewModel;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                return null;
            }
        }

        private void FormulaCopyRowBtn_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the Em24 copy button, but for the formula grid's current row.
            ViewModel.AddFormulaVariableCopy(FormulaCurrentItem);
        }

        private void FormulaDeleteRowBtn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.RemoveFormulaVariable(FormulaCurrentItem);
        }

        private void FormulaMeasureUnitComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // As with the Em24 name box, the typed unit is offered when focus leaves.
            var comboBox = sender as System.Windows.Controls.ComboBox;

            //Trigger a `text changed` event.
            ViewModel.TryAddFormulaMeasureUnit(comboBox.Text);
        }

        #endregion

        //****************
        //**** XML ALL ****
        //****************

        private void XmlNewGuidBtn_Click(object sender, RoutedEventArgs e)
        {
            // The null-conditional call skips the action while rootElement has no
            // XmlDriverPanelViewModel as its DataContext.
            ViewModel?.AddAnotherGuid();
        }

        private void XmlDeleteGuidBtn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel?.DeleteCurrentGuid();
        }

        private void cbCurrentGuid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view model refreshes its current GUID on every selection change, including
            // changes made by code.
            ViewModel?.UpdateCurrentGuid();
        }
    }
}
