/*
 * Adds conversion between this UI variable and its IEm24Variable model form.
 */
using GARTENO.Model.Interfaces.XmlDriver;

namespace GARTENO.UI.Interfaces.XmlDriver
{
    interface IEm24VariableUI : IEm24Variable, IBaseVariable
    {
        void ConvertFromModel( IEm24Variable variable );

        IEm24Variable ConvertToModel();
    }
}
