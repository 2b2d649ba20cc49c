/*
 * Numbers the main window's panels from zero; DefaultPanel shares ChannelsPanel's value 0.
 */
namespace GARTENO.UI.Windows.Main
{
    public enum PanelIndex
    {
        ChannelsPanel = 0,
        WizardPanel = 1,
        SettingsPanel = 2,
        ReportPanel = 3,
        FormulaEditorPanel = 4,
        InfoPanel = 5,
        XmlDriverPanel = 6,

        DefaultPanel = ChannelsPanel
    }
}
