/*
 * A single boolean asset setting, stored through IAssetSettingsSerializer like the double-scan
 * option.
 */
namespace GARTENO.Model.Serialization.V1.Settings
{
    internal class SplitIO_OptionSettingsSerializer : IAssetSettingsSerializer
    {
        public bool Value { get; set; }
    }
}
