/*
 * Adds change tracking to formula settings and converts them to and from the model form.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.CustomFormula;

namespace GARTENO.UI.Interfaces.Formula
{
    interface IFormulaSettingsUI : IFormulaSettings, IChangesTracker
    {
        void ConvertFromModel( IFormulaSettings settings );

        IFormulaSettings ConvertToModel();
    }
}
