/*
 * Plain data shapes for a channel's state and the asset locks held on it.
 */
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Serialization.V1.Settings;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GARTENO.Model.Serialization.V1
{
    internal class AssetLockSerializer
    {
        public string SystemName { get; set; }
        public string AssetName { get; set; }
        /// <summary>
        /// Auto type names make Json.NET write a "$type" when the concrete class differs from this
        /// interface; on load each such name must pass the IAssetSettingsSerializer check before
        /// objects are built.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IAssetSettingsSerializer AssetSettings { get; set; }

        public string LockReason{ get; set; }
        public int LockCounter { get; set; }
    }

    internal class ChannelStateSerializer
    {
        public string Identifier { get; set; }
        public string ActiveProtocol { get; set; }
        public AssetSettingsSerializerDictionary Assets { get; set; }
        public IEnumerable<AssetLockSerializer> LockedAssets { get; set; }
    }
}
