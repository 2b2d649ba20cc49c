/*
 * Adds change tracking to RS-485 settings and converts them to and from the model form.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.Rs485;

namespace GARTENO.UI.Interfaces.Settings
{
    internal interface IRs485SettingsUI : IRs485Settings, IChangesTracker
    {
        void ConvertFromModel( IRs485Settings settings );

        IRs485Settings ConvertToModel();
    }
}
