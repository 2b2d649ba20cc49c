/*
 * Settings tied to an asset system name, with an equality check, in-place copy and cloning.
 */
namespace GARTENO.Model.Interfaces
{
    public interface IAssetSettings
    {
        string SystemName { get; }

        bool EqualsTo(IAssetSettings otherSettings);
        void CopyFrom(IAssetSettings otherSettings);
        IAssetSettings GetCopy();
    }
}
