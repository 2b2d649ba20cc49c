/*
 * Adds conversion between this UI variable and its IFormulaVariable model form.
 */
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.UI.Interfaces.XmlDriver
{
    interface IFormulaVariableUI : IFormulaVariable, IBaseVariable
    {
        void ConvertFromModel( IFormulaVariable variable );

        IFormulaVariable ConvertToModel();
    }
}
