/*
 * A reference-counted lock on a named asset, with a reason and optional settings. A new lock
 * starts at one. AddLock and RemoveLock move the counter by another lock's count, or by one when
 * none is given. RemoveLock reports when the lock is fully released. GetCopy clones the object and
 * then refreshes its fields through CopyFrom, so the copy gets its own settings copy.
 */
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Base
{
    internal abstract class AssetLockBase : IAssetLock
    {
        public abstract string SystemName { get; }

        public AssetLockBase(string assetName, string lockReason, IAssetSettings settings = null)
        {
            AssetName = assetName;
            AssetSettings = settings;
            LockReason = lockReason;
            LockCounter = 1;
        }

        public string AssetName { get; protected set; }
        public IAssetSettings AssetSettings { get; protected set; }
        public string LockReason { get; protected set; }
        public int LockCounter { get; protected set; }


        /// <summary>
        /// Merges another lock by adding its whole count; for example, a counter of 2 plus a lock
        /// holding 3 gives 5.
        /// </summary>
        public void AddLock(IAssetLock lockToAdd = null)
        {
            var counterIncrease = lockToAdd != null ? lockToAdd.LockCounter : 1;
            LockCounter += counterIncrease;
        }

        /// <summary>
        /// The counter is clamped at zero. For example, 2 minus a lock holding 3 gives -1, which
        /// becomes 0. The method returns true only when no holds remain.
        /// </summary>
        public bool RemoveLock(IAssetLock lockToRemove = null)
        {
            var counterDecrease = lockToRemove != null ? lockToRemove.LockCounter : 1;
            LockCounter -= counterDecrease;
            if(LockCounter < 0)
            {
                LockCounter = 0;
            }
            return (LockCounter <= 0);
        }

        // Copy and GetCopy
        public void CopyFrom(IAssetLock otherLock)
        {
            if (otherLock == null)
                return;
            AssetName = otherLock.AssetName;
            // Settings are copied rather than shared, so a change to the copy's settings leaves
            // the source lock untouched.
            AssetSettings = otherLock.AssetSettings?.GetCopy();
            LockReason = otherLock.LockReason;
            LockCounter = otherLock.LockCounter;
            // Runs after the base fields are set, so subclass overrides can rely on them.
            OnCopyFrom(otherLock);
        }

        protected virtual void OnCopyFrom(IAssetLock otherLock)
        { }

        public IAssetLock GetCopy()
        {
            // The memberwise clone keeps the subclass's type. CopyFrom then replaces the shared
            // settings reference with a separate copy.
            var copy = (IAssetLock)MemberwiseClone();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
