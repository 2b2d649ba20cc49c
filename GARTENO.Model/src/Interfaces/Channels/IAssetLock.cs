/*
 * Counted lock on an asset, with a system and asset name, the asset's settings and a reason.
 * AddLock and RemoveLock take an optional other lock, and RemoveLock reports its result as a bool.
 */
namespace GARTENO.Model.Interfaces.Channels {
    public interface IAssetLock {
        string SystemName { get; }
        string AssetName { get; }
        IAssetSettings AssetSettings { get; }
        string LockReason { get; }
        int LockCounter { get; }

        void AddLock(IAssetLock lockToAdd = null);
        bool RemoveLock(IAssetLock lockToRemove = null);
        void CopyFrom(IAssetLock otherLock);
        IAssetLock GetCopy();
    }
}
