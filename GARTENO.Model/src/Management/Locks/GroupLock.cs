using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Locks
{
    /// <summary>
    /// Used to mark asset as locked because channel participated in group
    /// </summary>
    internal class GroupLock : AssetLockBase
    {
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Group";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.Group";

        /// <summary>
        /// The counter starts at lockCounter; each extra user of the asset should raise it through
        /// AddLock.
        /// </summary>
        public GroupLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }

        #region Properties

        public override string SystemName => "GARTENO.Model.Lock.Types.Group";

        #endregion
    }
}
