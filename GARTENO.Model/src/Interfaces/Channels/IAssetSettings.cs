/*
 * Settings of one asset, named by SystemName, compared through EqualsTo rather than Equals.
 */
namespace GARTENO.Model.Interfaces.Channels {
    public interface IAssetSettings {
        string SystemName { get; }

        bool EqualsTo(IAssetSettings otherSettings);
        void CopyFrom(IAssetSettings otherSettings);
        IAssetSettings GetCopy();
    }
}
