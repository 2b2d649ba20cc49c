/*
 * A single boolean asset setting, stored in the settings dictionary through
 * IAssetSettingsSerializer.
 */
namespace GARTENO.Model.Serialization.V1.Settings
{
    internal class DoubleScanOptionSettingsSerializer : IAssetSettingsSerializer
    {
        public bool Value { get; set; }
    }
}
