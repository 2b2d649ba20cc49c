namespace GARTENO.Model.Interfaces
{
    /// <summary>
    /// A lock on an asset of a channel. LockCounter counts nested AddLock calls.
    /// </summary>
    public interface IAssetLock
    {
        string SystemName { get; }
        string AssetName { get; }

        IAssetSettings AssetSettings { get; }
        string LockReason { get; }

        int LockCounter { get; }

        void AddLock(IAssetLock lockToAdd = null);
        /// <summary>
        /// Returns false when nothing was removed.
        /// </summary>
        bool RemoveLock(IAssetLock lockToRemove = null); // return value indicates whether the lock was removed or not

        void CopyFrom(IAssetLock otherLock);
        IAssetLock GetCopy();
    }
}
