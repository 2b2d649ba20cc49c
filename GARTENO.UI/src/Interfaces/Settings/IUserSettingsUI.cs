/*
 * Adds change tracking to user settings and converts them to and from the model form.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.Settings;

namespace GARTENO.UI.Interfaces.Settings
{
    internal interface IUserSettingsUI : IUserSettings, IChangesTracker
    {
        void ConvertFromModel( IUserSettings settings );

        IUserSettings ConvertToModel();
    }
}
