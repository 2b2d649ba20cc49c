/*
 * Dictionary of per-asset settings keyed by string, whose values share only the
 * IAssetSettingsSerializer interface.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARTENO.Model.Serialization.V1.Settings
{
    /// <summary>
    /// Auto item type-name handling makes Json.NET write each value's concrete type, so reading it
    /// back restores, for example, a DoubleScanOptionSettingsSerializer instead of failing on the
    /// interface.
    /// </summary>
    [JsonDictionary(ItemTypeNameHandling = TypeNameHandling.Auto)]
    internal class AssetSettingsSerializerDictionary : Dictionary<string, IAssetSettingsSerializer>
    {
        public AssetSettingsSerializerDictionary(IDictionary<string, IAssetSettingsSerializer> assetSettings) : base(assetSettings)
        {
        }
    }
}
