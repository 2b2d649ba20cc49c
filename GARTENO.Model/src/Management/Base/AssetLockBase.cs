/*
 * Reference-counted lock record that ties an asset name, optional asset settings and a reason
 * together, leaving only SystemName to each concrete lock kind. AddLock and RemoveLock move the
 * counter by another lock's count, or by one when no lock is given. CopyFrom and GetCopy duplicate
 * a lock, giving the duplicate its own copy of the settings.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.Base
{
    internal abstract class AssetLockBase : IAssetLock
    {
        public AssetLockBase(string assetName, string lockReason, IAssetSettings settings = null)
        {
            AssetName = assetName;
            AssetSettings = settings;
            LockReason = lockReason;
            // A new lock starts with one holder; subclasses may overwrite this value in their own
            // constructors.
            LockCounter = 1;
        }

        #region IAssetLock

        public string AssetName { get; protected set; }
        public IAssetSettings AssetSettings { get; protected set; }

        public string LockReason { get; protected set; }
        public int LockCounter { get; protected set; }

        public abstract string SystemName { get; }

        public void AddLock(IAssetLock lockToAdd = null)
        {
            int toAdd = (lockToAdd != null) ? lockToAdd.LockCounter : 1;
            LockCounter += toAdd;
        }

        /// <summary>
        /// The counter is clamped at zero, and true means no holders remain; for example, a count
        /// of 2 minus a lock of count 3 gives 0 and returns true.
        /// </summary>
        public bool RemoveLock(IAssetLock lockToRemove = null)
        {
            int toRemove = (lockToRemove != null) ? lockToRemove.LockCounter : 1;
            LockCounter -= toRemove;
            if (LockCounter < 0)
            {
                LockCounter = 0;
            }
            return LockCounter <= 0;
        }

        public void CopyFrom(IAssetLock otherLock)
        {
            if (otherLock == null)
            {
                return;
            }

            AssetName = otherLock.AssetName;
            // Settings are duplicated through their own GetCopy rather than shared, and null stays
            // null.
            AssetSettings = otherLock.AssetSettings?.GetCopy();

            LockReason = otherLock.LockReason;
            LockCounter = otherLock.LockCounter;

            // This hook lets subclasses copy their own fields after the base fields are set.
            OnCopyFrom(otherLock);
        }

        protected virtual void OnCopyFrom(IAssetLock otherLock) { }

        public IAssetLock GetCopy()
        {

            // MemberwiseClone keeps the runtime subclass type, and the CopyFrom call after it
            // replaces the shared settings reference with a copy.
            var copy = (IAssetLock)base.MemberwiseClone();
            copy.CopyFrom(this);

            return copy;
        }

        #endregion
    }
}
