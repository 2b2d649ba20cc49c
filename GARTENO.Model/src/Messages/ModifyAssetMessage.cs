/*
 * Two paired messages about one asset: a public request to modify it and an internal notice that
 * the change is done. Both carry the asset system name and global IAssetSettings.
 */
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages
{
    // Indicates that the Asset object must be modified.
    public class ModifyAssetMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.ModifyAsset";
        public string AssetSystemName;
        public IAssetSettings GlobalSettings;

        /// <summary>
        /// The constructor stores the settings object by reference, so a sender that later changes
        /// it also changes what subscribers see.
        /// </summary>
        public ModifyAssetMessage(string assetSystemName, IAssetSettings globalSettings)
        {
            AssetSystemName = assetSystemName;
            GlobalSettings = globalSettings;
        }
    }

    // Indicates the asset already has been modified.
    internal class AssetModifiedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.AssetModified";
        public string AssetSystemName;
        public IAssetSettings GlobalSettings;

        public AssetModifiedMessage(string assetSystemName, IAssetSettings globalSettings)
        {
            AssetSystemName = assetSystemName;
            GlobalSettings = globalSettings;
        }
    }
}
