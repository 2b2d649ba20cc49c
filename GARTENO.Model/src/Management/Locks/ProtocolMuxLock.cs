using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Locks
{
    /// <summary>
    /// Used to mark asset as locked because it participated in mux
    /// </summary>
    internal class ProtocolMuxLock : AssetLockBase
    {
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Protocol";
        /// <summary>
        /// RequiresMuxRule looks for this reason string when deciding whether an existing protocol
        /// may stay.
        /// </summary>
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.Mux";

        public ProtocolMuxLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }

        #region Properties

        public override string SystemName => "GARTENO.Model.Lock.Types.ProtocolMux";

        #endregion
    }
}
