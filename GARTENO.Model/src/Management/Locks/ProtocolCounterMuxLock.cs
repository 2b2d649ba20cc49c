using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Locks
{
    /// <summary>
    /// Used to mark asset as locked because it participated in counter mux
    /// </summary>
    internal class ProtocolCounterMuxLock : AssetLockBase
    {
        /// <summary>
        /// This shares its asset type with the mux and sync locks; RequiresCounterMuxRule looks for
        /// this reason string.
        /// </summary>
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Protocol";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.CounterMux";

        public ProtocolCounterMuxLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }

        #region Properties

        public override string SystemName => "GARTENO.Model.Lock.Types.ProtocolCounterMux";

        #endregion
    }
}
