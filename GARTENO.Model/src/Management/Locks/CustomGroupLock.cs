using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Locks
{
    /// <summary>
    /// Used to mark asset as locked because channel participated in custom group
    /// </summary>
    internal class CustomGroupLock : AssetLockBase
    {
        /// <summary>
        /// This shares its asset type with GroupLock; only the reason string tells them apart.
        /// </summary>
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Group";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.CustomGroup";

        public CustomGroupLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }

        #region Properties

        public override string SystemName => "GARTENO.Model.Lock.Types.CustomGroup";

        #endregion
    }
}
