using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Locks
{
    /// <summary>
    /// Used to mark asset as locked because it was used for inter-device-synchronization
    /// </summary>
    internal class ProtocolSyncLock : AssetLockBase
    {
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Protocol";
        /// <summary>
        /// RequiresSyncRule looks for this reason string when deciding whether the sync channel is
        /// free.
        /// </summary>
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.Sync";

        public ProtocolSyncLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }

        #region Properties

        public override string SystemName => "GARTENO.Model.Lock.Types.ProtocolSync";

        #endregion
    }
}
