/*
 * A single asset setting holding a FormulaType choice, stored through IAssetSettingsSerializer.
 */
namespace GARTENO.Model.Serialization.V1.Settings
{
    internal class FormulaOptionSettingsSerializer : IAssetSettingsSerializer
    {
        public FormulaType Value { get; set; }
    }
}
